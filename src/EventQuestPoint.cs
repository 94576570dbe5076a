/*
 * Marks a spawn location and lists its allowed quest types, which EventQuestSystem matches to
 * quests by enum name.
 */
using UnityEngine;

public class EventQuestPoint : MonoBehaviour
{
    #region Enums

    public enum EventQuestTypeAvailable
    {
        none=1,
        KillEnemy=2,
        type2=4,
        type3=8
    }
    #endregion
    #region Public Variables
    public EventQuestTypeAvailable[] questType;
    #endregion
}
