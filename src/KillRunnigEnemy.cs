using UnityEngine;

/// <summary>
/// Follow the path of the game object  why the salute save the adjacent terrestrial objects (complement the other script “RunningToPath”).
/// If the player approaches the intended target - must complete the quest.
/// </summary>

[RequireComponent(typeof(RunningToPath), typeof(AICharacter))]
public class KillRunnigEnemy : MonoBehaviour
{
	private AICharacter _aiCharacter;
	private RunningToPath _runningToPath;

	private Transform _player;
	private const string _tagPlayer = "Player";

	[SerializeField] public float _distanceAttake = 0.8f;

	private void Start ()
	{
		_aiCharacter = GetComponent <AICharacter>();
		_runningToPath = GetComponent <RunningToPath>();
	}

	private void Update ()
	{
		// Fails the quest with the second flag set when this check is reached.
		if (transform == null)
			GTAQuestSystem.inst.QuestCompletedInter (false, true);

		if (_player == null) {
			var goPlayer = GameObject.FindGameObjectWithTag (_tagPlayer);
			if (goPlayer == null)
				return;

			_player = goPlayer.transform;
		}

        // Once the player is within the attack distance, this script and the route follower are
        // switched off, so the attack starts only once.
        if ((transform.position - _player.position).sqrMagnitude < _distanceAttake * _distanceAttake) {

			enabled = false;
			_runningToPath.enabled = false;

			_aiCharacter.Attack (_player);
			return;
		}
	}
}
