/*
 * Locks certain skill point counts behind player levels. CheckLevel returns true and shows a
 * localized notice with the required level when the point is locked, and returns false when it may
 * proceed.
 */
using UnityEngine;

public static class LimitSkillPointsOnLevelTable
{
    const string idMessage = "idSkillpointsLevelLimit";

    public static bool CheckLevel(int skillPoint)
    {
        // CurrentLvl is offset by one, so a CurrentLvl of 2 counts as level 3 and unlocks skill
        // point 2.
        int currentLevel = AchievementsManager.CurrentLvl + 1;
        if (skillPoint == 2)
        {
            if (currentLevel >= 3)
                return false;
            ShowUIMessage(3);

            return true;
        }
        
        if(skillPoint == 5)
        {
            if (currentLevel >= 5)
                return false;
            ShowUIMessage(5);

            return true;
        }

        if(skillPoint == 7)
        {
            if (currentLevel >= 10)
                return false;
            ShowUIMessage(10);

            return true;
        }

        if(skillPoint == 10)
        {
            if (currentLevel >= 18)
                return false;
            ShowUIMessage(18);

            return true;
        }

        // Only 2, 5, 7 and 10 have thresholds (levels 3, 5, 10 and 18); any other count passes.
        return false;
    }

    static void ShowUIMessage(int level)
    {
        string message = XLocalization.Get(idMessage);
        // The X placeholder in the localized text becomes the required level.
        string description = message.Replace("X", level.ToString());

        UINotification.ShowNotification(null, description, 3.0f, true, null, UINotificationParameters.TopSmall);
    }
}
