/*
 * Schedules quests with a repeating Work tick: it offers side quests early in each waiting
 * interval and, once a per-quest delay has passed, the next main quest, falling back to a random
 * entry from randomQuests past the end of the main list. The chosen template is copied into static
 * cur* fields that other code reads; AcceptQuest clones it into the scene and QuestCompletedInter
 * settles it. The CurQuest player pref advances only when a chain ends, while autostart successors
 * let XP and gold build up in the _index* counters.
 */
using UnityEngine;
using System;

public class GTAQuestSystem : MonoBehaviour
{

    public static event Action OnQuestAvaibaile;
    public static event Action OnSubQuestAvaibaile;
    public static event Action OnSubQuestHide;
    public static event Action OnQuestStarted;
    public static event Action<bool> OnQuestCompleted;
    public static event Action<int, int> OnChainCompleted;

    public bool DoubleBonus
    {
        get { return _doubleBonus; }
        set { _doubleBonus = value; }
    }

    public static string curQuestName = string.Empty;
    public static string curQuestDescr = string.Empty;
    public static string curQuestEndingText = string.Empty;
    public static string curQuestBeginText = string.Empty;
    public static float curQuestTime;
    public static int curGoldAd;
    public static int curXPAd;
    public static Sprite curQuestIcon;
    bool _curQuestAutostart = false;

    /// <summary>
    /// Autostart quest
    /// </summary>
    public bool CurQuestAutostart { get { return _curQuestAutostart; } }

    /// <summary>
    /// Persisted index of the next main quest; it advances only when a chain of completions is paid
    /// out.
    /// </summary>
    private int CurrentQuestID
    { 
        get {
            return PlayerPrefs.GetInt("CurQuest", 0);
        }
    }

    /// <summary>
    /// Quests completed since the last save, with the XP and gold earned over the same span; all
    /// three reset together when a chain ends.
    /// </summary>
    int _indexComplitedQuest = 0;
    int _indexEscalateXP = 0;
    int _indexEscalateGold = 0;
    bool _doubleBonus = false;

    public static void AcceptQuest()
    {
        // Requires curQuest to have been set by a prior offer; the log entries use the cur* text
        // captured at offer time.
        inst.AcceptIter();
        QuestLogSystem.Instance.AddEntry((string.Format("{0}: {1}", XLocalization.Get("Quest started"), curQuestName)));
        QuestLogSystem.Instance.AddEntry(curQuestBeginText);
    }

    public static void DeclineQuest()
    {

    }

    public BaseQuest[] quests;
    public BaseQuest[] randomQuests;

    /// <summary>
    /// Текущий квест
    /// </summary>
    public BaseQuest CurrentQuest
    {
        get
        {
            return curQuest;
        }
    }

    BaseQuest curQuest = null;

    public static GTAQuestSystem inst;
    /// <summary>
    /// Seconds before the main quest is due during which no side quest is offered and a pending one
    /// is withdrawn.
    /// </summary>
    const float _subQuestTimeHide = 20f;
    float _questInterval = 12f;
    static float questTimeStamp;
    static bool questIsReady;

    void Awake()
    {
        inst = this;

        questTimeStamp = Time.time;
        questIsReady = false;
        _questInterval = GetQuestDeleyTime(CurrentQuestID);

        InvokeRepeating("Work", 1, 0.5f);
    }

    [ContextMenu("Automatic Cofigurating Main Questes")]
    private void AutoConfigurateQuestsPrefubs()
    {
        int indexQuest = ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(quests, 1);
        ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(randomQuests, indexQuest);
    }

    float GetQuestDeleyTime(int index)
    {
        // Out-of-range indexes take a random side-list quest's delay, independent of the random
        // pick PreperQuest later makes; missing or destroyed entries give 0.
        if (index > quests.Length - 1 || index < 0)
        {
            if (randomQuests != null && randomQuests.Length > 0)
            {
                var quest = randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)];
                return quest ? quest.StartDelayTime : 0;
            }

