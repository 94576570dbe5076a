using UnityEngine;

namespace Quest.Racing {
	/// <summary>
	/// Car racing using the script AI RCC
	/// The children of the main quest
	/// </summary>

	public class CarRacing : MonoBehaviour {
		/// <summary>
		/// Static and found lazily, so every car shares the same race instance.
		/// </summary>
		private static RaceGame _raceGame;
		private int _indexPoinInPath;

		void Start ()
		{ 
			// Detaching from the parent keeps the car moving independently of the quest object.
			transform.SetParent (null);
		}

		private void OnEnable ()
		{
			RaceGame.instance.OnStartRace.AddListener (OnStartRacing);
			RaceGame.instance.OnEndRace.AddListener (OnStopRacing);
		}

		private void OnDisable ()
		{
			RaceGame.instance.OnStartRace.RemoveListener (OnStartRacing);
			RaceGame.instance.OnEndRace.RemoveListener (OnStopRacing);
		}

		public void OnStartRacing ()
		{
			GetComponent<Rigidbody> ().isKinematic = false;

			var aiController = GetComponent<RCC_AICarController> ();
			var carController = GetComponent<RCC_CarControllerV3> ();

			if (!carController.engineRunning)
				StartCoroutine (carController.StartEngine ());

			// Gives an initial forward push of 10 units per second at the start.
			GetComponent<Rigidbody> ().velocity = transform.forward * 10f;
		}

		public void OnStopRacing (bool state)
		{
			enabled = false;
		}

		//NOTE: This logic allows you to check to see that
		//the game object drove into the right waypoint
		//in the right order waypoints
		public bool AccessTryInEnterToPoint (Transform point)
		{
			if (_raceGame == null)
				_raceGame = FindObjectOfType <RaceGame> ();

			var parentWaypoints = _raceGame.goCheckPoints.transform;

			// Only accepts the checkpoint that is the next child of the checkpoint parent in
			// order; the counter moves forward only on a match.
			if (point.parent == parentWaypoints && point.GetSiblingIndex () == _indexPoinInPath) {
				_indexPoinInPath++;
                return true;
			}

			return false;
		}
	}
}
