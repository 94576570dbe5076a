/*
 * Button handler that trades experience points for max speed in 0.1 steps, spending one per click
 * when _count is 1 and refunding one when it is -1. When points run out, it can offer a rewarded
 * video that grants a point, or else show a notice. The static _currentCount is shared by all
 * instances of this class and bounds refunds. Reset puts speed back to 1.0 and returns the points.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditSpeed : MonoBehaviour
{
    static int _currentCount;
    public bool EnableRewardVideo = false;
    const string _keyTextExpByAds = "Add Exp Point by Ads";

    [SerializeField]
    public int _count = 1;
    void Start()
    {
        // Speed 1.2 gives (1.2 - 1) / 0.1, cast down to an int step tally.
        _currentCount = (int)((CharParameters_Kostil.inst.Max_speed - 1) / 0.1f);
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void OnAdsAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_Add_exp_point");
        MediatorUnityAnalytics.OfferRewardedVideo();
        AdsManager.Instance.ShowRewardedVideo1("2", () =>
        {
            MediatorUnityAnalytics.ClickButton("RV_Add_exp_point");
            MediatorUnityAnalytics.ShowRewardedVideo();
            // The point is added only when the ads manager calls back.
            CharParameters_Kostil.inst.ExpirencePoints += 1;
        });
    }

    void Click()
    {
        if (_count == 1)
        {
            if (CharParameters_Kostil.inst.ExpirencePoints > 0)
            {
                CharParameters_Kostil.inst.Max_speed += _count / 10.0f;
                CharParameters_Kostil.inst.ExpirencePoints -= _count;
                _currentCount += 1;
            }
            else if (EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
                DialogWindowExpPoint.Show(XLocalization.Get(_keyTextExpByAds),
                    OnAdsAccept, null);
            else
                UINotification.ShowNotification(null, XLocalization.Get("idNoSkillPoints"), 3.0f, true, null, UINotificationParameters.TopSmall);
        }

        if (_count == -1)
        {
            // Refunds stop once points would pass exp_zapas, the count captured when the points
            // text was enabled, or once no steps remain.
            if (TextCurExpPoints.exp_zapas - CharParameters_Kostil.inst.ExpirencePoints > 0 && _currentCount > 0)
            {
                CharParameters_Kostil.inst.Max_speed += _count / 10.0f;
                CharParameters_Kostil.inst.ExpirencePoints -= _count;
                _currentCount -= 1;
            }
        }
    }

    public static void Reset()
    {
        _currentCount = 0;
        // Max_speed 1.3 rounds to 3 points refunded; rounding absorbs float error in the tenths.
        int beck = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_speed - 1) / 0.1f);
        CharParameters_Kostil.inst.Max_speed = 1.0f;
        CharParameters_Kostil.inst.ExpirencePoints += beck;
    }


}
