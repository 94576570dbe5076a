/*
 * Holds the race at a start trigger until the player's car stands still inside it, then freezes
 * that car and counts down. OnTriggerStay checks at most once a second for a stationary car and
 * matches it against the player's car, found from the RCC camera or from get-in and get-out
 * events, and against exactCar when that is set. Update then lowers timeToStart by one each second
 * and plays a tick. At zero it unfreezes the car, starts RaceGame, reveals the first checkpoint,
 * hides this trigger's mesh and removes this component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quest.Racing {
	/// <summary>
	/// Start racing. Wait for the car.
	/// </summary>
	public class StartRacing : MonoBehaviour {
		public Text textTime;
		public Transform textTimePosition;
		public Vector3 textTimeScale;
		public AudioSource audioSource;
		public AudioClip startTickSound;
		public AudioClip finalTickSound;
		public GetCheckPoint firstGetCheckPoint;

		public int timeToStart = 5;
		float lastTime;

		public System.Action OnStarted;
		public Transform exactCar;
		private bool _subScribe;
		private bool _isStarting;
		private float lastTimeOnTriggerStay;

		private Transform _targetCar;

		void Awake ()
		{
			// _subScribe keeps the get-in and get-out handlers from being added twice;
			// OnTriggerStay retries if TrafficEventMaster is not available yet.
			if (!_subScribe && TrafficEventMaster.Instance)
			{
				_subScribe = true;
				TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
			}
		}

		void Start ()
		{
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
			lastTime += Time.deltaTime;

			if (lastTime >= 1.0f) {
				lastTime = 0.0f;

				// The last tick, from 1 to 0, plays the final sound; earlier ticks play the start
				// sound.
				if (timeToStart > 1)
					audioSource.PlayOneShot (startTickSound);
				else
					audioSource.PlayOneShot (finalTickSound);

				timeToStart -= 1;
				textTime.text = timeToStart.ToString ();

				// With timeToStart at 5, this is reached on the fifth tick, about five seconds
				// after the countdown starts.
				if (timeToStart == 0) {
					enabled = false;
					EnableMovingCar ();

					RaceGame.instance.StartRacing ();
					firstGetCheckPoint.GetComponentInChildren <MeshRenderer> ().enabled = true;
					firstGetCheckPoint.GetComponent <IndicateObjOnMap>().enabled = true;
					firstGetCheckPoint.GetComponent <SphereCollider> ().enabled = true;
					GetComponentInChildren <MeshRenderer> ().enabled = false;
					// The rest of this method still runs after the component is destroyed, so
					// OnStarted fires and the countdown text is cleared, moved and rescaled.
					DestroyImmediate (this);
					if (OnStarted != null)
						OnStarted ();
					textTime.text = string.Empty;
					textTime.rectTransform.localPosition = textTimePosition.GetComponent<RectTransform> ().localPosition;
					textTime.rectTransform.localScale = Vector3.one;
				}
			}
		}

		private void FindPlayerCar ()
		{
			var camera = Camera.main.GetComponentInParent <RCC_Camera> ();
			if (camera.enabled && camera.playerCar != null)
				_targetCar = camera.playerCar;
		}

		void OnTriggerStay (Collider other)
		{
			// Limits the check to once per second of trigger contact.
			if (Time.time - lastTimeOnTriggerStay < 1f)
				return;

			lastTimeOnTriggerStay = Time.time;

			if (_isStarting)
				return;

			var velocityOfCar = other.GetComponentInParent<Rigidbody> ().velocity;

			// Any velocity axis above 0.05 means the car is still moving, so the countdown waits.
			if (Mathf.Abs (velocityOfCar.x) > 0.05f || Mathf.Abs (velocityOfCar.y) > 0.05f || Mathf.Abs (velocityOfCar.z) > 0.05f)
				return;

			FindPlayerCar ();

			if (!_subScribe && TrafficEventMaster.Instance)
			{
				_subScribe = true;
				TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
			}

			// Only the player's own car starts the countdown, and when exactCar is set it must
			// also be that car.
			if (other.transform.root == _targetCar) {
				if (exactCar == null) {
					_isStarting = true;
					GetComponent <IndicateObjOnMap>().enabled = false;
					enabled = true;

					DisableMovingCar ();

					textTime.text = timeToStart.ToString ();
					textTime.enabled = true;
				} else if (_targetCar == exactCar) {
					_isStarting = true;
					GetComponent <IndicateObjOnMap>().enabled = false;
					enabled = true;

					DisableMovingCar ();

					textTime.text = timeToStart.ToString ();
					textTime.enabled = true;
				}
			}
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

		private void DisableMovingCar ()
		{
			// A kinematic body is not moved by physics, which holds the car in place during the
			// countdown.
			_targetCar.GetComponent <Rigidbody> ().isKinematic = true;
		}

		private void EnableMovingCar ()
		{
			_targetCar.GetComponent <Rigidbody> ().isKinematic = false;
		}
	}
}
