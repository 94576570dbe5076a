/*
 * Goal, gold reward and XP reward for one MANUAL achievement level.
 */
using UnityEngine;

public class AchievementLevel { 
    public int progress;
    public int gold;
    public int xp;
}
