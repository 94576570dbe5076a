/*
 * Each time it is enabled, the attached Image is filled with the experience gained within the
 * current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageCurExp : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		// Both indices are capped at 98. With thresholds 100 and 300 and 250 experience, the fill
		// is 150/200 = 0.75.
		int maxxp = AchievementsManager.PlayerLevels [System.Math.Min(AchievementsManager.CurrentLvl+1, 98)];
		int minxp = AchievementsManager.PlayerLevels [System.Math.Min(AchievementsManager.CurrentLvl, 98)];
		GetComponent<Image> ().fillAmount = (float) (CharParameters_Kostil.inst.Expirence - minxp) / (maxxp - minxp);
	}
}
