/*
 * Steers an AICharacter in Follow state through the transforms under a named scene object, one
 * point at a time, and loops back to the start. The point list is looked up on the first Update;
 * if the object is missing, an error is logged and the component disables itself. Whenever the
 * agent gets within range of its current point, the start, default or finish event fires, then
 * onEnterAnyPoint fires and the index moves on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The script allows you to follow the game object path is what  saved the adjacent terrestrial objects.
/// </summary>
public class RunningToPath : MonoBehaviour
{
	private const string _tagPlayer = "Player";
	private const string _logErrorCantFindParentWaypoints = "Can't find parent waypoints";
	/// <summary>
	/// This is compared with a squared distance, so the real radius is about 1.22 units, the square
	/// root of 1.5.
	/// </summary>
	private const float sqrLenDistanceClosePoint = 1.5f;
	private Transform[] _pointsEscape;
	private Transform _player;
	private AICharacter _aiCharacter;
	private int _index;

	[Serializable]
	public class EnterPointEvent : UnityEvent<Transform>
	{
	}

	[Tooltip ("Running: > 0.6f")]
	[SerializeField, Range (0, 1)] private float _speedMoving = 1f;
	[Tooltip ("Name object with wayPoints")]
	[SerializeField] private string _namePoints = "pointsEscape"; 

	private enum TypeWayPoint
	{
		DefaultPoint,
		StartPoint,
		FinishPoint
	}

	public EnterPointEvent onEnterAnyPoint = new EnterPointEvent ();
	public EnterPointEvent onEnterStartPoint = new EnterPointEvent ();
	public EnterPointEvent onEnterDefaultPoint = new EnterPointEvent ();
	public EnterPointEvent onEnterEndPoint = new EnterPointEvent ();

	private void Start ()
	{
		_aiCharacter = GetComponent <AICharacter>();
	}

	private void OnDestroy ()
	{
		onEnterAnyPoint.RemoveAllListeners ();
		onEnterStartPoint.RemoveAllListeners ();
		onEnterDefaultPoint.RemoveAllListeners ();
		onEnterEndPoint.RemoveAllListeners ();
	}

	private void Update ()
	{
		if (_pointsEscape == null) {
			var parentPoints = GameObject.Find (_namePoints);
			if (parentPoints != null)
				_pointsEscape = parentPoints.transform.GetComponentsInChildren<Transform> ();

			if (_pointsEscape == null) {
				Debug.LogError (_logErrorCantFindParentWaypoints);
				enabled = false;
				return;
			}
		}

        if (_aiCharacter.CurrentState != AICharacterState.Follow)
            _aiCharacter.ChangeState (AICharacterState.Follow);
		
		_aiCharacter.FollowPoint = _pointsEscape [_index].position;
		_aiCharacter.CurrentSpeed = _speedMoving;

		Vector3 agentPos = transform.position;
		Vector3 pointPos = _pointsEscape [_index].position;

        float distanceAgentToTarget = (agentPos - pointPos).sqrMagnitude;

		// The type events fire before onEnterAnyPoint, and all of them get the point that was
		// reached, not the next one.
		if (distanceAgentToTarget < sqrLenDistanceClosePoint) {
			switch (GetTypePoint (_index)) {
			case TypeWayPoint.StartPoint:
				onEnterStartPoint.Invoke (_pointsEscape [_index]);
				break;
			case TypeWayPoint.FinishPoint:
				onEnterEndPoint.Invoke (_pointsEscape [_index]);
				break;
			case TypeWayPoint.DefaultPoint:
				onEnterDefaultPoint.Invoke (_pointsEscape [_index]);
				break;
			}

			onEnterAnyPoint.Invoke (_pointsEscape [_index]);

			_index++;

			// After the last point the index wraps to 0, so with 4 points the order is 0, 1, 2, 3,
			// 0.
			if (_index > _pointsEscape.Length - 1) {
				_index = 0;
			}
		}

        // Set again after a possible advance so the agent heads for the new point in this same
        // frame.
        _aiCharacter.FollowPoint = _pointsEscape [_index].position;
	}

	private TypeWayPoint GetTypePoint (int indexPoint)
	{
		if (indexPoint == 0)
			return TypeWayPoint.StartPoint;

		if (indexPoint == _pointsEscape.Length - 1)
			return TypeWayPoint.FinishPoint;


		return TypeWayPoint.DefaultPoint;
	}
}
