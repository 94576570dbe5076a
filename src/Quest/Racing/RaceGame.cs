/*
 * Runs a checkpoint race between the player's current car and the AI cars in carsInRace.
 * StartRacing fires OnStartRace and sets started. From then on the static checkpoint event is
 * handled here: it advances the player's checkpoint index, reveals the next checkpoints, stops AI
 * finishers with CarStop and records the first car to finish. The player's car comes from the RCC
 * camera in Start and then from get-in and get-out events. Update refreshes a position text at a
 * fixed interval, and reaching the finish ends the race through OnEndRace and this object's
 * BaseQuest.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Quest.Racing {
	/// <summary>
	/// Race game.
	/// </summary>
	public class RaceGame : MonoBehaviour {
		/// <summary>
		/// Set in Awake so components that subscribe in OnEnable or call StartRacing and GameOver
		/// can reach this race.
		/// </summary>
		public static RaceGame instance;
		public GameObject goCheckPoints;
		public AudioSource audioSource;
		public AudioClip speedUp;
		public GameObject[] carsInRace;
		public UnityEvent OnStartRace;
		public RaceEvents OnEndRace = new RaceEvents ();

		[SerializeField]
		private Text _positionText;

		private float _nextUpdate;

		[SerializeField]
		private float _positionTextUpdateFrequency = 1f;

		[Serializable]
		public class RaceEvents : UnityEvent<bool>
		{
		}

		private bool started = false;
		public bool needToFinish = true;
		GameObject carFirst;
		//targetCar
		private Transform _targetCar;
		/// <summary>
		/// Index of the next checkpoint the player must hit; it rises only when the player's car
		/// hits that checkpoint in order.
		/// </summary>
		private int _indexPoinInPath;

		void Awake ()
		{
			instance = this;
		}

		void Start ()
		{
			// Triggers from every GetCheckPoint arrive through this one static event.
			GetCheckPoint.OnEvenetTriggerEnter.AddListener (OnEventTriggerEnter);

			var camera = Camera.main.GetComponentInParent <RCC_Camera> ();
			if (camera.enabled && camera.playerCar != null)
				_targetCar = camera.playerCar;
		}

		private void OnEnable ()
		{
			TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
			TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
		}

		private void OnDisable ()
		{
			if (TrafficEventMaster.Instance)
			{
				TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
			}
		}

		void Update ()
		{
			//NOTE: UI.Text = position
			if (started) {
				_positionText.gameObject.SetActive (true);

				//NOTE: Timer update
				if (_nextUpdate < Time.time) {
					UpdatePositions ();
					_nextUpdate = Time.time + _positionTextUpdateFrequency;
				}
			} else
				_positionText.gameObject.SetActive (false);
		}

		private void OnGetInTheCar (CharLife charLife, CarLife carLife)
		{
			if (charLife.gameObject.tag == "Player")
					_targetCar = carLife.transform;
		}

		private void OnGetOutTheCar (CharLife charLife, CarLife carLife)
		{
			if (charLife.gameObject.tag == "Player")
				_targetCar = null;
		}

		private void UpdatePositions ()
		{
			Transform checkPoint = null;

			// The first enabled checkpoint collider is taken as the one the player is heading for.
			foreach (Collider col in goCheckPoints.GetComponentsInChildren <Collider> ())
				if (col.enabled) {
					checkPoint = col.transform;
					break;
				}

			//position in race
			int position = 1;
			// Start in first place and add one for each AI car that is either aiming at a later
			// checkpoint or aiming at the same checkpoint while being closer to it than the
			// player's car; with two AI cars and one of them ahead by index, the result is 2.
			foreach (GameObject go in carsInRace) {
				Transform targetCheckPoint = go.GetComponent <RCC_AICarController> ().target;

				if (targetCheckPoint.GetSiblingIndex () > checkPoint.GetSiblingIndex ())
					position++;
				else if (targetCheckPoint.GetSiblingIndex () == checkPoint.GetSiblingIndex () && _targetCar != null) {
					if ((_targetCar.position - checkPoint.transform.position).magnitude 
						> (go.transform.position - checkPoint.transform.position).magnitude)
						position++;
				}
			}

			// The total is the AI cars plus the player, so three AI cars with the player second
			// shows 2/4.
			_positionText.text = string.Format ("{0}/{1}", position, carsInRace.Length + 1);
		}

		private bool CheckCars (GameObject car)
		{
			// With no player car, no car counts, so every trigger is ignored while the player is
			// on foot.
			if (_targetCar == null)
				return false;

			if (car == _targetCar.gameObject)
				return true;

			foreach (GameObject c in carsInRace)
				if (car == c)
					return true;

			return false;
		}

		void OnEventTriggerEnter (GetCheckPoint getWayPoint, GameObject car, MeshRenderer meshRenderer)
		{
			if (!started || !CheckCars (car))
				return;

            bool isUsePlayer = car.transform == _targetCar;

			// The player's hits count only on the next checkpoint in order; a skipped or repeated
			// checkpoint returns before any effect.
			if (isUsePlayer) {
				Transform wayPoint = getWayPoint.transform;

				if (wayPoint.parent == goCheckPoints.transform && wayPoint.GetSiblingIndex () == _indexPoinInPath)
					_indexPoinInPath++;
                else
                    return;
			}
			//NOTE: if the next point is last:)
			var isLastCheckPoint = getWayPoint.isFinishPoint;

			//NOTE: AutoPilot is the car that was finishied
			if (!isUsePlayer && isLastCheckPoint)
			{
				// An AI car that reaches the finish gets a single CarStop, so it brakes to a halt.
				var carStop = car.GetComponent<CarStop> ();
				if (!carStop)
					car.AddComponent<CarStop> ();
			}

			if (isUsePlayer) {
				audioSource.PlayOneShot (speedUp);
				
				// The reached checkpoint is hidden and switched off, then the next one is shown
				// and made hittable.
				meshRenderer.enabled = false;
				getWayPoint.GetComponent <Collider> ().enabled = false;
				getWayPoint.GetComponent <IndicateObjOnMap>().enabled = false;

				int childCount = getWayPoint.transform.parent.childCount;

				int siblingIndex = getWayPoint.transform.GetSiblingIndex ();
				int nextIndex = siblingIndex + 1;

				if (nextIndex < childCount) {
					var nextTransform = getWayPoint.transform.parent.GetChild (nextIndex);

					if (nextTransform.GetComponent <MeshRenderer> () != null)
						nextTransform.GetComponent <MeshRenderer> ().enabled = true;
					else
						nextTransform.GetComponentInChildren <MeshRenderer> ().enabled = true;

					nextTransform.GetComponent <SphereCollider> ().enabled = true;
					nextTransform.GetComponent <IndicateObjOnMap>().enabled = true;

					// With 5 checkpoints and the player at index 2, index 3 is shown and index 4
					// also gets its map marker.
					if (nextIndex < childCount - 1) {
						var nextNextTransform = getWayPoint.transform.parent.GetChild (nextIndex + 1);
						
						nextNextTransform.GetComponent <IndicateObjOnMap>().enabled = true;
					}
				}
			}

			// The first car of any kind to reach the finish is kept, and the player wins only if
			// it is that car.
			if (isLastCheckPoint && carFirst == null) {
				carFirst = car;
			}

			if (isLastCheckPoint) {
				if (isUsePlayer) {
					if (carFirst == car) {
						Winner ();
					} else {
						GameOver ();
					}
				}
			}
		}

		public void Winner ()
		{
			// When needToFinish is false, a player win fires no event and leaves the quest open.
			if (needToFinish) {
				OnEndRace.Invoke (true);
				gameObject.GetComponent<BaseQuest>().Completed(true);
			}
		}

		public void GameOver ()
		{
			// RaceTimer also calls this when its time runs out.
			OnEndRace.Invoke (false);
			gameObject.GetComponent<BaseQuest>().Completed(false);
		}

		public void StartRacing ()
		{
			// Listeners run before started is set, so during their calls the race still counts as
			// not started.
			OnStartRace.Invoke ();
			started = true;
		}
	}
}
