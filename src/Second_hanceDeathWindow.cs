/*
 * Second-chance dialog: Awake registers it as the instance and pauses the game with a time scale
 * of 0, and Close restores normal time and destroys it. The rewarded-video button checks the
 * connection, logs analytics, plays a video, and on completion raises SuccessClick for the
 * controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondСhanceDeathWindow : MonoBehaviour
{
    public static SecondСhanceDeathWindow Instance;


    public Text timeLost;
    public Slider slider;

    public Text countAid;
    public Text countEnergy;
    public event Action SuccessClick;
	// Use this for initialization
	void Awake ()
    {
        // A destroyed earlier window compares equal to null, so a newly opened one replaces it.
        if (!Instance)
            Instance = this;
        // The pause does not stop the controller's countdown, which lowers the time by a fixed
        // amount each frame.
        Time.timeScale = 0.0f;
	}
	
	public void Click_RV () {
        if (AdsManager.IsInternetConection())
        {
            MediatorUnityAnalytics.ClickButton("RV_offer_Second_Chance_Death");
            MediatorUnityAnalytics.OfferRewardedVideo();
            // RewardedSuccess runs only through the completion callback passed here.
            AdsManager.Instance.ShowRewardedVideo1("7", () => RewardedSuccess());
        }
        else
        {
            AlertWindow.Show(XLocalization.Get("not_connection"));
        }
	}

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        // Normal time is restored before destruction, so closing by timeout or by success both
        // unpause the game.
        Time.timeScale = 1.0f;
        Destroy(gameObject);
    }

    void RewardedSuccess()
    {
        MediatorUnityAnalytics.ClickButton("RV_Second_Chance_Death");
        MediatorUnityAnalytics.ShowRewardedVideo();
        if (SuccessClick != null)
            SuccessClick();
    }
}
