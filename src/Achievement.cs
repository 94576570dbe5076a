/*
 * Tracks one achievement. Its progress, reward-claimed flag and level are kept in PlayerPrefs
 * under keys built from id, and the other fields are configuration that can be XML-serialized. A
 * non-repeated achievement uses the fixed maxProgress and reward fields. A repeated one takes its
 * goal and rewards from the current level: MANUAL reads them from the achLevels table, and
 * FUNCTION computes them with MathUtils.QuadFunc. AddProgress adds to a running total, NextLevel
 * moves the stored level on, and Unlocked compares that total with the current goal.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Achievement {
    public string id = "id";
    public string name = "name";
    public string description = "description";
    public int maxProgress = 1;
    public enum CalculatingMethod
    {
        [System.Xml.Serialization.XmlEnum("MANUAL")]
        MANUAL,
        [System.Xml.Serialization.XmlEnum("FUNCTION")]
        FUNCTION
    }
    public int rewardedXP;
    public int rewardedGold;
    public bool repeated;

    public CalculatingMethod calculatingMethod;

    /// <summary>
    /// Goal and rewards for each level in MANUAL mode, indexed by the zero-based currentLevel.
    /// </summary>
    public List<AchievementLevel>    achLevels = new List<AchievementLevel>(1);

    /// <summary>
    /// Coefficients for QuadFunc, with goal = AMod*(x+ZMod)^Pow + BMod*x + CMod and x =
    /// currentLevel+1. With these defaults, at currentLevel 2 the goal is 1*3^2 = 9.
    /// </summary>
    public int   progressAMod = 1;
    public int   progressBMod;
    public int   progressCMod;
    public int   progressZMod;
    public int   progressPow = 2;

    public int   goldAMod = 1;
    public int   goldBMod;
    public int   goldCMod;
    public int   goldZMod;
    public int   goldPow = 2;

    public int   xpAMod = 1;
    public int   xpBMod;
    public int   xpCMod;
    public int   xpZMod;
    public int   xpPow = 2;


    public string Description
    {
        get { return FormattedDescription(description); }
    }

    /// <summary>
    /// XmlIgnore keeps the PlayerPrefs-backed state out of the serialized configuration. A missing
    /// key reads as 0.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public int CurrentProgress
    { 
        get { return PlayerPrefs.GetInt("AchProgress_" + id, 0); }
        private set { PlayerPrefs.SetInt("AchProgress_" + id, value); }
    } 

    [System.Xml.Serialization.XmlIgnore]
    public bool rewardReceived
    {
        get { return PlayerPrefs.GetInt("AchReward_" + id, 0) == 0 ? false : true;  }
        set { PlayerPrefs.SetInt("AchReward_" + id, value ? 1 : 0);  }
    }    
    

    [System.Xml.Serialization.XmlIgnore]
    public int MaxProgress
    { 
        get { return !repeated ? maxProgress : nextProgress; } 
    } 

    

    public int RewardedXP 
    { 
        get { return !repeated ? rewardedXP : nextXP; } 
    }

    public int RewardedGold
    { 
        get { return !repeated ? rewardedGold : nextGold; } 
    }   
    
    /// <summary>
    /// NextLevel does not reset the running total, so each new goal is compared with everything
    /// added so far. A goal of 0 is met by any non-negative total.
    /// </summary>
    public bool Unlocked
    { 
        get { return CurrentProgress >= MaxProgress; } 
    } 
    
    public void AddProgress(int count)
    {
        CurrentProgress += count;
    }
    
    public void NextLevel()
    { 
        currentLevel += 1;
    }
    
    [System.Xml.Serialization.XmlIgnore]
    public int currentLevel
    { 
        get { return PlayerPrefs.GetInt("AchLevel_" + id, 0); } 
        private set { PlayerPrefs.SetInt("AchLevel_" + id, value); } 
    } 

    [System.Xml.Serialization.XmlIgnore]
    public int nextProgress 
    { 
        get 
        { 
            // Past the end of achLevels, MANUAL yields 0 instead of indexing out of range.
            // FUNCTION passes currentLevel+1, so the first level is evaluated at x=1.
            return calculatingMethod == CalculatingMethod.MANUAL 
                        ? currentLevel >= achLevels.Count ? 0 : achLevels[currentLevel].progress 
                        : MathUtils.QuadFunc(progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow); 
        } 
    }
    
    [System.Xml.Serialization.XmlIgnore]
    public int nextGold
    { 
        get 
        { 
            return calculatingMethod == CalculatingMethod.MANUAL 
                        ? currentLevel >= achLevels.Count ? 0 : achLevels[currentLevel].gold 
                        : MathUtils.QuadFunc(goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow); 
        } 
    }
    
    [System.Xml.Serialization.XmlIgnore]
    public int nextXP
    {
        get
        {
            return calculatingMethod == CalculatingMethod.MANUAL
                        ? currentLevel >= achLevels.Count ? 0 : achLevels[currentLevel].xp
                        : MathUtils.QuadFunc(xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
        }
    }
    
    private string FormattedDescription(string text)
    {
        var s = XLocalization.Get(text);
        // The localized text may hold the token *progress, which is replaced by the current goal,
        // e.g. "Collect *progress coins" becomes "Collect 9 coins".
        if(s.Contains("*progress"))
            s = s.Replace("*progress", MaxProgress.ToString());

        return s;
    }
}
