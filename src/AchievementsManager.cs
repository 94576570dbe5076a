/*
 * Keeps achievements, player XP, level and gold in static members. LoadAchievements reads the
 * achievement list and level-curve settings through XmlParse and fills PlayerLevels with the XP
 * threshold of each level, and Save writes both back. XP, level and gold live in PlayerPrefs
 * instead. When AddProgress unlocks an achievement, it raises OnUnlock and grants the
 * achievement's XP through AddXP, which raises OnLevelUp once per level gained.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class AchievementsManager {
	private static string achXmlPath = "xml/ach";
	private static string levelsXmlPath = "xml/levels";

	public delegate void UnlockHandler(Achievement ach);
	public delegate void LevelUpHandler(int level);

	[XmlElement("Achievements")]
	public static List<Achievement> achs = new List<Achievement>();
	static UnlockHandler unlockHandler;
	static LevelUpHandler levelUpHandler;

	public static event UnlockHandler OnUnlock
	{
		add { unlockHandler = (UnlockHandler)Delegate.Combine(unlockHandler, value); }
		remove { unlockHandler = (UnlockHandler)Delegate.Remove(unlockHandler, value); }
	}

	public static event LevelUpHandler OnLevelUp
	{
		add { levelUpHandler = (LevelUpHandler)Delegate.Combine(levelUpHandler, value); }
		remove { levelUpHandler = (LevelUpHandler)Delegate.Remove(levelUpHandler, value); }
	}

	/// <summary>
	/// Returns the first achievement with a matching id, or null when none matches.
	/// </summary>
	public static Achievement GetAchievementByID(string id)
	{
		return achs.Find(x => x.id == id);
	}

    #region Player Data

    public static PlayerLevelsInfo levelsInfo;
	/// <summary>
	/// Holds the XP threshold for each level index, 99 entries in all; every entry is zero until
	/// LoadAchievements computes them.
	/// </summary>
	public static int[] PlayerLevels = new int[99];
	
    public static int CurrentXP
    {
        get { return PlayerPrefs.GetInt("PlayerXP", 0); }
		private set { PlayerPrefs.SetInt("PlayerXP", value); }
	}

	static System.Action goldChangedHandler;
	public static event System.Action onGoldChanged
	{
		add { goldChangedHandler = (System.Action)Delegate.Combine(goldChangedHandler, value); }
		remove { goldChangedHandler = (System.Action)Delegate.Remove(goldChangedHandler, value); }
	}

	public static int CurrentGold
	{
		get { return PlayerPrefs.GetInt("PlayerGold", 0); }
		// Every write, including those from AddGold and RemoveGold, notifies onGoldChanged
		// subscribers after storing the value.
		private set { PlayerPrefs.SetInt("PlayerGold", value); if (goldChangedHandler != null) goldChangedHandler(); }
	}

	public static int CurrentLvl
	{
		get { return PlayerPrefs.GetInt("PlayerLevel", 0); }
		private set { PlayerPrefs.SetInt("PlayerLevel", value); }
	}

    public static int XPToNextLevel
    {
        get
        {
            // Gives the threshold of the next level; at the last index, 98, there is no next
            // level, so the current threshold is returned.
            return (CurrentLvl >= PlayerLevels.Length - 1 ? PlayerLevels [CurrentLvl] : PlayerLevels [CurrentLvl + 1]);
        }
    }

    public static int CurrentXPFloor
    {
        get { return (CurrentLvl <= 0 ? 0 : PlayerLevels [CurrentLvl]); }
    }

	/// <summary>
	/// Adds XP and levels up as often as the new total allows, because the i-- repeats the loop
	/// while XP still reaches the next threshold. Example: at level 0, with thresholds of 100 for
	/// level 1 and 250 for level 2 and 90 XP, adding 200 gives 290, so the player rises to level 1
	/// and then to 2, with one OnLevelUp each. At the last level, surplus XP is cut back to that
	/// level's threshold.
	/// </summary>
	public static void AddXP(int count)
	{
		if (CurrentLvl < PlayerLevels.Length)
		{
            CurrentXP += count;
			if (CurrentXP >= XPToNextLevel)
			{
				for (int i = 0; i < 1; i++)
					if (CurrentLvl < PlayerLevels.Length - 1)
					{
						CurrentLvl++;
                        if (levelUpHandler != null)
                        {
							levelUpHandler(CurrentLvl);
						}
                        if (FB.IsInitialized)
                            FB.LogAppEvent("fb_mobile_level_achieved: " + (CurrentLvl+1).ToString() + " lvl.");
						if (CurrentLvl < PlayerLevels.Length && CurrentXP >= XPToNextLevel)
						   i--;
					} else CurrentXP = XPToNextLevel;
			}
		}
	}

	
	#endregion
	#region work with achievement

	public static void AddProgress(string id, int count)
	{
        Achievement ach = GetAchievementByID(id);
        if (ach != null)
        {
            if (!ach.Unlocked)
            {
                ach.AddProgress(count);
                // This is true only when this call crossed the unlock point, since achievements
                // that are already unlocked are skipped above.
                if (ach.Unlocked)
                {
					MediatorUnityAnalytics.AchivmentSuccess(ach.name);
                    unlockHandler(ach);
                    AddXP(ach.RewardedXP);
                    if(FB.IsInitialized)
                        FB.LogAppEvent("AchievementObtained: " + ach.name + "[" + ach.id + "]");
                }
            }
        }
        else
            Debug.Log("Achievement with given id not found.");
	}

	public static void RemoveGold(int count)
	{
		// With too little gold, nothing changes and no event fires.
		if (CurrentGold >= count)
		{
			CurrentGold -= count;
            if (FB.IsInitialized)
                FB.LogAppEvent("fb_mobile_spent_credits" + count.ToString() + " gold.");
		}
	}
	public static void AddGold(int count)
	{
        CurrentGold += count;
	}

    public static void AddAchievement()
    {
        achs.Add(new Achievement());
    }

    public static void DeleteAchievement(Achievement ach)
    {
        achs.Remove(ach);
    }
    #endregion
	#region Save achievements
    public static void LoadAchievements()
	{
		XmlParse xp = new XmlParse(achXmlPath);
		achs = xp.Load<List<Achievement>>();

		XmlParse xpLvl = new XmlParse(levelsXmlPath);

		levelsInfo = xpLvl.Load<PlayerLevelsInfo>();
		for (int i = 0; i < PlayerLevels.Length; i++)
			PlayerLevels [i] = (int)(levelsInfo.levelAMod * Mathf.Pow (i + levelsInfo.levelZMod, levelsInfo.levelPow) + levelsInfo.levelBMod * i + levelsInfo.levelCMod);
    }

	public static void Save()
	{
		XmlParse xp = new XmlParse(achXmlPath);
		xp.Save<List<Achievement>>(achs);
		XmlParse xpLvl = new XmlParse(levelsXmlPath);
		xpLvl.Save<PlayerLevelsInfo>(levelsInfo);
	}
	#endregion
}
