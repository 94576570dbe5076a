/*
 * Shows the panel and sets AppInfo's pause while the player is in the gun shop, listening only
 * while enabled.
 */
using UnityEngine;

public class GunShopUIController : MonoBehaviour 
{
    [SerializeField]
    private Transform _uiPanel;

    void Start () 
    {
        if(_uiPanel != null)
        _uiPanel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        GunShopPlayerTrigger.OnPlayerInTrigger += OnPlayerInGunShop;
    }

    void OnDisable()
    {
        GunShopPlayerTrigger.OnPlayerInTrigger -= OnPlayerInGunShop;
    }

    void OnPlayerInGunShop(bool isInGunShop)
    {
        if(_uiPanel == null)
        return;

        _uiPanel.gameObject.SetActive(isInGunShop);
        AppInfo.Instance.Pause = isInGunShop;


        // This runs on both entry and exit, so both are reported as an opening.
        MediatorUnityAnalytics.OpenGunshop(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
    }
}
