/*
 * Fails the current quest when the character or car it sits on reaches zero health, then disables
 * itself so the failure is reported once. Any quest completion while it is enabled removes the
 * component.
 */
using UnityEngine;

public class IsDieThenQuestFail : MonoBehaviour
{
    CharLife charLife;
    CarLife carLife;
    IndicateObjOnMap indicateObjOnMap;

    private void Awake()
    {
        charLife = GetComponent<CharLife>();
        carLife = GetComponent<CarLife>();
        indicateObjOnMap = GetComponent<IndicateObjOnMap>();
    }

    void Update()
    {
        if (charLife && charLife.CurrentHealth <= 0)
        {
            GTAQuestSystem.inst.CurrentQuest.Completed(false);
            if (indicateObjOnMap)
                indicateObjOnMap.enabled = false;
            enabled = false;
        }
        if (carLife && carLife.CurrentHealth <= 0)
        {
            GTAQuestSystem.inst.CurrentQuest.Completed(false);
            if (indicateObjOnMap)
                indicateObjOnMap.enabled = false;
            enabled = false;
        }
    }

    /// <summary>
    /// The subscription follows the enabled state, so disabling after a failure also stops
    /// listening for quest completion.
    /// </summary>
    void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        if (indicateObjOnMap)
            indicateObjOnMap.enabled = false;
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void QuestComplete(bool result)
    {
        Destroy(this);
    }
}
