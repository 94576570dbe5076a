/*
 * Times a quest chain and, when GTAQuestSystem reports the chain finished, shows the
 * mission-complete window with its duration and rewards. Only the first enabled instance
 * subscribes, and the clock restarts on every quest start.
 */
using UnityEngine;
using System;

public class MissionCompleteController : MonoBehaviour
{
    static MissionCompleteController Instance;

    DateTime beginTime;

    public GameObject prefab;
    public bool enable;


	void Start () {
        if (!enable)
            return;

        if (!Instance)
            Instance = this;
        else
            return;

        beginTime = DateTime.Now;

        if (MissionCompleteWindow.Instance)
            MissionCompleteWindow.Instance.Close();

        GTAQuestSystem.OnQuestStarted += QuestStart;
        GTAQuestSystem.OnChainCompleted += QuestEnd;
	}

    private void OnDestroy()
    {
        // The handlers are removed only while the quest system instance exists.
        if (GTAQuestSystem.inst != null)
        {
            GTAQuestSystem.OnQuestStarted -= QuestStart;
            GTAQuestSystem.OnChainCompleted -= QuestEnd;
        }
    }

    void QuestEnd(int gold, int xp)
    {
        Show();
        var sub = DateTime.Now - beginTime;
        // Uses the Minutes component, so hours are dropped: 1 h 5 min 3 s shows 05:03.
        MissionCompleteWindow.Instance.timeComplete.text = sub.Minutes.ToString("00") + ":" + sub.Seconds.ToString("00");
        MissionCompleteWindow.Instance.awardExpirience.text = xp.ToString();
        MissionCompleteWindow.Instance.awardGold.text = gold.ToString();
    }

    void Show()
    {
        // Switching the UI state instantiates the window prefab, whose Awake sets Instance.
        if (!MissionCompleteWindow.Instance)
            GTAUIManager.Instance.UIType = UIPanelState.missionComplete;
        MissionCompleteWindow.Instance.Show();
    }

    void QuestStart()
    {
        beginTime = DateTime.Now;
    }

    public void ClickDoubleReward()
    {

    }
}
