/*
 * Keeps a character's weapons, bullet counts and consumables in PlayerPrefs, rereading them on
 * Awake and writing again after each change. Each weapon or bullet override calls the base
 * implementation first and then rewrites the matching key as a MiniJSON string. Consumable setters
 * write their int key at once, so loading through them also writes the values back. Loading adds
 * to the inherited collections, so an ID already present in the bullet dictionary makes
 * Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class CharInventory : Inventory {
	private int energyDrink;
	private int aidKit;
	private int armor;
	private string weaponPath = "CharInventoryWeapon";
	private string bulletsPath = "CharInventoryBullets";

	//consumables
	public int EnergyDrink {
        get => energyDrink;
        set {
			energyDrink = value;
			SaveEnergetic();
		}
    }
	public int AidKit {
        get => aidKit;
        set {
			aidKit = value;
			SaveAidKits();
		}
    }
	public int Armor {
        get => armor;
        set {
			armor = value;
			SaveArmor();
		}
    }

	//by default started weapon: nothing
	protected override void Awake() {
		LoadInventory();
		// The default weapon JSON "[0]" already yields one entry, so this only runs when a stored
		// list is empty; AddWeapon also saves it.
		if (availableWeapons.Count < 1) AddWeapon(Weapon.WeaponID.noWeapon);
	}
	
	//taking bullets
	public override int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded) {
		int returnAmount = base.TakeBullets(weaponID, amountNeeded);
		// A request for zero bullets skips the write.
		if( amountNeeded != 0) SaveBullets();
		return returnAmount;
	}
	//weapon
	public override Weapon GiveWeapon(Weapon.WeaponID weaponID) {
		return base.GiveWeapon(weaponID);
	}
	public override void AddWeapon(Weapon.WeaponID weaponID) {
		base.AddWeapon(weaponID);
		SaveWeapon();
	}
	public override void RemoveWeapon(Weapon.WeaponID weaponID) {
		base.RemoveWeapon(weaponID);
		SaveWeapon();
	}
	public override void AddBullets(Weapon.WeaponID weaponID, int amount) {
		base.AddBullets(weaponID, amount);
		SaveBullets();
	}
	public override void RemoveBullets(Weapon.WeaponID weaponID, int amount) {
		base.RemoveBullets(weaponID, amount);
		SaveBullets();
	}

	// save load methods //

	//save weapon to player prefs
	private void SaveWeapon() {
		List<int> convert = new List<int>();
		for(int i = 0; i < availableWeapons.Count; i++)
			convert.Add((int)availableWeapons[i]);
		
		string json = Json.Serialize(convert);
		
		PlayerPrefs.SetString(weaponPath, json);
		PlayerPrefs.Save();
	}

	//save bullets to player prefs
	private void SaveBullets() {
		// JSON object keys come back as strings, which is why LoadBullets parses each key with
		// int.Parse.
		Dictionary<int, int> convert = new Dictionary<int, int>();

		int keyConv, valueConv;
		foreach(Weapon.WeaponID key in availableBullets.Keys) {
			keyConv = (int)key;
			valueConv = availableBullets[key];
			convert.Add(keyConv, valueConv);
		}

		string json = Json.Serialize(convert);

		PlayerPrefs.SetString(bulletsPath, json);
		PlayerPrefs.Save();
	}
	//save consumables to player prefs
	private void SaveConsumables() {
		SaveEnergetic();
		SaveAidKits();
		SaveArmor();
		// The three setters call SetInt without Save, so this one Save flushes them together.
		PlayerPrefs.Save();
	}
	private void SaveEnergetic() {
		PlayerPrefs.SetInt("EnergyDrinks", EnergyDrink);
	}
	private void SaveAidKits() {
		PlayerPrefs.SetInt("AidKits", AidKit);
	}
	private void SaveArmor() {
		PlayerPrefs.SetInt("Armor", Armor);
	}

	//save general method
	public void SaveInventory() {
		SaveWeapon();
		SaveBullets();
		SaveConsumables();
	}

	//////////////////////////////////////////

	//load weapon from player prefs
	private void LoadWeapon() {
		// On a first launch, weapon ID 0 is loaded.
		string json = PlayerPrefs.GetString(weaponPath, "[0]");
		List<object> listConv = Json.Deserialize(json) as List<object>;

		for(int i = 0; i < listConv.Count; i++)
			availableWeapons.Add((Weapon.WeaponID)(int)(long)listConv[i]);
	}
	//load bullets from player prefs
	private void LoadBullets() {
		// With no saved data, weapon ID 0 starts with 0 bullets.
		string json = PlayerPrefs.GetString(bulletsPath, "{\"0\": 0}");
		Dictionary<string, object> dictConv = Json.Deserialize(json) as Dictionary<string, object>;

		foreach(string key in dictConv.Keys) {
			Weapon.WeaponID keyConv = (Weapon.WeaponID)int.Parse(key);
			int valueConv = (int)(long)dictConv[key];
			availableBullets.Add(keyConv, valueConv);
		}
	}
	//load consumables
	private void LoadConsumables() {
		EnergyDrink = PlayerPrefs.GetInt("EnergyDrinks", 0);
		AidKit = PlayerPrefs.GetInt("AidKits", 0);
		Armor = PlayerPrefs.GetInt("Armor", 0);
	}
	//load general method
	public void LoadInventory() {
		LoadWeapon();
		LoadBullets();
		LoadConsumables();
	}
}
