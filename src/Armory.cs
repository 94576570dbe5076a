/*
 * The context-menu action gives the tagged player's Inventory the chosen weapon plus 10000 rounds;
 * Start destroys the object as soon as play begins.
 */
using UnityEngine;

public class Armory : MonoBehaviour
{
    [SerializeField] private Weapon.WeaponID _weaponID;

    [ContextMenu("AddWeapon")]
    void AddWeapon()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player)
        {
            var inventory = player.GetComponent<Inventory>();

            inventory.AddWeapon(_weaponID);
            inventory.AddBullets(_weaponID, 10000);
        }
    }

    void Start()
    {
        Destroy(gameObject);
    }
}
