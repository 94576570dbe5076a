/*
 * Sets up a persistent singleton that connects the game to a channel SDK for store calls and three
 * ad slots (banner, native interstitial, rewarded video), plus older ad callbacks that only log,
 * quit or hand out rewards. Start captures the audio volume and starts the InitSDK coroutine,
 * which creates the channel client, reads the jinke control number and builds the ad clients.
 * Update then reloads the banner on a 60 or 120 second countdown chosen from jinke. Rewarded
 * videos store a callback in onSuccess; the SDK reward event runs it once and clears it, and also
 * restores the volume muted during playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using YCoolSDK.Channel;
using YCoolSDK.ChannelAds.Common;
using YCoolSDK.ChannelSDK.Common;
using Debug = UnityEngine.Debug;

public class AdsManager : MonoBehaviour
{
    

    public enum AdType
    {
        Banner,
        Interstitial,
        ALL
    }

    public enum PeriodType
    {
        Session,
        Day,
        Week,
        Forever,
        Custom
    }

    public string AdbuddizIdANDROID;
    public string AdbuddizIdIOS;
    public string AdMobBannerIdANDROID;
    public string AdMobInterstitialIdANDROID;
    public string AdMobBannerIdIOS;
    public string AdMobInterstitialIdIOS;
    public string UnityAdsIdANDROID;
    public string UnityAdsIdIOS;
    public bool showAds = true;
    public bool exitAds;
    /// <summary>
    /// Set by InitSDK: true when jinke is 0 or less, false otherwise.
    /// </summary>
    public static bool isInvincible = false;
    [HideInInspector]
    public GameObject ShopBtn;
    BannerView bannerView;
    InterstitialAd interstitial;
    private bool admobInterShown = false;
    private bool unityadsInterShown = false;
    private bool adbuddizInterShown = false;
    private bool applovingInterShown = false;
    private bool startappShown = false;
    private float delay = 2f;
    private float maxDelay = 2f;

    String keyDisableTimeBanner = "AdsManager_DisableAd_Time_Banner";
    String keyDisableTimeInter = "AdsManager_DisableAd_Time_Inter";
    /// <summary>
    /// Seconds left until Update reloads the banner. Update counts it down each frame and
    /// setBannerTime resets it.
    /// </summary>
    public float bannertTime = 120f;

    public delegate void RewardedVideoDelegate();

    public RewardedVideoDelegate onSuccess;
    /// <summary>
    /// A reward slot separate from onSuccess. Only the DidComplete path reads it, and the failure
    /// callbacks clear it.
    /// </summary>
    RewardedVideoDelegate rewarededVideoComplete;
    public ChannelClient channelControl;
    public ChannelAdsClient BannerAd;
    public ChannelAdsClient NativeAd;
    public ChannelAdsClient RewardVideoAd;

/// <summary>
/// Stays 4 until InitSDK replaces it with the SDK value. Above 1, interstitials are shown and the
/// banner cycle is 60 seconds; at 0 or below, isInvincible is set.
/// </summary>
public int jinke = 4;

    /// <summary>
    /// Volume captured in Awake1 so it can be restored after a rewarded video mutes the
    /// AudioListener.
    /// </summary>
    private float audioVolume;


    public static AdsManager Instance { get; set; }

    private void Awake()
    {
        // The first instance survives scene loads. Any later one removes itself, so Instance
        // always points at the original.
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            // Removes only this component; its GameObject stays in the scene.
            Destroy(this);
        }
    }

    private void Awake1()
    {
        Utils.Log("执行到 AdsManager::Awake1");
        audioVolume = AudioListener.volume;
    }

    public static bool IsInvincible()
    {
        return isInvincible;
    }
    void Start()
    {
        // Awake1 must run before any rewarded video mutes audio, or the muted volume would be
        // captured as the one to restore.
        Awake1();
        ShowBanner();
        // InitSDK creates channelControl, so this check keeps the coroutine from starting when a
        // client already exists.
        if (channelControl == null)
        {
            bannertTime = 120f;
            StartCoroutine(InitSDK());
        }

        // Turns off Unity's default logger from here on, after the first start-up messages.
        Debug.logger.logEnabled = false;
        Utils.Log("这个组件:" + transform.name);
    }

    public void EnabledAds(AdType adTypes = AdType.Banner)
    {
    }

    public void DisableAds(AdType adTypes = AdType.Banner, PeriodType periodType = PeriodType.Session, TimeSpan customPeriod = new TimeSpan())
    {
    }

    private void SetEnableBanner()
    {
    }

    private void SetEnableInterstitial()
    {
    }

    private void SetDisableBanner(TimeSpan customPeriod = new TimeSpan())
    {
    }

    private void SetDisableInterstitial(TimeSpan customPeriod = new TimeSpan())
    {
    }

    private void SaveTimeDisableAds(string key, DateTime endTime)
    {
        // Writes the end time as the date's default text form and flushes PlayerPrefs to disk at
        // once.
        PlayerPrefs.SetString(key, endTime.ToString());
        PlayerPrefs.Save();
    }

    public void ShowBanner()
    { 
    }

    public void ShowInterstitial()
  
    {
    }

    public void ShowInterstitial1(string productId)
     {
        if (NativeAd != null) NativeAd.ShowChannelAds();
        Utils.Log("执行到AdsAdsManager::ShowInterstitial1");
     }

    public void ShowInterstitial2(string productId)
    {
        // Gated on jinke. With the default 4 the native ad shows; with a value of 1 nothing shows.
        if (jinke > 1) ShowInterstitial1(productId);
        Utils.Log("执行到AdsAdsManager::ShowInterstitial2");
    }

    public void ShowRewardedVideo1(String _node,RewardedVideoDelegate complete)
    {
        onSuccess = complete;
        if (RewardVideoAd != null)
        {
            // Mutes only when the ad is already loaded, but calls ShowChannelAds either way. The
            // OnAdRewarded and OnAdClosed handlers from InitSDK restore the volume.
            if (RewardVideoAd.IsLoaded()) AudioListener.volume = 0f;
            RewardVideoAd.ShowChannelAds();
        }

        Utils.Log("执行到AdsManager::ShowRewardedVideo1");
    }

    public void RewardedComplete(string _id)
    {
        // Runs the stored callback at most once, then clears it so a later reward cannot repeat
        // it.
        if (onSuccess != null) onSuccess();
        onSuccess = null;
    }

    public static bool IsInternetConection()
    {
        return true;
    }

    public static bool IsReadyRewardedVideoStatic()
    {
        return true;
    }

    public bool IsReadyRewardedVideo()
    {
        return false;
    }

    public void ShowRewardedVideo(RewardedVideoDelegate complete)
    {
        // Stores the callback and completes it at once through RewardedComplete, without showing
        // any ad.
        onSuccess = complete;
        RewardedComplete("1");
        Utils.Log("执行到AdsManager::ShowRewardedVideo");
    }

    void Update()
    {
        // Example: with jinke at 4 the timer is reset to 60, so the banner reloads every 60
        // seconds once BannerAd exists. Before InitSDK creates it, only the timer resets.
        bannertTime -= Time.deltaTime;
        if (bannertTime <= 0)
        {
            setBannerTime();
            if (BannerAd != null) BannerAd.LoadChannelAds();
        }
    }

    void RequestAdMobBanner()
    {
        String adUnitId;
        adUnitId = AdMobBannerIdANDROID;
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(createAdRequest());
    }

    void RequestAdmobInter()
    {
        String adUnitId;
        adUnitId = AdMobInterstitialIdANDROID;
        interstitial = new InterstitialAd(adUnitId);

        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;

        interstitial.LoadAd(createAdRequest());
    }

    AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void onAppLovinEventReceived(string ev)
    {
    }

    void onAdStartedEvent() => Utils.Log("onAdStartedEvent");

    void onAdEndedEvent()
    {
        Utils.Log("onAdEndedEvent");
        // When exitAds is set, closing the ad ends the app.
        if (exitAds)
            Application.Quit();
    }


    void onAdViewedEvent(double watched, double length) => Utils.Log($"onAdViewedEvent. watched: {watched}, length: {length}");

    void onCachedAdAvailableEvent() => Utils.Log("onCachedAdAvailableEvent");


    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (exitAds)
            Application.Quit();
    }
    /*AdBuddiz*/

    private void DidHideAd()
    {
        if (exitAds)
            Application.Quit();
    }

    private void DidFetch() {
}

    private void DidFail(String adBuddizRewardedVideo) => rewarededVideoComplete = null;

    private void DidNotComplete() => rewarededVideoComplete = null;

    private void DidComplete()
    {
        if (rewarededVideoComplete != null)
        {
            // Clears the slot before invoking, so a callback that registers a new reward keeps it.
            RewardedVideoDelegate complete = rewarededVideoComplete;
            rewarededVideoComplete = null;
            complete();
        }
    }
    /*UnityAds*/
    private void UnityAdsRewardedComplete(ShowResult result)
    {
        // Only a fully watched video pays out; skipped or failed results are ignored.
        if (result == ShowResult.Finished)
            DidComplete();
    }

    private void UnityAdsComplete(ShowResult result)
    {
        if (exitAds)
            Application.Quit();
    }

    public IEnumerator InitSDK()
    {
        Utils.Log("初始化支付SDK");
        // Creates the store client before any ad client, because the control number below is read
        // through it.
        channelControl = new ChannelClient();
        channelControl.InitStoreClient();
        channelControl.OnInitializeFailed += (object sender, PurchaseResultEventArgs args) => { Utils.Log("初始化支付SDK失败:" + args.Message); };
        channelControl.OnPurchaseSuccess += (object sender, PurchaseResultEventArgs args) => { Utils.Log("购买商品成功:" + args.Message); };
        channelControl.OnPurchaseFailed += (object sender, PurchaseResultEventArgs args) => { Utils.Log("购买商品失败:" + args.Message); };
        channelControl.OnResumePurchase += (object sender, PurchaseResultEventArgs args) => { Utils.Log("检测漏单ID:" + args.Message); };

        // Waits half a second before querying the SDK for the control number.
        yield return new WaitForSeconds(0.5f);
        jinke = channelControl.Call<int>("getJinKeControlNumber");
        if (jinke <= 0)
            isInvincible = true;
        else
            isInvincible = false;
        // Re-times the banner now that jinke holds the SDK value.
        setBannerTime();//初始化时间
        
        Utils.Log("初始化支付SDK 11");
        BannerAd = new ChannelAdsClient();
        // Ad clients are created with the slot codes "1", "2" and "3" for banner, native
        // interstitial and rewarded video.
        BannerAd.CreateChannelAds("1");



        NativeAd = new ChannelAdsClient();
        NativeAd.OnAdClosed += (object sender, EventArgs args) => { Utils.Log("关闭原生插屏"); };


        Utils.Log("初始化支付SDK 22");
        NativeAd.CreateChannelAds("2");

        RewardVideoAd = new ChannelAdsClient();
        // Runs the stored reward as a coroutine and restores the volume saved in Awake1.
        RewardVideoAd.OnAdRewarded += (object sender, YCoolSDK.ChannelAds.Common.AdFailedToLoadEventArgs args) => {
            Utils.Log("发放奖励");
            StartCoroutine(RewardedComplete1());
            AudioListener.volume = audioVolume;
        };
        // Closing without a reward still restores the volume, so audio never stays muted.
        RewardVideoAd.OnAdClosed += (object sender, EventArgs args) => {    AudioListener.volume = audioVolume; };
        RewardVideoAd.CreateChannelAds("3");

    }

    public IEnumerator RewardedComplete1()
    {
        // The callback runs and is cleared before the half-second wait, so the wait delays nothing
        // the caller sees.
        if (onSuccess != null) onSuccess();
        onSuccess = null;
        yield return new WaitForSeconds(.5f);
    }

    public void OnExit()
    {
        // Needs InitSDK to have created channelControl first.
        channelControl.OnExit();
    }

    private void setBannerTime()
    {
        // Two cycles only: 60 seconds when jinke is above 1, otherwise 120 seconds, including zero
        // and negative values.
        if (jinke > 1)
            bannertTime = 60f;
        else
            bannertTime = 120f;
    }

    private void Start1() 
    {
        Awake1();
        ShowBanner();

    }
}
