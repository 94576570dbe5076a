/*
 * Offers a rewarded video when the Player-tagged collider enters, at most once per limitTime
 * seconds, and when the reward arrives restores stamina and, if set, health. Accepting completes a
 * BaseQuest, either its own or the one beside a CinimaJob. Both accepting and declining request an
 * interstitial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class CinimaTrigger : MonoBehaviour
{
    private const string goNameMessage = "UICinimaMessage";

    /// <summary>
    /// Holds each enabled trigger: OnEnable adds it and OnDisable removes it.
    /// </summary>
    public static List<CinimaTrigger> listCinimas = new List<CinimaTrigger>();
    public UnityEvent OnShowCinima;

    public float limitTime = 30;

    public bool restoreStamina = true;
    public bool restoreHealth = false;
    public string goName = goNameMessage;
    private float lastTime;

    private UICinimaMessage m_UICinimaMessage;
    public string message;

    [SerializeField] private string _messageWithAds;

    private void OnEnable()
    {
        listCinimas.Add(this);
    }

    private void OnDisable()
    {
        listCinimas.Remove(this);
    }

    private void OnTriggerEnter(Collider c)
    {
        // A lastTime of zero means the dialog was never shown. With the default 30, entering at 40
        // s and again at 60 s ignores the second entry, while entering at 75 s shows the dialog
        // again. The time is stored when the dialog opens, whatever the answer.
        if (!c.CompareTag("Player") || (lastTime > 0 && Time.time - lastTime < limitTime))
            return;
        lastTime = Time.time;
        DialogWindow.Show(XLocalization.Get(_messageWithAds), OnAccept, OnDiscard);
    }

    private void OnAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_Cinima");
        MediatorUnityAnalytics.OfferRewardedVideo();
        AdsManager.Instance.ShowRewardedVideo(() =>
        {
            MediatorUnityAnalytics.ClickButton("RV_Cinima");
            MediatorUnityAnalytics.ShowRewardedVideo();

            var thirdPartPerson = CharParameters_Kostil.inst.GetComponent<GTAThirdPersonCharacter>();
            var chrar = CharParameters_Kostil.inst.GetComponent<CharLife>();
            if (chrar != null && thirdPartPerson != null)
            {
                if (restoreHealth)
                    chrar.RestoreHealth();
                if (restoreStamina)
                    thirdPartPerson.staminaParam = thirdPartPerson.staminaMaxParam;
            }
        });

        // Quest completion and the interstitial run right after the video is requested, without
        // waiting for its reward callback.
        if (GetComponent<BaseQuest>())
            GetComponent<BaseQuest>().Completed(true);
        else if (FindObjectOfType<CinimaJob>() != null)
            FindObjectOfType<CinimaJob>().GetComponent<BaseQuest>().Completed(true);
        AdsManager.Instance.ShowInterstitial1("6");
    }

    private void OnDiscard()
    {
        AdsManager.Instance.ShowInterstitial1("6");
    }

    private void OnShowCinimaFromMessage()
    {
        OnShowCinima.Invoke();
    }
}