            return 0;
        }
        else
        {
            var quest = quests[index];
            return quest ? quest.StartDelayTime : 0;
        }
    }

    public int GetProgress()
    {
        // Counts unsaved completions in the current chain on top of the persisted index.
        return CurrentQuestID + _indexComplitedQuest;
    }

    public static int GetCountEnemies()
    {
        var enemies = inst.CurrentQuest.GetComponentInChildren<KillEnemiesJob>(true);
        return enemies ? enemies.CountEnemes : 0;
    }

    /// <summary>
    /// Example with interval 60 and stamp 100: until 140 a side quest is offered whenever none is
    /// pending; from 140 a pending one is withdrawn if no BaseQuest is running; after 160 the main
    /// quest is prepared. With an interval under 20, no side quest is ever offered.
    /// </summary>
    void Work () 
	{
        if (curQuest)
        {
            curQuestTime = curQuest.time;
            curQuestBeginText = curQuest.begin_text;
            if (!questIsReady && Time.time > questTimeStamp + _questInterval - _subQuestTimeHide && (FindObjectOfType<BaseQuest>() == null))
            {
                curQuest = null;
                if (OnSubQuestHide != null)
                    OnSubQuestHide();
            }
        }
        else
        {
            if (!questIsReady && Time.time > questTimeStamp + _questInterval && (FindObjectOfType<BaseQuest>() == null))
                PreperQuest();
            else
            if (Time.time < questTimeStamp + (_questInterval - _subQuestTimeHide))
                PreperSubQuest();
        }
	}

    public double GetTimeOut()
    { 
        // Seconds left until the main quest is due; this goes negative once it is overdue but not
        // yet prepared.
        return (questTimeStamp + _questInterval) - Time.time;
    }

    void AcceptIter()
    {
        // curQuest switches from the template to the scene clone, so completion later reads the
        // clone's fields.
        var q = Instantiate(curQuest.transform, Vector3.zero, new Quaternion());
        curQuest = q.GetComponent<BaseQuest>();
        var id = string.Format("quest_{0}_{1}", CurrentQuestID + 1, curQuest.questType.ToString());
        // questIsReady being false means the accepted quest is a side quest.
        if (!questIsReady)
            curQuest.SetParentQuestList(QuestList.GetQuestList("subQuestesGroup1_"));

        if (OnQuestStarted != null)
            OnQuestStarted();

        MediatorUnityAnalytics.QuestAccept(id);
    }

    /// <param name="growProgress"> Init preper next quest</param>
    public void QuestCompletedInter(bool result, bool growProgress = true)
    {
        var id = string.Format("quest_{0}_{1}", CurrentQuestID + 1, curQuest.questType.ToString());

        if (result)
        {
            if (growProgress)
            {
                // An autostarted quest marks its own DoubleBonus (BaseQuest.Start): it doubles its chain.
                if (curQuest.DoubleBonus)
                    DoubleBonus = true;
                _indexComplitedQuest++;
                _indexEscalateXP += curXPAd;
                _indexEscalateGold += curGoldAd;
                // If the next main quest autostarts, the chain continues with nothing saved or
                // paid. Example: CurQuest 3, quests[4] autostart and quests[5] not; the second
                // completion saves 5 and pays both quests' XP and gold together.
                int index = CurrentQuestID + _indexComplitedQuest;
                if (index < quests.Length)
                {
                    if (!quests[index].AutostartQuest)
                    {
                        PlayerPrefs.SetInt("CurQuest", CurrentQuestID + _indexComplitedQuest);
                        RecalcQuestsAchivProgress();

                        _indexComplitedQuest = 0;

                        AchievementsManager.AddXP(_indexEscalateXP);

                        // Only gold is doubled, and the event reports the doubled amount.
                        if(DoubleBonus)
                            _indexEscalateGold *= 2;

                        AchievementsManager.AddGold(_indexEscalateGold);

                        if (OnChainCompleted != null)
                            OnChainCompleted(_indexEscalateGold, _indexEscalateXP);

                        _indexEscalateXP = 0;
                        _indexEscalateGold = 0;
                        DoubleBonus = false;
                    }
                }
                else
                {
                    // Past the end of the main list every completion ends its chain at once, so
                    // the saved index keeps rising with each random quest.
                    PlayerPrefs.SetInt("CurQuest", CurrentQuestID + _indexComplitedQuest);
                    RecalcQuestsAchivProgress();

                    _indexComplitedQuest = 0;

                    AchievementsManager.AddXP(_indexEscalateXP);

                    if (DoubleBonus)
                        _indexEscalateGold *= 2;

                    AchievementsManager.AddGold(_indexEscalateGold);

                    if (OnChainCompleted != null)
                        OnChainCompleted(_indexEscalateGold, _indexEscalateXP);

                    _indexEscalateXP = 0;
                    _indexEscalateGold = 0;
                    DoubleBonus = false;
                }
            }

            MediatorUnityAnalytics.QuestComplete(id);
            QuestLogSystem.Instance.AddEntry(curQuestEndingText);
            QuestLogSystem.Instance.AddEntry((string.Format("{0}: {1}", XLocalization.Get("Quest completed"), curQuestName)));
        }
        else
            MediatorUnityAnalytics.QuestFailed(id);

        // A failure changes no progress. With growProgress the timer restarts using the persisted
        // index's delay, which has not advanced if the chain continues.
        if (growProgress)
        {
            _questInterval = GetQuestDeleyTime(CurrentQuestID);
            questTimeStamp = Time.time;
        }

        if (OnQuestCompleted != null)
            OnQuestCompleted(result);

        // Clearing both hands control back to Work for the next offer.
        curQuest = null;
        questIsReady = false;
    }

    /// <summary>
    /// Пересчитывает ачивку прогресса с учетом заменения квеста в сингл плеере
    /// </summary>
    void RecalcQuestsAchivProgress()
    {
        // Example: CurQuest 5 of 20 quests with MaxProgress 100 gives 25; with current progress 20
        // it adds 5. The difference can be negative.
        float progress = (float)PlayerPrefs.GetInt("CurQuest") / quests.Length;
        int value = (int)(progress * AchievementsManager.GetAchievementByID("quests").MaxProgress);
        AchievementsManager.AddProgress("quests",
            value - AchievementsManager.GetAchievementByID("quests").CurrentProgress);
    }

    void PreperSubQuest()
    {
        InitPublicParamOfQuest(QuestList.GetRandomQuest("subQuestesGroup1_"), true);
    }

    void PreperQuest()
    {
        questTimeStamp = Time.time;

        int index;
        if (_indexComplitedQuest > 0)
            index = _indexComplitedQuest + CurrentQuestID;
         else
            index = CurrentQuestID;

        if (index > quests.Length - 1 && randomQuests != null && randomQuests.Length > 0)
        {
            InitPublicParamOfQuest(randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)]);
            return;
        }

        // Leaves curQuest null; since the timestamp was already reset, Work retries after another
        // full interval.
        if (quests == null || index < 0 || index > quests.Length - 1 || quests[index] == null)
            return;

        InitPublicParamOfQuest(quests[index]);

        // questIsReady is always true after a main-quest init, so autostart depends only on the
        // template's flag.
        if (_curQuestAutostart && questIsReady)
            QuestUI.Inst.AutoStartQuest();
    }

    void InitPublicParamOfQuest(BaseQuest quest, bool isSubQuest = false)
    {
        if (quest == null)
            return;

        curQuest = quest;

        curQuestName = quest.name;
        curQuestDescr = quest.descr;
        curQuestEndingText = quest.ending_text;
        curQuestBeginText = quest.begin_text;
        curQuestTime = quest.time;
        curQuestIcon = quest.icon;

        curGoldAd = quest.gold;
        curXPAd = quest.xp;

        _curQuestAutostart = quest.AutostartQuest;

        if (isSubQuest)
        {
            questIsReady = false;
            if (OnSubQuestAvaibaile != null)
                OnSubQuestAvaibaile();
        }
        else
        {
            questIsReady = true;
            if (OnQuestAvaibaile != null)
                OnQuestAvaibaile();
        }
    }
}
