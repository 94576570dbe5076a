/*
 * Persistent energy counter that regenerates from real time elapsed between launches. Awake keeps
 * a single instance across scenes. Start loads the saved count, adds the time since the last
 * launch to a stored time bank, converts whole restore periods into energy and keeps the
 * remainder. ChangeEnergy clamps and saves the count and refreshes the label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Energy : MonoBehaviour {
	public Text label;
	private int _count;
	public static Energy Instance;
	public int restoreInMinutes = 30;
	public int maxEnergy = 30;

	public int startEnergy{
		get{
			return PlayerPrefs.GetInt("energy" , maxEnergy);
		}
	}

	public int count{
		get{
			return _count;
		}
		private set{
			// Every change is clamped to 0..maxEnergy and saved immediately.
			_count = Mathf.Clamp(value , 0 , maxEnergy);
			PlayerPrefs.SetInt("energy" , _count);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Holds DateTime ticks not yet converted into energy, stored as a string because PlayerPrefs
	/// has no long type.
	/// </summary>
	private static long TimeStock{
		get{
			return long.Parse(PlayerPrefs.GetString("timeStock" , "0"));
		}
		set{
			PlayerPrefs.SetString("timeStock" , value.ToString());
		}
	}

	private static long LastTimeLaunched{
		get{
			return long.Parse(PlayerPrefs.GetString("lastTimeLaunch" , "0"));
		}
		set{
			PlayerPrefs.SetString("lastTimeLaunch" , value.ToString());
			PlayerPrefs.Save();
		}
	}

	private static long NowTimeLaunched{
		get{
			return DateTime.Now.Ticks;
		}
	}

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else
			Destroy (this);
	}

	void Start () {  
		_count = startEnergy;  
		// On first launch LastTimeLaunched is 0, so the elapsed value is the whole current tick
		// count. That converts into many periods, which the clamp caps at maxEnergy.
		long stock = NowTimeLaunched - LastTimeLaunched;
		TimeStock += stock;
		LastTimeLaunched = DateTime.Now.Ticks;
		TimeSpan stoked = new TimeSpan(TimeStock);
		if (restoreInMinutes > 0) {
			// E.g. 95 banked minutes with restoreInMinutes 30 gives 3 energy; the int cast applies
			// to TotalMinutes before dividing.
			int glasses = (int)stoked.TotalMinutes / restoreInMinutes;
			if (glasses > 0) {
				ChangeEnergy (glasses);
				TimeSpan onRestore = new TimeSpan(restoreInMinutes / 60 , restoreInMinutes % 60 , 0);
				// Keeps only the leftover part of a period: 95 minutes mod 30 leaves 5 in the
				// bank. When no full period has passed, the bank is kept whole.
				TimeStock %= onRestore.Ticks;
			}
		}
		label.text = count.ToString() + " / " + maxEnergy.ToString();
	}

	void Update(){
		// Holding W or S changes energy by one on every frame.
		if (Input.GetKey (KeyCode.W))
			ChangeEnergy (1); 
		if (Input.GetKey (KeyCode.S))
			ChangeEnergy (-1);
	}

	public void ChangeEnergy(int delta){
		count += delta;
		label.text = count.ToString() + " / " + maxEnergy.ToString();
	}
}
