/*
 * Drives a med-kit button. A click uses one kit when the player has any and is below full health;
 * with no kits it offers a rewarded video that adds _addOnAdsAmount kits when the video completes.
 * Update shows the ad image only when Click would offer a video. The inventory is found by the
 * Player tag on enable and again whenever it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseAid : MonoBehaviour 
{
    private CharInventory _characterInventory;
    [SerializeField]
    private Image _amountImage;
    [SerializeField]
    private Sprite _roundSprite;
    [SerializeField]
    private Image _adsImage;
    private Text _amountText;
    public bool EnableRewardVideo;

    [SerializeField]
    private int _showAmount;
    /// <summary>
    /// UseEnergetic reads the same PlayerPrefs key, so this stored count is shared by both buttons.
    /// </summary>
    const string _showedAllertAmount = "ShowedAllertAmount";
    int CurrentShowAllertAmount
    {
        get { return PlayerPrefs.GetInt(_showedAllertAmount, 0); }
        set { PlayerPrefs.SetInt(_showedAllertAmount, value); }
    }

    [SerializeField]
    private int _addOnAdsAmount;
    [SerializeField]
    private ShowADSType _showAdsType = ShowADSType.always;


    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
        _amountText = GetComponentInChildren<Text>();
    }


    void OnEnable()
    {
        FindPlayer();
    }

    void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
    }

    void FindPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
            _characterInventory = player.GetComponent<CharInventory>();
    }

    private void Click()
    {
        if (_characterInventory == null)
            FindPlayer();
        if (_characterInventory == null)
            return;

        if (_characterInventory.AidKit > 0)
        {
            // Health is compared with Max_health times 100, so a Max_health of 1.5 allows a kit
            // below 150. At or above that, the kit is kept.
            if (CharParameters_Kostil.inst.clf.CurrentHealth < CharParameters_Kostil.inst.Max_health * 100)
                UseAidKit();
        }
        else
        {
            // With no kits, a video needs to be enabled, online and ready; failing any check ends
            // the click before the interstitial.
            if (!EnableRewardVideo || !AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
                return;

            switch (_showAdsType)
            {
                // The offer is logged before the video and the watch after it, just before the
                // kits are granted.
                case ShowADSType.always:
                    MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                    MediatorUnityAnalytics.OfferRewardedVideo();
                    AdsManager.Instance.ShowRewardedVideo1("5", () =>
                    {
                        MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                        MediatorUnityAnalytics.ShowRewardedVideo();
                        OnSuccess(true);
                    });
                    break;
                case ShowADSType.severalTimes:
                    // While the stored count is below _showAmount, a confirm dialog comes first
                    // and the video plays only on confirm; past that, the video plays directly.
                    if (CurrentShowAllertAmount < _showAmount)
                    {
                        DialogWindowExpPoint.Show(XLocalization.Get("ads_get_aid"), () =>
                        {
                            MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                            MediatorUnityAnalytics.OfferRewardedVideo();
                            AdsManager.Instance.ShowRewardedVideo1("5", () =>
                            {
                                MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                                MediatorUnityAnalytics.ShowRewardedVideo();
                                OnSuccess(true);
                            });
                        }, null);
                    }
                    else
                    {
                        MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                        MediatorUnityAnalytics.OfferRewardedVideo();
                        AdsManager.Instance.ShowRewardedVideo1("5", () =>
                        {
                            MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                            MediatorUnityAnalytics.ShowRewardedVideo();
                            OnSuccess(true);
                        });
                    }
                    break;
                default:
                    break;
            }
        }

        // An interstitial is requested after every click that gets this far, including kit use, a
        // click at full health and a video offer.
        AdsManager.Instance.ShowInterstitial2("4");
    }

    void OnSuccess(bool success)
    {
        if (success)
        {
            AddAidKits();
        }
    }

    void AddAidKits()
    {
        _characterInventory.AidKit += _addOnAdsAmount;
    }

    /// <summary>
    /// Spends one kit and restores health through clf.
    /// </summary>
    void UseAidKit()
    {
        _characterInventory.AidKit -= 1;
        Restore();
    }

    void Restore()
    {
        CharParameters_Kostil.inst.clf.RestoreHealth();
    }

    void Update()
    {
        // The lookup is retried each frame until a Player-tagged object with an inventory exists.
        if (_characterInventory == null)
            FindPlayer();
        if (_characterInventory == null)
            return;

        // These are the same availability checks Click uses before offering a video.
        if (_characterInventory.AidKit > 0)
            ShowAmount();
        else if (!EnableRewardVideo || !AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
            ShowAmount();
        else
            ShowAdsImage();
    }

    void ShowAdsImage()
    {
        // Both images are toggled only when _amountImage is assigned.
        if (_amountImage != null)
        {
            _amountImage.gameObject.SetActive(false);
            _adsImage.gameObject.SetActive(true);
        }
    }

    void ShowAmount()
    {
        if (_amountImage != null)
        {
            _amountImage.gameObject.SetActive(true);
            _adsImage.gameObject.SetActive(false);
        }
    }
}
