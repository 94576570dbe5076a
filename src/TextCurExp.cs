/*
 * On enable, shows experience over the threshold of the next level, with the level index capped at
 * 98.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextCurExp : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

    void OnEnable()
    {
        GetComponent<Text>().text = string.Empty + CharParameters_Kostil.inst.Expirence + "/" 
            + AchievementsManager.PlayerLevels[Math.Min(AchievementsManager.CurrentLvl + 1, 98)];
    }
}
