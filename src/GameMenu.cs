/*
 * Runs the in-level menu as a state machine: ChangeState shows the panels for the current state
 * and pauses the app in every state but Normal. A level reports its outcome through OnEnd, which
 * records gold, XP and the win flag, then either offers a replay or, after endDelay, shows the end
 * panel. A replay earned by a rewarded video or a social login moves to ReplayDone and raises
 * OnReplaySuccess for listeners. Other screens, such as the final info panel, read the recorded
 * results through Instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so a second menu in a scene replaces the
    /// reference.
    /// </summary>
    public static GameMenu Instance;
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject endPanel;
    public GameObject userPanel;
    public GameObject loadingPanel;
    public GameObject replayRequestPanel;
    public GameObject replayDonePanel;
	public GameObject FacebookLoginButton;
	public GameObject RewardedVideoButton;
    public Text finalLabel;

    public float endDelay = 3.0f;

	private int gold;
	private int xp;
	private int progress;

	public int Gold
    {
        get { return gold; }
    }

    public int XP {
        get { return xp; }
    }

    public int Progress {
        get { return progress; }
    }

	private bool won;
    public bool Won { get { return won; } private set { won = value; } }

    public int addReplaysAmount;
    /// <summary>
    /// Replays left in this level; copied from addReplaysAmount in Start and lowered by one on each
    /// successful replay.
    /// </summary>
    private int replaysAmount;
    /// <summary>
    /// Set by OnEnd to block repeat calls, and cleared again by a successful replay so the level
    /// can end once more.
    /// </summary>
    private bool ended;

    public bool debug = false;

    public delegate void ReplaySuccessDelegate();
    public event ReplaySuccessDelegate OnReplaySuccess;

    public enum State
    {
        Normal,
        Pause,
        Complete,
        Loading,
        ReplayRequest,
        ReplayDone,
        Sharing
    }
    public State state;

    Canvas canvas;

    void Awake()
    {
        Instance = this;
        Languages.Init();
        canvas = GetComponent<Canvas>();
    }

    void Start ()
	{
		// Each shared helper is created from its Resources prefab only when none exists in the
		// scene yet, so none is doubled.
		if (FindObjectOfType<AchievementsUI>() == null)
		{
			// PREFAB Resources!
			Instantiate(Resources.Load<GameObject>("AchievementUI")).GetComponent<AchievementsUI>();
		}
        if (FindObjectOfType<AdsManager>() == null)
        {
            // PREFAB Resources!
            Instantiate(Resources.Load<GameObject>("Analytics")).GetComponent<AchievementsUI>();
        }
        if (FindObjectOfType<AppUsers>() == null)
        {
            // PREFAB Resources!
            Instantiate(Resources.Load<GameObject>("AppUsers")).GetComponent<AppUsers>();
        }
        // Starting in Normal also clears the app pause flag, since ChangeState sets it from the
        // state.
        ChangeState (State.Normal);        
        replaysAmount = addReplaysAmount;
        UIManager.SetToFront (canvas);
        MediatorUnityAnalytics.LoadGameScene(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
        SetBuyBtn();
    }

    private void SetBuyBtn()
    {
        // Puts a copy of the shared shop button (kept under AdsManager across scene loads) under this
        // menu, where it goes with the level, and replaces its listeners so only this menu handles clicks.
        GameObject shopBtn = Instantiate(AdsManager.Instance.ShopBtn, transform, true);
        shopBtn.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        shopBtn.GetComponentInChildren<Button>().onClick.AddListener(ShopButton_OnClick);
    }

    public void ShopButton_OnClick()
    {
        Debug.Log("123");
        ShopUI.Show();
        Debug.Log("321");
    }

    void Update ()
    {
        // Escape acts only while this menu's canvas is UIManager's top window: Normal pauses,
        // Pause resumes, a replay offer goes to the end panel without an interstitial, and the end
        // panel leaves for the menu; other states ignore it.
        if (UIManager.isTopWindow (canvas) && Input.GetKeyDown (KeyCode.Escape))
        {
            switch (state) {
            case State.Pause:
                OnBack ();
                break;
            case State.Normal:
                OnPause ();
                break;
            case State.ReplayRequest:
                ChangeState (State.Complete);
                break;
            case State.Complete:
                OnMenu ();
                break;
            }
        }

        // Debug keys fake a level end: F1 a bare win, F2 to F4 add 1000 gold, then 1000 XP, then
        // progress 3, and F5 a loss.
        if (debug)
        {
            if (Input.GetKeyDown(KeyCode.F1)) OnEnd(true);
            if (Input.GetKeyDown(KeyCode.F2)) OnEnd(true, 1000);
            if (Input.GetKeyDown(KeyCode.F3)) OnEnd(true, 1000, 1000);
            if (Input.GetKeyDown(KeyCode.F4)) OnEnd(true, 1000, 1000, 3);
            if (Input.GetKeyDown(KeyCode.F5)) OnEnd(false);
        }
    }
    
	/// <summary>
	/// Levels are 0-based: with LevelsCount 5, CurrentLevel 4 is the last; with a count of 0 no
	/// level matches.
	/// </summary>
	public bool IsLastLevel {
		get { return LevelsManager.CurrentLevel == LevelsManager.LevelsCount - 1; }
	}

    public void OnPause()
    {
        ChangeState (State.Pause);
        MediatorUnityAnalytics.ClickButton("onPause");
        if(AdsManager.Instance != null)
            AdsManager.Instance.ShowInterstitial1("1");
    }

    public void OnBack()
    {
        MediatorUnityAnalytics.ClickButton("onBack");
        // Backing out of a replay offer shows an interstitial and moves to the end panel; from any
        // other state it resumes play.
        if (state == State.ReplayRequest)
        {
            if (AdsManager.Instance != null)
                AdsManager.Instance.ShowInterstitial();
            ChangeState(State.Complete);
        } else
            ChangeState (State.Normal);
    }

    public void OnRestart()
    {
        MediatorUnityAnalytics.ClickButton("onRestart");
        LevelsManager.LoadGameLevel (LevelsManager.CurrentLevel);
        if (state == State.ReplayRequest)
        {
            if (AdsManager.Instance != null)
                AdsManager.Instance.ShowInterstitial();
        }
    }

	public void OnNextLevel()
	{
		if (!IsLastLevel)
			LevelsManager.LoadGameLevel(LevelsManager.CurrentLevel + 1);
	}

    public void OnMenu()
    {
        MediatorUnityAnalytics.ClickButton("onMenu");
        LevelsManager.LoadLevel("Menu");
        if (state == State.ReplayRequest)
        {
            if (AdsManager.Instance != null)
                AdsManager.Instance.ShowInterstitial();
        }
        ChangeState(State.Loading);
    }

    public void FBButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("FBButton_onClick");
        if (AppUsers.Instance != null)
            AppUsers.Instance.LoginFBAndRegisterUser(FBHandleReplaySuccess);
        if (FB.IsInitialized)
            FB.LogAppEvent("TryToRegisterFacebook");
    }

    public void RVButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("RVButton_onClick");
        if (AdsManager.Instance != null)
            AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
        if (FB.IsInitialized)
            FB.LogAppEvent("TryToWatchRewardedVideo");
    }

    /// <summary>
    /// Success callback handed to the ads manager: clears ended so the level can end again, spends
    /// one replay, notifies listeners and marks the rewarded video as seen, which, once the user is
    /// also registered, stops later losses from offering a replay.
    /// </summary>
    private void ADHandleReplaySuccess()
    {
        MediatorUnityAnalytics.ClickButton("RV_replay_success");
        MediatorUnityAnalytics.ShowRewardedVideo();
        ended = false;
        ChangeState(State.ReplayDone);        
        replaysAmount--;
        if (OnReplaySuccess != null)
            OnReplaySuccess();
        UserProfile.RewardedVideoShowed = true;
    }

    /// <summary>
    /// Login path of a replay: the same steps as the video path but without marking the video as
    /// seen, followed by a share through the Sharing instance.
    /// </summary>
    private void FBHandleReplaySuccess()
    {
        ended = false;
        ChangeState(State.ReplayDone);
        replaysAmount--;
        if (OnReplaySuccess != null)
            OnReplaySuccess();
        Sharing.Instance.FBShare(XLocalization.Get(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl)));
    }

    public void AchievementsButton()
    {
        MediatorUnityAnalytics.ClickButton("AchievementsOpen");
        AchievementsUI ac = FindObjectOfType<AchievementsUI>();
        if (ac != null)
            ac.ShowProfileWindow();
    }

    /// <summary>
    /// Every panel is set on each call, so only those matching the new state stay active; Normal
    /// shows both the game and user panels, and Sharing shows none. Only ReplayRequest touches the
    /// rewarded video button, hiding it for the pro version.
    /// </summary>
    void ChangeState(State state)
    {
        this.state = state;

        gamePanel.SetActive (state == State.Normal);
        pausePanel.SetActive (state == State.Pause);
        endPanel.SetActive (state == State.Complete);
        userPanel.SetActive (state == State.Normal);
        loadingPanel.SetActive (state == State.Loading);
        replayRequestPanel.SetActive(state == State.ReplayRequest);
        replayDonePanel.SetActive(state == State.ReplayDone);
        AppInfo.Instance.Pause = state != State.Normal;

        // For Video Reward Button
        switch (state)
        {
            case State.Normal:
                break;
            case State.Pause:
                break;
            case State.Complete:
                break;
            case State.Loading:
                break;
            case State.ReplayDone:
                break;
            case State.ReplayRequest:
                RewardedVideoButton.SetActive(!AppInfo.Instance.proVersion);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ignored once the level has ended so a second end call cannot award gold or XP twice.
    /// </summary>
    public void OnEnd(bool _won, int goldAward = 0, int xpAward = 0, int progress = -1)
    {
		if (state == State.Complete || ended) return;
		ended = true;

        gold = goldAward;
		xp = xpAward;
        won = _won;
		this.progress = progress;

        // A win unlocks the next level by its 0-based index; a loss leaves stored statuses
        // untouched.
        if (won) LevelsManager.SetStatus(LevelsManager.CurrentLevel + 1, won);

        // Gold and XP are added to the totals on losses too, and again on each end that follows a
        // replay.
        AchievementsManager.AddGold (goldAward);
		AchievementsManager.AddXP (xpAward);

        // Счетчик смертей
        DeadController.AddDead();

        MediatorUnityAnalytics.PlayerDied(AchievementsManager.CurrentLvl, DeadController.GetCountDead(), PlayerPrefs.GetInt("CurQuest",-1));

        // The offer is skipped only when the video has been seen and the user is registered.
        // Example: addReplaysAmount 1, a loss with no video seen goes to ReplayRequest; after a
        // replay replaysAmount is 0, so the next loss reaches Complete after endDelay.
        if (replaysAmount > 0 && !_won) 
        {
            if (!UserProfile.RewardedVideoShowed || !AppUsers.IsRegistered)
            {
                ChangeState(State.ReplayRequest);
                return;
            }
        }
        
        // Wins and losses with no replay offer reach the end panel after endDelay seconds, 3 by
        // default, followed by an interstitial.
        StartCoroutine(WaitForEndGame(won));
    }

    IEnumerator WaitForEndGame(bool won)
    {
        yield return new WaitForSeconds(endDelay);

        ChangeState(State.Complete);
        if(AdsManager.Instance != null)
            AdsManager.Instance.ShowInterstitial();
    }

    public void ShareButton_OnClick ()
    {
        SharingUI.Instance.Show (
            "Share with friends",
            string.Empty,
            string.Empty,
            !won ? "I could not win this game , you try!" : "I won in this game, and you can?");
    }

}
