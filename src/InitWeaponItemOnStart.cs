using UnityEngine;


public class InitWeaponItemOnStart : MonoBehaviour 
{
    [SerializeField]
    Weapon.WeaponID _weapon = Weapon.WeaponID.pistol;

    [SerializeField]
    int _bulletCount = 100;



	// Use this for initialization
	void Start () 
    {
        var inventory = GetComponent<Inventory>();
        inventory.AddWeapon(_weapon);
        inventory.AddBullets(_weapon, _bulletCount);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
