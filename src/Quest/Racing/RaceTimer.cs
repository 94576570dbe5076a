/*
 * Counts a time limit down in whole seconds once OnStartRace fires and shows it as mm:ss. It calls
 * GameOver when it reaches zero, and OnEndRace stops the count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quest.Racing {
	/// <summary>
	/// Race timer
	/// </summary>

	public class RaceTimer : MonoBehaviour
	{
		/// <summary>
		/// This value is decremented in place, so during the race it holds the remaining time.
		/// </summary>
		public float timeInSeconds = 100.0f;
		public Text text;
	
		private float currentTime;
		private float lastTime;
		private string stringTime;
		private bool isActiveTimer;
	
		protected void OnEnable ()
		{
			RaceGame.instance.OnStartRace.AddListener (OnStartRacing);
			RaceGame.instance.OnEndRace.AddListener (OnStopRacing);
		}

		protected void OnDisable ()
		{
			RaceGame.instance.OnStartRace.RemoveListener (OnStartRacing);
			RaceGame.instance.OnEndRace.RemoveListener (OnStopRacing);
		}

		void Awake ()
		{
			text = GetComponent <Text> ();
		}

		void Start ()
		{
			// 100 seconds gives minutes 1 and seconds 40, shown as 01:40.
			int minutes = (int) (timeInSeconds / 60);
			float seconds = timeInSeconds - minutes * 60;
			text.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
		}

		void Update ()
		{
			if (isActiveTimer) {
				lastTime += Time.deltaTime;
				// Frame time past one second is dropped when lastTime resets, so each tick takes
				// at least one second.
				if (lastTime >= 1.0f) {
					lastTime = 0.0f;
					timeInSeconds -= 1;

					int minutes = (int) (timeInSeconds / 60);
					float seconds = timeInSeconds - minutes * 60;
					text.text = string.Format ("{0:00}:{1:00}", minutes, seconds);

					if (timeInSeconds <= 0.0f) {
						RaceGame.instance.GameOver ();
					}
				}
			}
		}

		public void OnStartRacing ()
		{
			text.enabled = true;
			isActiveTimer = true;
		}

		public void OnStopRacing (bool state)
		{
			isActiveTimer = false;
		}
	}
}
