/*
 * Every 0.75 seconds, shows this button while the Player has a usable weapon and hides it
 * otherwise. The first polls only look for the Player's CharInventory. Later polls check it with
 * CheckWeapon, and when that finds nothing, the button still stays up while the equipped ranged
 * weapon has ammo.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

public class HideWeaponBtn : MonoBehaviour
{
	private CharInventory _characterInventory;
	private void Start ()
	{
		InvokeRepeating("Work", 0, 0.75f);
	}

    private void Work()
    {
        // Until the inventory is found, each poll only searches and then returns, so the poll that
        // finds it does not show or hide anything.
        if(_characterInventory == null)
        {
            var pl = GameObject.FindGameObjectWithTag("Player");
            if(pl != null)
            {
                _characterInventory = pl.GetComponent<CharInventory>();
            }
            return;
        }

        if(CheckWeapon())
        {
            gameObject.SetActive(true);
        }
        else
        {
            // The Player is looked up again here on every call rather than cached.
            var pl = GameObject.FindWithTag("Player");
            if(pl == null)
            {
                return;
            }
            var thirdPerson = pl.GetComponent<GTAThirdPersonCharacter>();
            if(thirdPerson == null)
            {
                return;
            }
            // A melee weapon or an empty hand falls through to hiding; only a RangedWeapon with
            // WeaponAmmo above zero keeps the button visible.
            if(thirdPerson.currentWeapon != null)
            {
                if(thirdPerson.currentWeapon is RangedWeapon)
                {
                    if(thirdPerson.currentWeapon.WeaponAmmo > 0)
                    {
                        return;
                    }
                }
            }
            // The repeating poll goes on while the object is inactive, so the button shows again
            // once a weapon is usable.
            gameObject.SetActive(false);
        }
    }

    private void FindPlayer()
    {
        var pl = GameObject.FindGameObjectWithTag("Player");
        if(pl != null)
        {
            _characterInventory = pl.GetComponent<CharInventory>();
        }
    }

    void OnDisable()
    {
        var pl = GameObject.FindWithTag("Player");
        if(pl == null)
        {
            return;
        }
        var thirdPerson = pl.GetComponent<GTAThirdPersonCharacter>();
        if(thirdPerson == null)
        {
            return;
        }
    }

    /// <summary>
    /// Returns true on the first match in a fixed order. A knife needs no ammo, and a molotov
    /// counts when its bullet count is positive, even without HasWeapon. Each gun needs both
    /// HasWeapon and more than zero bullets.
    /// </summary>
    private bool CheckWeapon()
    {
        if(_characterInventory.HasWeapon(Weapon.WeaponID.knife))
        {
            return true;
        }
        else if (_characterInventory.BulletsCount(Weapon.WeaponID.molotov) > 0)
        {
            return true;
        }
        else if(_characterInventory.HasWeapon(Weapon.WeaponID.pistol) && _characterInventory.BulletsCount(Weapon.WeaponID.pistol) > 0)
        {
            return true;
        }
        else if(_characterInventory.HasWeapon(Weapon.WeaponID.automatic) && _characterInventory.BulletsCount(Weapon.WeaponID.automatic) > 0)
        {
            return true;
        }
        else if(_characterInventory.HasWeapon(Weapon.WeaponID.shotgun) && _characterInventory.BulletsCount(Weapon.WeaponID.shotgun) > 0)
        {
            return true;
        }
        else if(_characterInventory.HasWeapon(Weapon.WeaponID.rocketgun) && _characterInventory.BulletsCount(Weapon.WeaponID.rocketgun) > 0)
        {
            return true;
        }

        return false;
    }
}
