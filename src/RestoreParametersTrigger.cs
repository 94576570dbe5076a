/*
 * Works like CinimaTrigger but uses serialized settings. A Player-tagged entry, at most once per
 * _limitTime seconds, offers a rewarded video whose reward restores health or stamina as
 * configured. Accepting completes its own BaseQuest or else the one beside an EateryJob, and
 * either answer requests an interstitial.
 */
using UnityEngine;

public class RestoreParametersTrigger : MonoBehaviour
{
    private float _lastTime;
    [SerializeField] private bool _restoreHealth;
    [SerializeField] private bool _restoreStamina;
    [SerializeField] private string _message;
    [SerializeField] private string _messageWithAds;
    [SerializeField] private float _limitTime = 30;

    private void OnTriggerEnter(Collider c)
    {
        if (!c.CompareTag("Player") || (_lastTime > 0 && Time.time - _lastTime < _limitTime))
            return;
        _lastTime = Time.time;
        DialogWindow.Show(XLocalization.Get(_messageWithAds), OnAccept, OnDiscard);
    }

    private void OnAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_restore_trigger");
        MediatorUnityAnalytics.OfferRewardedVideo();
        AdsManager.Instance.ShowRewardedVideo(() =>
        {
            MediatorUnityAnalytics.ClickButton("RV_restore_trigger");
            MediatorUnityAnalytics.ShowRewardedVideo();

            // Both components must be on the player object; otherwise the reward changes nothing.
            var thirdPartPerson = CharParameters_Kostil.inst.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            var chrar = CharParameters_Kostil.inst.GetComponent<CharLife>();
            if (chrar != null && thirdPartPerson != null)
            {
                if (_restoreHealth)
                {
                    // Analytics receives health and stamina before the restore, so it records the
                    // values the player had.
                    MediatorUnityAnalytics.OpenHotdog((int) chrar.currentHealth, (int) thirdPartPerson.staminaParam);
                    chrar.RestoreHealth();
                }
                if (_restoreStamina)
                {
                    MediatorUnityAnalytics.OpenIcecream((int) chrar.currentHealth, (int) thirdPartPerson.staminaParam);
                    thirdPartPerson.staminaParam = thirdPartPerson.staminaMaxParam;
                }
            }
        });

        // Completion runs as soon as the video is requested, not inside the reward callback.
        if (GetComponent<BaseQuest>())
            GetComponent<BaseQuest>().Completed(true);
        else if (FindObjectOfType<EateryJob>() != null)
            FindObjectOfType<EateryJob>().GetComponent<BaseQuest>().Completed(true);
        AdsManager.Instance.ShowInterstitial1("6");
    }

    private void OnDiscard()
    {
        AdsManager.Instance.ShowInterstitial1("6");
    }
}
