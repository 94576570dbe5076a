/*
 * A question dialog that pauses the game in Setup, then unpauses and destroys itself on either
 * button. Yes requests a rewarded video whose callback restores stamina or health as configured.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class UICinimaMessage : MonoBehaviour
{
    public UnityEvent OnViewCinima;
    public bool restoreStamina = false;
    public bool restoreHealth = false;
    public Text questionText;

    public void Setup(string text)
    {
        // The text is a localization key looked up through XLocalization.
        questionText.text = XLocalization.Get(text);
        AppInfo.Instance.Pause = true;
    }

    public void OnClickYes()
    {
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
        // OnViewCinima fires and the dialog closes without waiting for the video's reward
        // callback.
        OnViewCinima.Invoke();
        AppInfo.Instance.Pause = false;
        Destroy(gameObject);
    }

    public void OnClickExit()
    {
        AppInfo.Instance.Pause = false;
        Destroy(gameObject);
    }
}
