/*
 * Shows the panel and pauses when a collider with an enabled GTAThirdPersonUserControl enters, and
 * hides it and unpauses when that collider leaves.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShowPanelByTrigger : MonoBehaviour
{
    public Transform panel;

    void Start()
    {
        panel.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<GTAThirdPersonUserControl>() && c.GetComponent<GTAThirdPersonUserControl>().enabled)
        {
            panel.gameObject.SetActive(true);
            AppInfo.Instance.Pause = true;
        }

        // This is outside the check, so every collider that enters is reported, not only the
        // player.
        MediatorUnityAnalytics.OpenGunshop(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);

    }

    void OnTriggerExit(Collider c)
    {
        if (c.GetComponent<GTAThirdPersonUserControl>() && c.GetComponent<GTAThirdPersonUserControl>().enabled)
        {
            panel.gameObject.SetActive(false);
            AppInfo.Instance.Pause = false;
        }
    }
}
