/*
 * Handles the shooting tutorial. While the player holds a qualifying weapon and the hit button is
 * active, it accumulates time, becomes ready once that time exceeds delay, then starts the
 * tutorial. It removes itself once progress marks the tutorial done.
 */
using UnityEngine;

public class ShootShortTutorialActivator : ShortTutorialActivator
{
    [SerializeField]
    private float delay;
    /// <summary>
    /// Counts only frames where Condition holds and never resets, so separate qualifying periods
    /// add up.
    /// </summary>
    private float currentDelay;
    protected override void Awake()
    {
        FEC = FindObjectOfType<FirstExpirienceController>();
    }

    protected override void Update()
    {       
        // Destroy takes effect after this frame, so the checks below still run once more.
        if (FEC.GetProgress(_tutorialType))
            Destroy(this);

        if (!activated && Condition())
        {
            // Readiness is tested before this frame's time is added. With delay 1, the start comes
            // on the first qualifying frame after the total has already passed one second.
            if (currentDelay > delay)
                SetReady();
            currentDelay += Time.deltaTime;

            if (ready)
                 activated = FEC.StartTutorial(_tutorialType);
        }
    }

    protected override bool Condition()
    {
        bool result = false;
        // The tag search runs on every call, which means every frame until activated.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        
        if (player != null)
        {
            Inventory playerInventory = player.GetComponent<Inventory>();
            
            if (playerInventory != null)
            {
                // The negated AND of eight absences is true when any of those eight weapons is
                // held. The OR with fireBall5 makes it any of nine weapons.
                if (!(!playerInventory.HasWeapon(Weapon.WeaponID.automatic)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.pistol)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.shotgun)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.rocketgun) 
                   && !playerInventory.HasWeapon(Weapon.WeaponID.fireBall1)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.fireBall2)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.fireBall3)
                   && !playerInventory.HasWeapon(Weapon.WeaponID.fireBall4))
                    || playerInventory.HasWeapon(Weapon.WeaponID.fireBall5))
                {
                    UIManagebleElement shootButton = GTAUIManager.Instance.UIElementToButton(UIElement.hitButton);
                    result = shootButton != null && shootButton.gameObject.activeInHierarchy;
                }
            }
        }
        return result;
    }

    private void SetReady()
    {
        ready = true;
    }
}
