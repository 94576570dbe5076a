/*
 * Button handler that spends or refunds experience points on max health in steps of 0.1. With
 * count 1 a click spends one point; with count -1 it returns one. With no points left, it may
 * offer a rewarded video worth one point, or else show a notice. The static _currentCount is
 * shared by every instance, so the plus and minus buttons track the same tally of steps. Reset
 * zeroes the tally and refunds every step above 1.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditHealth : MonoBehaviour
{
    static int _currentCount;
    public bool EnableRewardVideo = false;
    const string _keyTextExpByAds = "Add Exp Point by Ads";
    public int count = 1;
    private void Start() 
    {
        // Rebuilds the tally from the stored value: 1.3 gives (1.3 - 1) / 0.1, cast down to an
        // int.
        _currentCount = (int)((CharParameters_Kostil.inst.Max_health - 1) / 0.1f);
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void OnAdsAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_Add_exp_point");
        MediatorUnityAnalytics.OfferRewardedVideo();
        // The point is granted only inside the callback handed to the ads manager.
        AdsManager.Instance.ShowRewardedVideo1("2", () => 
        {
            MediatorUnityAnalytics.ClickButton("RV_Add_exp_point");
            MediatorUnityAnalytics.ShowRewardedVideo();
            CharParameters_Kostil.inst.ExpirencePoints += 1;
        });
    }

    void Click()
    {

        if (count == 1)
        {
            if (CharParameters_Kostil.inst.ExpirencePoints > 0)
            {
                CharParameters_Kostil.inst.Max_health += count / 10.0f;
                CharParameters_Kostil.inst.ExpirencePoints -= count;
                _currentCount += 1;
            }
            else if (EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
                DialogWindowExpPoint.Show(XLocalization.Get(_keyTextExpByAds),
                    OnAdsAccept, null);
            else
                UINotification.ShowNotification(null, XLocalization.Get("idNoSkillPoints"), 3.0f, true, null, UINotificationParameters.TopSmall);
        }

        if (count == -1)
        {
            // A refund needs current points below exp_zapas, the count captured when the points
            // text was enabled, and at least one step bought. Points held before that snapshot
            // can't be refunded.
            if (TextCurExpPoints.exp_zapas - CharParameters_Kostil.inst.ExpirencePoints > 0 && _currentCount > 0)
            {
                // Here count is -1, so health drops by 0.1 and the points rise by one.
                CharParameters_Kostil.inst.Max_health += count / 10.0f;
                CharParameters_Kostil.inst.ExpirencePoints -= count;
                _currentCount -= 1;
            }
        }
    }

    /// <summary>
    /// Sets health back to 1.0 and returns the spent points.
    /// </summary>
    public static void Reset()
    {
        _currentCount = 0;
        // Max_health 1.4 gives RoundToInt(4.0) = 4 points back.
        int beck = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_health - 1) / 0.1f);
        CharParameters_Kostil.inst.Max_health = 1.0f;
        CharParameters_Kostil.inst.ExpirencePoints += beck;
    }
}
