/*
 * On Start, gives the first CharInventory in the scene four weapons and 100000 rounds for each;
 * Update does nothing.
 */
using UnityEngine;

public class AddAllWeapons : MonoBehaviour
{
    void Start()
    {
        CharInventory inventory = FindObjectOfType<CharInventory>();
        inventory.AddWeapon(Weapon.WeaponID.automatic);
        inventory.AddWeapon(Weapon.WeaponID.pistol);
        inventory.AddWeapon(Weapon.WeaponID.shotgun);
        inventory.AddWeapon(Weapon.WeaponID.rocketgun);
        inventory.AddBullets(Weapon.WeaponID.automatic,100000);
        inventory.AddBullets(Weapon.WeaponID.pistol,100000);
        inventory.AddBullets(Weapon.WeaponID.shotgun,100000);
        inventory.AddBullets(Weapon.WeaponID.rocketgun,100000);
    }

    void Update()
    {
        
    }
}
