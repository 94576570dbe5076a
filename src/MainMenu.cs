/*
 * Runs the main menu as a state machine: ChangeState records the state and turns on only the panel
 * that matches it, and BackButton maps each state to the one it returns to. Start sets up the
 * platform and shop buttons. Loading then either shows a one-time connection notice or calls
 * BackButton from Init to open the social or main panel. Level buttons and PlayButton lead to
 * LoadLevel. Static flags last for the whole run, while privacy acceptance and the ad flag persist
 * in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; level buttons reach LoadLevel through it, and the most recently awakened
    /// menu replaces any earlier one.
    /// </summary>
    public static MainMenu Instance;

    public GameObject initPanel;
    public GameObject mainPanel;
    public GameObject settingsPanel;
    public GameObject levelsPanel;
    public GameObject exitPanel;
    public GameObject loadingPanel;
    public GameObject socialPanel;
    public GameObject emailPanel;
    public GameObject facebookButtonH;
    public GameObject facebookButtonV;
    public GameObject soldedexButton;
    public GameObject shopButton;
    public GameObject privacyPolicyPanel;

    public Button exitButton;
    public bool tutorial;
    public bool requireInternet;
    public bool login;
    public Text notify;
    public GameObject confirmButton;
    public InputField emailInputField;
    public GameObject privacyPolicyAcceptImage;

    /// <summary>
    /// Static, so the no-connection notice appears at most once per application run, even if the
    /// menu scene reloads.
    /// </summary>
    private static bool noInternetWindowShowed;
    /// <summary>
    /// Also static: once the social panel has been shown, later trips from Init go straight to the
    /// menu for the rest of the run.
    /// </summary>
    private static bool socialPanelShowed;

    /// <summary>
    /// Stored as 1 or 0 in PlayerPrefs. It becomes true the first time the social panel is left, so
    /// an interstitial appears only on later exits from it.
    /// </summary>
    private static bool ShowDiscardADS
    {
        get { return PlayerPrefs.GetInt("ShowDiscardADS", 0) == 1; }
        set { PlayerPrefs.SetInt("ShowDiscardADS", value ? 1 : 0); }
    }

    /// <summary>
    /// Set when the privacy panel is left with Back, and read on entering Settings to show the
    /// acceptance mark.
    /// </summary>
    private static bool AcceptPrivacyPolicy
    {
        get { return PlayerPrefs.GetInt("AcceptPrivacyPolicy", 0) == 1; }
        set { PlayerPrefs.SetInt("AcceptPrivacyPolicy", value ? 1 : 0); }
    }

    public enum State
    {
        Init,
        Social,
        Email,
        Menu,
        Settings,
        Levels,
        Loading,
        Exit,
        Privacy
    }

    public State state;

    public OpenURL followUsButton;
    public OpenURL moreAppsButton;

    private Canvas canvas;

    void Awake()
    {
        Instance = this;
        Languages.Init();        
        canvas = GetComponent<Canvas>();
    }    

    /// <summary>
    /// Shop.Instance and AppInfo.Instance are dereferenced here, so they must already exist; the
    /// exit button is shown only on Windows, macOS and Linux standalone players.
    /// </summary>
    void Start ()
    {
        shopButton.SetActive(Shop.Instance.useShop);
        AppInfo.Instance.Pause = false;
        UIManager.SetToFront(GetComponent<Canvas>());
        Loading();
        exitButton.gameObject.SetActive(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer);
        followUsButton.URL = AppInfo.Instance.FacebookPublicUrl;
        moreAppsButton.URL = AppInfo.Instance.AccountUrl;
        privacyPolicyAcceptImage.transform.parent.gameObject.SetActive(false);
        GetAllChildren();
    }

    void Update()
    {
        // Escape is handled only while UIManager reports this canvas as the top window, and the
        // press goes to AdsManager.OnExit rather than BackButton.
        if (UIManager.isTopWindow(canvas))
        {
            AppInfo.Instance.Pause = false;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AdsManager.Instance.OnExit();
            }
        }
    }

    void Loading()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;
        AppInfo.Instance.Pause = false;

        initPanel.SetActive(true);
        mainPanel.SetActive(false);
        settingsPanel.SetActive(false);
        levelsPanel.SetActive(false);
        exitPanel.SetActive(false);
        notify.text = XLocalization.Get("加载中");
        confirmButton.SetActive(false);

        // When requireInternet is set and there is no network, the first visit shows the notice
        // and the confirm button instead of advancing. Later visits go straight to BackButton,
        // which from Init opens the social or menu panel.
        if (requireInternet && Application.internetReachability == NetworkReachability.NotReachable && !noInternetWindowShowed)
        {
            notify.text = XLocalization.Get("WifiConnectionRequire");
            confirmButton.SetActive(true);
            noInternetWindowShowed = true;
        }
        else BackButton();
    }  

    public void PlayButton()
    {
        MediatorUnityAnalytics.ClickButton("play_button");
        // With levels, the level grid opens; otherwise level 0 loads directly. In either case an
        // interstitial is requested afterwards.
        if (LevelsManager.HasLevels)
        {
            state = State.Levels;
            LevelsButton();
        }
        else
        {
            LoadLevel(0);
        }
        AdsManager.Instance.ShowInterstitial1("1");
    }

    public void LoadLevel(int id)
    {
        // Panels switch first so the loading panel is visible while LevelsManager starts the load.
        // The id is 0-based, as Level converts it with levelID - 1.
        ChangeState(State.Loading);
        LevelsManager.LoadGameLevel(id);
    }

    public void LevelsButton()
    {
        ChangeState(State.Levels);
    }

    public void SettingsButton()
    {
        MediatorUnityAnalytics.ClickButton("setting_button");
        ChangeState(State.Settings);
    }

    public void AchievementsButton()
    {
        MediatorUnityAnalytics.ClickButton("achievements_button");
        if (AchievementsUI.Instance != null)
            AchievementsUI.Instance.ShowProfileWindow();
    }

    public void ExitButton()
    {
        MediatorUnityAnalytics.ClickButton("exit_button");
        Application.Quit();
    }

    public void BackButton()
    {
        MediatorUnityAnalytics.ClickButton("back_button");
        // Example: from Init, with login on, no registered user and no earlier social visit, Back
        // opens Social. A second Back reaches Menu, and Back from Menu opens the exit panel.
        switch(state)
        {
            case State.Init:
                if (login && !AppUsers.IsRegistered && !socialPanelShowed) ChangeState(State.Social);
                else ChangeState(State.Menu);
                break;
            case State.Social:                
                ChangeState(State.Menu);
                // The ad check runs before the flag is set, so the first exit from the social
                // panel never shows an interstitial.
                if (AdsManager.Instance != null && ShowDiscardADS)
                    AdsManager.Instance.ShowInterstitial();
                ShowDiscardADS = true;
                break;
            case State.Email:
                ChangeState(State.Social);
                break;
            case State.Menu:
                ChangeState(State.Exit);
                break;
            case State.Levels:
                ChangeState(State.Menu);
                break;
            case State.Settings:
                ChangeState(State.Menu);
                break;
            case State.Exit:
                ChangeState(State.Menu);
                break;
            case State.Privacy:
                // Leaving the privacy panel counts as acceptance and returns to Settings, which
                // then shows the mark.
                AcceptPrivacyPolicy = true;
                ChangeState(State.Settings);
                break;
        }
    }

    void ChangeState(State state)
    {
        this.state = state;

        // Each panel is active only for its own state, so at most one of these panels is visible
        // at a time.
        initPanel.SetActive(state == State.Init);
        mainPanel.SetActive(state == State.Menu);
        settingsPanel.SetActive(state == State.Settings);
        levelsPanel.SetActive(state == State.Levels);
        loadingPanel.SetActive(state == State.Loading);
        exitPanel.SetActive(state == State.Exit);
        socialPanel.SetActive(state == State.Social);
        emailPanel.SetActive(state == State.Email);
        privacyPolicyPanel.SetActive(state == State.Privacy);

        switch(state)
        {
            case State.Init:
                break;
            case State.Social:
                socialPanelShowed = true;
                break;
            case State.Email:                
                break;
            case State.Menu:
                break;
            case State.Levels:
                break;
            case State.Settings:
                // Refreshed on every entry so the mark reflects an acceptance that was just
                // recorded.
                privacyPolicyAcceptImage.SetActive(AcceptPrivacyPolicy);
                break;
            case State.Exit:
                break;
        }
    }

    #region Social panel callbacks
    //Button callbacks
    public void FBButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("FBButton_OnClick");
        // On success, FBHandleSuccess returns to the menu and posts a share; null is passed as the
        // second callback.
        if(AppUsers.Instance != null) AppUsers.Instance.LoginFBAndRegisterUser(FBHandleSuccess, null);
        if (FB.IsInitialized) FB.LogAppEvent("TryToRegisterFacebook");
    }
    public void EmailButton_OnClick()
    {
        ChangeState(State.Email);
    }
    public void ConfirmEmailButton_OnClick()
    {
        string email = emailInputField.text;
        RegexUtilities regexUtil = new RegexUtilities();
        // An invalid address is replaced in the field by a notice; the attempt event is logged
        // whether or not the address was valid.
        if (regexUtil.IsValidEmail(email)) AppUsers.Instance.LoginEmailAndRegisterUser(email, EmailHandleSuccess, null);
        else emailInputField.text = "Invalid e-mail...";
        if (FB.IsInitialized) FB.LogAppEvent("TryToRegisterEMail");
    }    

    //Callback on success action
    void FBHandleSuccess()
    {
        ChangeState(State.Menu);
        // Shares a fixed English message carrying the app URL through Sharing.FBShare.
        Sharing.Instance.FBShare(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl));
    }
    void EmailHandleSuccess()
    {
        ChangeState(State.Menu);
    } 
    #endregion

    public void SOLDEDEXButton_OnClick()
    {
        LevelLoader.Instance.LoadLevel("SOLDEDEX", false);
    }

    public void ShopButton_OnClick()
    {
        ShopUI.Show();
    }

    public void LeaderboardButton_OnClick()
    {        
        ShopUI.Show();        
    }

    /// <summary>
    /// Handles each active descendant named "LeaderBoardButton". It hands the object to AdsManager
    /// as ShopBtn and moves it 20 right and 115 up from its world position, with z set to 0. It
    /// then reparents the object under AdsManager, keeping that world position, and clears the
    /// listeners of its first Button. With several matches, the last one found stays as ShopBtn.
    /// </summary>
    public void GetAllChildren()
    {
        Button buttonObj = shopButton.GetComponent<Button>();
        Vector3 pos = Vector3.zero;

        Transform[] children = GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; ++i)
        {
            if (children[i].name == "LeaderBoardButton")
            {                
                AdsManager.Instance.ShopBtn = children[i].gameObject;
                pos = children[i].gameObject.transform.position;
                AdsManager.Instance.ShopBtn.transform.position = new Vector3(pos.x + 20, pos.y + 115);
                AdsManager.Instance.ShopBtn.transform.parent = AdsManager.Instance.transform;
                AdsManager.Instance.ShopBtn.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            }
        }
    }

    /// <summary>
    /// Only records the click for analytics.
    /// </summary>
    public void VKButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("VKButton_OnClick");
    }

    public void CollectionButton_OnClick()
    {
        CollectionUI.ShowStatic();
    }

    public void OpenPrivacyPolicyButton_OnClick()
    {
        ChangeState(State.Privacy);
    }

}
