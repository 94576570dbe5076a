/*
 * Offers to open the casino when a collider with an enabled GTAThirdPersonUserControl enters, and
 * on acceptance logs analytics and shows CasinoController's panel.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.Events;

public class CasinoTrigger : MonoBehaviour
{
    public string question = "Go to casino?";

    private void OnTriggerEnter(Collider c)
    {
        // When AdsManager.IsInvincible returns true, every entering collider gets a fixed,
        // unlocalized message instead of the offer.
        if (!AdsManager.IsInvincible())
        {
            if (c.GetComponent<GTAThirdPersonUserControl>() && c.GetComponent<GTAThirdPersonUserControl>().enabled)
            {
                DialogWindow.Show(XLocalization.Get(question), ShowPanel, null);
            }
        }
        else
        {
            DialogWindow.Show("暂未开放", null, null);
        }
    }

    private void OnTriggerExit(Collider c)
    {
    }

    private void ShowPanel()
    {
        MediatorUnityAnalytics.OpenCasino(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);

        CasinoController.Instance.Show();
    }
}
