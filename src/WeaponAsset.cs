/*
 * A ScriptableObject list of weapon prefabs, loaded lazily from a Resources asset named
 * WeaponAsset. If none is found, an empty in-memory instance is used instead. GetWeapon returns
 * the first weapon whose weaponID matches, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAsset : ScriptableObject
{
    public List<Weapon> weapons = new List<Weapon>();

    #region SINGLETON PATTERN
    private const string WeaponAssetPath = "Resources";
    private const string WeaponAssetName = "WeaponAsset";
    private const string WeaponAssetExtension = ".asset";

    private static WeaponAsset instance;
    public static WeaponAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);
                if (instance == null)
                {
                    // The fallback has an empty list, so GetWeapon returns null for every ID.
                    instance = CreateInstance<WeaponAsset>();
                }
            }
            return instance;
        }
    }
    #endregion
    public Weapon GetWeapon(Weapon.WeaponID weaponID)
    {
        return weapons.Find(x => x.weaponID == weaponID);
    }
}
