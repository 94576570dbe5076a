/*
 * Drives an energy-drink button. A click spends one drink to fill stamina to Max_stamina when it
 * is below that, or, with no drinks, offers a rewarded video that adds _addOnAdsAmount drinks once
 * it completes. Update swaps the count image and the ad image using Click's availability checks.
 * The player's inventory is found by the Player tag on enable and whenever it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseEnergetic : MonoBehaviour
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
    /// UseAid reads the same PlayerPrefs key, so both buttons share this count.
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

        if (_characterInventory.EnergyDrink > 0)
        {
            // Stamina is compared with Max_stamina directly, without UseAid's times-100 scale. At
            // full stamina the drink is kept.
            if (CharParameters_Kostil.inst.tpc.staminaParam < CharParameters_Kostil.inst.Max_stamina)
            {
                _characterInventory.EnergyDrink -= 1;
                CharParameters_Kostil.inst.tpc.staminaParam = CharParameters_Kostil.inst.Max_stamina;
            }
        }
        else
        {
            // Without drinks, the video needs to be enabled, online and ready; otherwise the click
            // returns before the interstitial.
            if (!EnableRewardVideo || !AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
                return;

            switch (_showAdsType)
            {
                case ShowADSType.always:
                    // In this button, analytics is logged only after the video completes; no offer
                    // event is sent first.
                    AdsManager.Instance.ShowRewardedVideo1("5", () => {
                        MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
                        MediatorUnityAnalytics.ShowRewardedVideo();
                        OnSuccess(true);
                    });
                    break;
                case ShowADSType.severalTimes:
                    // Below _showAmount, a confirm dialog gates the video; at or above it, the
                    // video plays directly.
                    if (CurrentShowAllertAmount < _showAmount)
                    {
                        DialogWindowExpPoint.Show(XLocalization.Get("ads_get_energy_drink"), () =>
                        {
                            AdsManager.Instance.ShowRewardedVideo1("5", () =>
                            {
                                MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
                                MediatorUnityAnalytics.ShowRewardedVideo();
                                OnSuccess(true);
                            });

                        }, null);
                    }
                    else
                    {
                        AdsManager.Instance.ShowRewardedVideo1("5", () =>
                        {
                            MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
                            MediatorUnityAnalytics.ShowRewardedVideo();
                            OnSuccess(true);
                        });
                    }
                    break;
                default:
                    break;
            }
        }

        // An interstitial is requested after every click that reaches this point, whether a drink
        // was used or a video offered.
        AdsManager.Instance.ShowInterstitial2("4");
    }

    void OnSuccess(bool success)
    {
        if (success)
        {
            AddEnergetic();
        }
    }

    void AddEnergetic()
    {
        _characterInventory.EnergyDrink += _addOnAdsAmount;
    }

    /// <summary>
    /// Spends one drink and refills stamina through Restore, the same effect that Click applies
    /// inline.
    /// </summary>
    void UseEnergeticKit()
    {
        _characterInventory.EnergyDrink -= 1;
        Restore();
    }

    void Restore()
    {
        CharParameters_Kostil.inst.tpc.staminaParam = CharParameters_Kostil.inst.Max_stamina;
    }

    void Update()
    {
        // The player lookup repeats every frame until an inventory is found.
        if (_characterInventory == null)
            FindPlayer();

        if (_characterInventory == null)
            return;

        // The ad image appears only when no drinks remain and a video is available.
        if (_characterInventory.EnergyDrink > 0)
            ShowAmount();
        else if (!EnableRewardVideo || !AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
            ShowAmount();
        else
            ShowAdsImage();
    }

    void ShowAdsImage()
    {
        // Neither image is touched when _amountImage is unassigned.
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
