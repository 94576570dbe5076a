/*
 * Drives the on-screen quest HUD: it subscribes to static quest-system events in Start and
 * unsubscribes in OnDestroy, showing and hiding the quest and sub-quest buttons, the info buttons
 * and the enemy and time counters. Update polls the quest system every frame and rewrites counter
 * and wait-timer text only when the shown minute, second or enemy count changes. Accepting a quest
 * shows a begin text, and a successful completion shows an ending text. Both texts share one
 * label, which hides itself after a time that grows with text length. Each completion also counts
 * toward an every-third-time advert check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour
{
    public Button questButton;
    [SerializeField]
    Button _subQuestButton;
    public Button infoButton;
    [SerializeField]
    Button _subInfoButton;
    public Button waitButton;
    public Text waitTimerText;
    public Text enemyText;
    public Text timeText;
    public Text doneText;
    public bool EnableIsBonus;

    string completeMsg = "Quest completed";
    string failedMsg = "Quest failed";
    string enemiesLeft = "Enemies left";
    string timeLeft = "Time left";

    string _endingText = string.Empty;
    float _hideTime = 1f;
    
    /// <summary>
    /// When false, OnQuestCompleted skips the notification but still resets the HUD.
    /// </summary>
    bool _showNotificationQuestComplite = true;

    public bool ShowNotificationQuestComplite
    {
        get { return _showNotificationQuestComplite; }
        set { _showNotificationQuestComplite = value; }
    }
    /// <summary>
    /// Set by whichever availability event fired last; OnQuestStarted reads it to choose between
    /// the main and sub info button.
    /// </summary>
    bool _subQuestMode;
    const string sTamplate1 = "{0} : {1}";
    const string sTamplate2 = "{0} : {1} : {2}";
    const string sTamplate3 = "00";
    /// <summary>
    /// Last values written to the labels, so the text is rebuilt only on change; an enemy count
    /// equal to the cached value leaves the old text in place.
    /// </summary>
    int _lastCurrentEnemes = 0;
    int _lastMinuts = 0;
    int _lastSeconds = 0;
    /// <summary>
    /// A separate cache for the wait timer, so it and the quest timer don't suppress each other's
    /// refreshes.
    /// </summary>
    int _lastMinuts2 = 0;
    int _lastSeconds2 = 0;
    /// <summary>
    /// Characters per second used to decide how long the done label stays visible.
    /// </summary>
    private const float _readingSpeed = 7f;

    /// <summary>
    /// Replaces each English key with its localized text; Start calls it once, and a second call
    /// would pass the localized text back in as keys.
    /// </summary>
    void LocalizeStrings()
    {
        completeMsg = XLocalization.Get(completeMsg);
        failedMsg = XLocalization.Get(failedMsg);
        enemiesLeft = XLocalization.Get(enemiesLeft);
        timeLeft = XLocalization.Get(timeLeft);
    }

    bool _disableDone = false;

    float _lastTimeHidding = 0f;

    /// <summary>
    /// Set in Awake, so other scripts can reach the last-awoken instance before Start runs.
    /// </summary>
    public static QuestUI Inst;

    void Awake()
    {
        Inst = this;
    }

    /// <summary>
    /// Every element starts hidden until a quest-system event shows it.
    /// </summary>
    void Start()
    {
        LocalizeStrings();

        GTAQuestSystem.OnQuestAvaibaile += OnQuestAvailable;
        GTAQuestSystem.OnSubQuestAvaibaile += OnSubQuestAvailable;
        GTAQuestSystem.OnSubQuestHide += OnSubQuestHide;
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;

        questButton.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);
        _subQuestButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
        timeText.gameObject.SetActive(false);
        doneText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The events are static, so without this they would keep calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        GTAQuestSystem.OnQuestAvaibaile -= OnQuestAvailable;
        GTAQuestSystem.OnSubQuestAvaibaile -= OnSubQuestAvailable;
        GTAQuestSystem.OnSubQuestHide -= OnSubQuestHide;
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
    }

    void OnQuestAvailable()
    {
        _subQuestMode = false;
        questButton.gameObject.SetActive(true);
        // Keeps the button's existing sprite when the quest has no icon.
        if (GTAQuestSystem.curQuestIcon != null)
            questButton.GetComponent<Image>().sprite = GTAQuestSystem.curQuestIcon;
        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
    }

    void OnSubQuestAvailable()
    {
        _subQuestMode = true;
        _subQuestButton.gameObject.SetActive(true);
        if (GTAQuestSystem.curQuestIcon != null)
            _subQuestButton.GetComponent<Image>().sprite = GTAQuestSystem.curQuestIcon;
        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
    }

    void OnSubQuestHide()
    {
        _subQuestButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);
    }

    void Update()
    {
        // Counts time from ShowDoneText or ShowBeginText and hides the label once _hideTime has
        // passed.
        if (_disableDone)
        {
            _lastTimeHidding += Time.deltaTime;
            if (_lastTimeHidding >= _hideTime)
            {
                _disableDone = false;
                doneText.gameObject.SetActive(false);
            }
        }
        if (enemyText.gameObject.activeSelf)
        {
            int i = GTAQuestSystem.GetCountEnemies();
            if (_lastCurrentEnemes != i)
            {
                _lastCurrentEnemes = i;
                enemyText.text = string.Format(sTamplate1, enemiesLeft, i.ToString());
            }
        }
        if (timeText.gameObject.activeSelf)
        {
            TimeSpan span = TimeSpan.FromSeconds(GTAQuestSystem.curQuestTime);
            bool _canUpdate = false;
            // span.Minutes drops whole hours, so 3900 seconds shows as "05 : 00". Because of the
            // else, a minute change doesn't refresh _lastSeconds, so the next frame may rewrite
            // the same text once more.
            if (_lastMinuts != span.Minutes)
            {
                _lastMinuts = span.Minutes;
                _canUpdate = true;
            }
            else
            if (_lastSeconds != span.Seconds)
            {
                _lastSeconds = span.Seconds;
                _canUpdate = true;
            }

            if (_canUpdate)
                timeText.text = string.Format(sTamplate1, span.Minutes.ToString(sTamplate3), span.Seconds.ToString(sTamplate3));
        }

        // The wait button follows the remaining timeout and is toggled only when its state
        // disagrees with it.
        double dWait = GTAQuestSystem.inst.GetTimeOut();
        if (dWait <= 0d && waitButton.gameObject.activeSelf)
            waitButton.gameObject.SetActive(false);
        else
        if (dWait > 0d && !waitButton.gameObject.activeSelf)
            waitButton.gameObject.SetActive(true);

        // Once the timeout reaches zero the label is no longer refreshed and keeps its last value.
        if (waitTimerText.gameObject.activeSelf && dWait > 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(dWait);
            bool _canUpdate = false;

            if (_lastMinuts2 != span.Minutes)
            {
                _lastMinuts2 = span.Minutes;
                _canUpdate = true;
            }
            else
            if (_lastSeconds2 != span.Seconds)
            {
                _lastSeconds2 = span.Seconds;
                _canUpdate = true;
            }

            if (_canUpdate)
                waitTimerText.text = string.Format(sTamplate1, span.Minutes.ToString(sTamplate3), span.Seconds.ToString(sTamplate3));
        }
    }

    void OnQuestStarted()
    {
        questButton.gameObject.SetActive(false);
        _subQuestButton.gameObject.SetActive(false);

        if(!_subQuestMode)
            infoButton.gameObject.SetActive(true);
        else
            _subInfoButton.gameObject.SetActive(true);

        // Counters appear only for timed quests or quests with enemies, and Update keeps them
        // current from then on.
        timeText.gameObject.SetActive(GTAQuestSystem.curQuestTime > 0);
        enemyText.gameObject.SetActive(GTAQuestSystem.GetCountEnemies() > 0);
    }
    /// <summary>
    /// Completions counted by CheckAllowAdverts.
    /// </summary>
    int _countInterstitial = 0;

    /// <summary>
    /// Eatery and cinema quests, matched by type or by component, return false without counting.
    /// Any other case, including no current quest, increments the counter, and every third such
    /// call returns true and resets it; three ordinary completions give false, false, true.
    /// </summary>
    public bool CheckAllowAdverts()
    {
        BaseQuest _baseQuest = GTAQuestSystem.inst.CurrentQuest;
        if (_baseQuest)
        {

            if(_baseQuest.questType == BaseQuest.QuestType.goto_eatery || _baseQuest.questType == BaseQuest.QuestType.goto_cinema)
            {
                return false;
            }
            else
            {
                if (_baseQuest.GetComponent<EateryJob>() || _baseQuest.GetComponent<CinimaJob>())
                {
                    return false;
                }
            }
        }

        _countInterstitial++;
        if (_countInterstitial < 3)
        {
            return false;
        }
        else
        {
            _countInterstitial = 0;
            return true;
        }
    }

    void OnQuestCompleted(bool success)
    {
        string completedString = (!success ? failedMsg : completeMsg);
        if (_showNotificationQuestComplite)
            UINotification.ShowNotification(GTAQuestSystem.curQuestIcon, completedString, 3f, false, null, UINotificationParameters.TopSmall);

        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);

        // CheckAllowAdverts runs first, so it counts even when AdsManager or GameMenu is absent.
        // Toggling the menu off and on re-runs its disable and enable handlers.
        if (CheckAllowAdverts() && AdsManager.Instance && GameMenu.Instance)
        {
            GameMenu.Instance.gameObject.SetActive(false);
            GameMenu.Instance.gameObject.SetActive(true);
        }

        // On success an interstitial is shown, followed by the ending text captured when the quest
        // was opened or auto-started.
        if (success)
        {
            AdsManager.Instance.ShowInterstitial1("5");
            ShowDoneText();
        }
    }

    public void QuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("open_quest_panel");
        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr), GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd, EnableIsBonus, AcceptQuestButton_OnClick, DoubleBonusQuestButton_OnClick);
        // Captured here for ShowDoneText to use after a later success.
        _endingText = GTAQuestSystem.curQuestEndingText;
    }

    public void InfoButton_OnClick()
    {
        AdsManager.Instance.ShowInterstitial1("5");
        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr), GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd, false, Temp, null);
    }

    /// <summary>
    /// Accept handler for the info dialog, which only prints a log line.
    /// </summary>
    static GTADialogWindow.AcceptHadler Temp = () => { print("info_button"); };

    /// <summary>
    /// Starts the current quest without the dialog, capturing the ending text just as
    /// QuestButton_OnClick does.
    /// </summary>
    public void AutoStartQuest()
    {
        _endingText = GTAQuestSystem.curQuestEndingText;
        AcceptQuestButton_OnClick();
    }

    void AcceptQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_accept");
        GTAQuestSystem.AcceptQuest();
        ShowBeginText();
        AdsManager.Instance.ShowInterstitial1("5");
    }

    void DoubleBonusQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_accept_double_quest");
        // The quest is accepted with DoubleBonus set only if the ads manager invokes this
        // callback.
        AdsManager.Instance.ShowRewardedVideo1("2", () =>
        {
            MediatorUnityAnalytics.ClickButton("RV_double_bonus");
            MediatorUnityAnalytics.ShowRewardedVideo();
            GTAQuestSystem.inst.DoubleBonus = true;
            GTAQuestSystem.AcceptQuest();
            ShowBeginText();
        });
    }
    
    void DeclineQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_decline");
        GTAQuestSystem.DeclineQuest();
    }

    /// <summary>
    /// Restarts the hide timer and replaces any text still showing; _hideTime is text length over
    /// reading speed, so a 35-character text stays 5 seconds.
    /// </summary>
    void ShowDoneText()
    {
        _lastTimeHidding = 0;
        _disableDone = false;
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(_endingText);
        _hideTime = doneText.text.Length / _readingSpeed;
        _disableDone = true;
    }

    /// <summary>
    /// Same timing as ShowDoneText, but uses the quest's begin text as it stands at call time.
    /// </summary>
    void ShowBeginText()
    {
        _lastTimeHidding = 0;
        _disableDone = false;
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(GTAQuestSystem.curQuestBeginText);
        _hideTime = doneText.text.Length / _readingSpeed;
        _disableDone = true;
    }
}
