/*
 * Shares the game on Facebook and Twitter as a scene singleton. Awake starts or reactivates the
 * Facebook SDK, and Start loads the app title, a Twitter settings asset from Resources, and any
 * Twitter credentials saved in PlayerPrefs. Both share paths build the same text: the description,
 * then the app URL, then up to two random hashtags from AppInfo. Subscribers added through
 * RegisterCallbacks are notified only on success. Twitter needs three steps in order:
 * TwitterGetRequestToken opens the authorization page, TwitterGetAccessToken trades the user's PIN
 * for a token that is saved, and TwitterPostTweet posts with that token.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Facebook.Unity;

using System.Text;

public class Sharing : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; MainMenu calls FBShare through it.
    /// </summary>
    static public Sharing Instance;

    #region Properties

    string appTitle;
    string description = string.Empty;

    /// <summary>
    /// The getter localizes the stored key on every read, but the share methods read the raw field,
    /// so the shared text is not localized there.
    /// </summary>
    public string Description
    {
        get { return XLocalization.Get(description); }
        set { description = value; }
    }

    #region FB
    /// <summary>
    /// Private backing delegates let RemoveCallbacks clear every subscriber in one assignment.
    /// </summary>
    private FacebookDelegate<IShareResult> onFBComplete;

    public event FacebookDelegate<IShareResult> OnFBComplete
    {
        add { onFBComplete += value; }
        remove { onFBComplete -= value; }
    }
    #endregion

    #region Twitter
    private Twitter.PostTweetCallback onTwitterComplete;

    public event Twitter.PostTweetCallback OnTwitterComplete
    {
        add { onTwitterComplete += value; }
        remove { onTwitterComplete -= value; }
    }
    #endregion



    #endregion

    void Awake()
    {
        Instance = this;
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, null);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Passed to FB.Init; activation is logged only if initialization succeeded, otherwise only a
    /// console message is written.
    /// </summary>
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// TwitterSettings is null until this runs, so the Twitter methods must not be called before
    /// it.
    /// </summary>
    void Start()
    {
        LoadAppInfo();
        LoadTwitterSettings();
        LoadTwitterUserInfo();
    }

    public void RemoveCallbacks()
    {
        onFBComplete = null;
        onTwitterComplete = null;
    }

    /// <summary>
    /// Null arguments are skipped. Callbacks accumulate until RemoveCallbacks, so registering the
    /// same one twice makes it fire twice.
    /// </summary>
    public void RegisterCallbacks(FacebookDelegate<IShareResult> FBCallback = null, Twitter.PostTweetCallback TwitterCallback = null)
    {
        if (FBCallback != null) OnFBComplete += FBCallback;
        if (TwitterCallback != null) OnTwitterComplete += TwitterCallback;
    }

    #region Twitter


    /// <summary>
    /// Filled by OnRequestTokenCallback and needed by TwitterGetAccessToken for its token.
    /// </summary>
    public Twitter.RequestTokenResponse m_RequestTokenResponse;
    /// <summary>
    /// Loaded from PlayerPrefs in Start and replaced after a successful PIN exchange; it holds
    /// empty strings when nothing was saved.
    /// </summary>
    public Twitter.AccessTokenResponse m_AccessTokenResponse;
    public TwitterSettings TwitterSettings { get; private set; }

    private const string PLAYER_PREFS_TWITTER_USER_ID           = "TwitterUserID";
    private const string PLAYER_PREFS_TWITTER_USER_SCREEN_NAME  = "TwitterUserScreenName";
    private const string PLAYER_PREFS_TWITTER_USER_TOKEN        = "TwitterUserToken";
    private const string PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET = "TwitterUserTokenSecret";

    private const string TWITTER_SETTINGS_ASSET_NAME   = "TwitterSettings";
    private const string KEYWORDS_TEXT_ASSET_NAME       = "keywords";



    /// <summary>
    /// Empty string until an access token has been saved.
    /// </summary>
    public static string TwitterUserName { get { return PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, string.Empty); } }
    #endregion

    public void FBShare(string message)
    {
        Description = message;

        // When the SDK is not ready, _FBShare runs as the init callback, so the share happens
        // after initialization finishes.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(_FBShare, null);
        }
        else
        {
            _FBShare();
        }
    }

    void _FBShare()
    {
        Uri link = new Uri(AppInfo.Instance.AppUrl);
        List<string> tags = new List<string>();
        tags.AddRange(AppInfo.Instance.sharingKeywords);

        // Example: with three keywords the loop runs Clamp(3, 0, 2) = 2 times. Each draw uses
        // Random.Range with an exclusive upper bound, so the same tag can be drawn twice.
        string quote = description;
        quote += " " + AppInfo.Instance.AppUrl;

        if (tags.Count > 0)
        {
            for (int i = 0; i < Mathf.Clamp(tags.Count, 0, 2); i++)
            {
                string str = tags[UnityEngine.Random.Range(0, tags.Count)];
                quote += " #" + str;
            }
        }

        // appTitle goes in as the link name and the built quote as the link description;
        // FBDelegate receives the result.
        FB.FeedShare(string.Empty,
            link,
            appTitle,
            string.Empty,
            quote,
            null,
            string.Empty,
            FBDelegate);
        FB.LogAppEvent(Application.productName + "Try to FB Share.");
    }

    private void FBDelegate(IShareResult result)
    {
        // Cancelled or failed shares return silently, without notifying subscribers or logging.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            if (onFBComplete != null) onFBComplete(result);
            FB.LogAppEvent(Application.productName + "FB Shared.");
        }
    }

    public void TwitterGetRequestToken()
    {
        // TwitterSettings must already be loaded by Start; the reply arrives in
        // OnRequestTokenCallback.
        StartCoroutine(Twitter.API.GetRequestToken(this.TwitterSettings.CONSUMER_KEY, this.TwitterSettings.CONSUMER_SECRET, new Twitter.RequestTokenCallback(this.OnRequestTokenCallback)));
        FB.LogAppEvent(Application.productName + "Try to Twitter Share.");
    }

    public void TwitterGetAccessToken(string pin)
    {
        // Needs the request token from a successful TwitterGetRequestToken and the PIN shown on
        // the authorization page.
        StartCoroutine(Twitter.API.GetAccessToken(this.TwitterSettings.CONSUMER_KEY, this.TwitterSettings.CONSUMER_SECRET, this.m_RequestTokenResponse.Token, pin, new Twitter.AccessTokenCallback(this.OnAccessTokenCallback)));
    }

    public void TwitterPostTweet(string message)
    {
        Description = message;
        List<string> hashTags = new List<string>();
        hashTags.AddRange(AppInfo.Instance.sharingKeywords);

        // compress message (Twitter allows 140 characters at most)
        string quote = description;

        quote += " " + AppInfo.Instance.AppUrl;

        if (hashTags.Count > 0)
        {
            for (int i = 0; i < Mathf.Clamp(hashTags.Count, 0, 2); i++)
            {
                string str = hashTags[UnityEngine.Random.Range(0, hashTags.Count)];
                quote += " #" + str;
            }
        }

        // Remove(139) keeps characters 0 to 138, so a 150-character text becomes 139 characters.
        if (quote.Length > 140)
        {
            quote = quote.Remove(139);
        }

        // request completion with coroutine
        StartCoroutine(Twitter.API.PostTweet(
            quote,
            this.TwitterSettings.CONSUMER_KEY, this.TwitterSettings.CONSUMER_SECRET, m_AccessTokenResponse, new Twitter.PostTweetCallback(this.OnPostTweet)));
    }

    void LoadAppInfo()
    {
        // Spaces are stripped from the product name, so "My Game" becomes "MyGame" for the link
        // name.
        appTitle = Application.productName.Replace(" ", string.Empty);
        // Default text, localized once here; FBShare and TwitterPostTweet overwrite it with their
        // own message.
        description = XLocalization.Get(string.Format("I play this cool game. {0} #mobilegames ", AppInfo.Instance.AppUrl));
    }
    void LoadTwitterSettings()
    {
        this.TwitterSettings = Resources.Load<TwitterSettings>(TWITTER_SETTINGS_ASSET_NAME);
    }

    void LoadTwitterUserInfo()
    {
        // PlayerPrefs.GetString returns an empty string for absent keys, so a fresh install yields
        // empty fields rather than null.
        m_AccessTokenResponse = new Twitter.AccessTokenResponse();

        m_AccessTokenResponse.UserId = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_ID);
        m_AccessTokenResponse.ScreenName = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME);
        m_AccessTokenResponse.Token = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN);
        m_AccessTokenResponse.TokenSecret = PlayerPrefs.GetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET);

        // Only decides whether to print a summary, with the token and secret masked.
        if (!string.IsNullOrEmpty(m_AccessTokenResponse.Token)
            && !string.IsNullOrEmpty(m_AccessTokenResponse.ScreenName)
            && !string.IsNullOrEmpty(m_AccessTokenResponse.Token)
            && !string.IsNullOrEmpty(m_AccessTokenResponse.TokenSecret))
        {
            string str = "LoadTwitterUserInfo - succeeded";
            str += "\n    UserId : " + m_AccessTokenResponse.UserId;
            str += "\n    ScreenName : " + m_AccessTokenResponse.ScreenName;
            str += "\n    Token : <hidden>";
            str += "\n    TokenSecret : <hidden>";

            print(str);
        }
    }

    private void OnRequestTokenCallback(bool success, Twitter.RequestTokenResponse response)
    {
        if (success)
        {
            string str = "OnRequestTokenCallback - succeeded";
            str += "\n    Token : <hidden>";
            str += "\n    TokenSecret : <hidden>";
            print(str);

            // Kept for TwitterGetAccessToken before the user is sent to authorize.
            m_RequestTokenResponse = response;

            // open authorize page
            Twitter.API.OpenAuthorizationPage(response.Token);
        }
        else
        {
            print("OnRequestTokenCallback - failed.");
        }
    }

    private void OnAccessTokenCallback(bool success, Twitter.AccessTokenResponse response)
    {
        if (success)
        {
            string str = "OnAccessTokenCallback - succeeded";
            str += "\n    UserId : " + response.UserId;
            str += "\n    ScreenName : " + response.ScreenName;
            str += "\n    Token : <hidden>";
            str += "\n    TokenSecret : <hidden>";
            print(str);

            // Replaces the loaded credentials so TwitterPostTweet uses the new token at once, and
            // saves them for later runs.
            m_AccessTokenResponse = response;

            // save the user's token and user name
            PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_ID, response.UserId);
            PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_SCREEN_NAME, response.ScreenName);
            PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN, response.Token);
            PlayerPrefs.SetString(PLAYER_PREFS_TWITTER_USER_TOKEN_SECRET, response.TokenSecret);
        }
        else
        {
            print("OnAccessTokenCallback - failed.");
        }
    }

    private void OnPostTweet(bool success)
    {
        print("OnPostTweet - " + (success ? "succedded." : "failed."));

        if (success)
        {
            // Subscribers are told only about successful posts.
            if (onTwitterComplete != null) onTwitterComplete(success);
            FB.LogAppEvent(Application.productName + "Twitter Shared.");
        }
    }
}
