using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Quests use aviation to complete your goals. 
/// Attach the script to theame gameobject "Waypoints" 
/// at the end of the level, create the "Exit" quest and 
/// after the completion of the quest and level execution.
/// </summary>

public class QuestFlyByWaypoints : MonoBehaviour
{
	private const string _tagPlayer = "Player";
	private const string _logErrorCantFindParentWaypoints = "Can't find parent waypoints";
	private Transform[] _pointsEscape;

	private enum TypeWayPoint
	{
		DefaultPoint,
		StartPoint,
		FinishPoint
	}

	private Transform _player;

	[SerializeField] private float _distanceClosePoint = 3f;
	private int _index;
	private GTAThirdPersonCharacter _GTAThirdPersonCharacter;

	private void Update ()
	{

		if (_pointsEscape == null) {
			List<Transform> transformsList = new List<Transform> ();

			// Children are collected once, inactive ones included, so points hidden later stay on
			// the route; the parent itself is removed so index 0 is the first child.
			GetComponentsInChildren<Transform> (true, transformsList);
			transformsList.Remove (transform);

			_pointsEscape = transformsList.ToArray ();
		}

		if (!_player) {
			var goPlayer = GameObject.FindGameObjectWithTag (_tagPlayer);
			if (!goPlayer)
				return;

			_GTAThirdPersonCharacter = goPlayer.GetComponent<GTAThirdPersonCharacter> ();
			_player = goPlayer.transform;
		}

		// Keeps stamina from falling below 0.2 for the whole time this mission runs.
		if (_GTAThirdPersonCharacter.staminaParam <= 0.2)
			_GTAThirdPersonCharacter.staminaParam = 0.2f;

		Vector3 playerPos = _player.position;
		Vector3 pointPos = _pointsEscape [_index].position;

		// Squared distance is compared with the squared radius, so with the default 3 the player
		// must come within 9 squared units.
		float distancePlayerToTarget = (playerPos - pointPos).sqrMagnitude;

		//NOTE: distancePlayerToTarget – If player in the point's radius...
		if (distancePlayerToTarget < _distanceClosePoint * _distanceClosePoint) {
			_pointsEscape [_index].gameObject.SetActive (false);

			if (GetTypePoint (_index) == TypeWayPoint.FinishPoint) {
				// Reaching the last child completes the quest found in the scene.
				Object.FindObjectOfType<BaseQuest> ().Completed (true);
			}

			UpdateIndicateObjectMap (_index);

			_index++;

			// After the last point the index wraps back to the first.
			if (_index > _pointsEscape.Length - 1) {
				_index = 0;
			}
		}
	}

	private TypeWayPoint GetTypePoint (int indexPoint)
	{
		if (indexPoint == 0)
			return TypeWayPoint.StartPoint;

		if (indexPoint == _pointsEscape.Length - 1)
			return TypeWayPoint.FinishPoint;

		return TypeWayPoint.DefaultPoint;
	}

	/// <summary>
	/// NOTE: Trying to solve the problem of priority minimap-points targets when you run from the target as the first target-point, then go to the last from the penultimate target point. 
	/// </summary>
	
	private void UpdateIndicateObjectMap(int closeIndex)
	{
		// Starts from the point after the one just reached and shows up to three following points,
		// stopping at the end of the array.
		closeIndex++;

		for (var i = 0; closeIndex <= _pointsEscape.Length - 1 && i <= 2; closeIndex++, i++) {
			_pointsEscape [closeIndex].gameObject.SetActive (true);
		}
	}
}
