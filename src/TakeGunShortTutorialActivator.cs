/*
 * Is ready from Awake and starts its tutorial when the tagged player's Inventory holds a listed
 * weapon and the take-gun element is active in the hierarchy.
 */
using UnityEngine;

public class TakeGunShortTutorialActivator : ShortTutorialActivator
{
    protected override void Awake()
    {
        FEC = FindObjectOfType<FirstExpirienceController>();
        ready = true;
    }

    protected override bool Condition()
    {
        bool result = false;
        // The player is searched by tag on every call. With no player, or no Inventory on it, the
        // result stays false.
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            Inventory playerInventory = player.GetComponent<Inventory>();

            if (playerInventory != null)
            {
                // The negated AND of eight absences is true when any of those eight weapons is
                // held. The OR with fireBall5 widens it to any of nine, and holding none leaves
                // the result false.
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
                    UIManagebleElement takeGun = GTAUIManager.Instance.UIElementToButton(UIElement.takeGun);
                    // A missing take-gun element counts as not active, so the tutorial waits for
                    // it.
                    result = takeGun != null && takeGun.gameObject.activeInHierarchy;
                }
            }
        }
        return result;
    }
}
