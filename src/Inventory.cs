/*
 * Keeps a list of owned weapon ids without duplicates plus an ammo count per id, and maps ids to
 * Weapon assets through WeaponAsset. Awake adds noWeapon, so NextWeapon has an entry to cycle to
 * unless it is removed. The mutators are virtual so subclasses can extend them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    protected List<Weapon.WeaponID> availableWeapons = new List<Weapon.WeaponID>();
    protected Dictionary<Weapon.WeaponID, int> availableBullets = new Dictionary<Weapon.WeaponID, int>();

    /// <summary>
    /// Cycles in order of addition and wraps around: with [noWeapon, pistol, shotgun] and shotgun
    /// current, (2+1)%3 = 0 gives noWeapon. An id that is not owned gives index −1, which yields
    /// the first entry.
    /// </summary>
    public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
    {
        int currentWeaponIndex = availableWeapons.FindIndex(x => x == currentWeaponID);
        Weapon.WeaponID nextWeaponID = availableWeapons[(currentWeaponIndex + 1) % availableWeapons.Count];
        return WeaponAsset.Instance.GetWeapon(nextWeaponID);
    }

    protected virtual void Awake()
    {
        AddWeapon(Weapon.WeaponID.noWeapon);
    }

    /// <summary>
    /// Takes as many rounds as are asked for, capped by stock, out of the stock.
    /// </summary>
    public virtual int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        if (availableBullets.ContainsKey(weaponID))
        {
            // E.g. stock 5 and need 8 give taken = 5 and leave 0 in stock; an id never given ammo
            // yields 0.
            int taken = Mathf.Min(availableBullets[weaponID], amountNeeded);
            availableBullets[weaponID] -= taken;
            return taken;
        }

        return 0;
    }

    /// <summary>
    /// An id that is not owned falls back to the noWeapon asset instead of null.
    /// </summary>
    public virtual Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {
        if (availableWeapons.Contains(weaponID))
            return WeaponAsset.Instance.GetWeapon(weaponID);

        return WeaponAsset.Instance.GetWeapon(Weapon.WeaponID.noWeapon);
    }

    public bool HasWeapon(Weapon.WeaponID weaponID)
    {
        if (availableWeapons.Contains(weaponID))
            return true;

        return false;
    }

    public int BulletsCount(Weapon.WeaponID weaponID)
    {
        if (availableBullets.ContainsKey(weaponID))
            return availableBullets[weaponID];

        return 0;
    }

    public virtual void AddWeapon(Weapon.WeaponID weaponID)
    {
        if (availableWeapons.Contains(weaponID))
            return;

        availableWeapons.Add(weaponID);
    }

    public virtual void RemoveWeapon(Weapon.WeaponID weaponID)
    {
        if (!availableWeapons.Contains(weaponID))
            return;

        availableWeapons.Remove(weaponID);
    }

    /// <summary>
    /// Negative amounts are ignored; the first add for an id creates its entry.
    /// </summary>
    public virtual void AddBullets(Weapon.WeaponID weaponID, int amount)
    {
        if (amount < 0)
            return;

        if (availableBullets.ContainsKey(weaponID))
            availableBullets[weaponID] += amount;
        else
            availableBullets.Add(weaponID, amount);
    }

    /// <summary>
    /// Clamps at zero, and ids with no ammo entry are left alone.
    /// </summary>
    public virtual void RemoveBullets(Weapon.WeaponID weaponID, int amount)
    {
        if (amount < 0)
            return;

        if (availableBullets.ContainsKey(weaponID))
        {
            availableBullets[weaponID] -= amount;
            if (availableBullets[weaponID] < 0)
                availableBullets[weaponID] = 0;
        }
    }
}
