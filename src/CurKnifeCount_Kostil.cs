/*
 * Shows one inventory value of the player in this object's Text, chosen by the type string. For
 * knife it shows 1 or 0 for possession, and weapon types show their bullet counts. ammo_armor, aid
 * and energetic show armor, aid kits and energy drinks. The player is looked up by tag on enable,
 * and the lookup is retried every frame until it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurKnifeCount_Kostil : MonoBehaviour
{
    Text txt;

    /// <summary>
    /// Must match one of the strings compared in Update exactly; any other value leaves the text
    /// unchanged.
    /// </summary>
    public string type = "knife";
	
	public CurKnifeCount_Kostil(){
	}
	
    void Awake () 
	{
        // Assumes a Text on the same object; Update writes to it every frame.
        txt = GetComponent<Text>();
	}

    /// <summary>
    /// Stays null until an object tagged Player exists; Update looks again and skips until then.
    /// </summary>
    CharInventory _characterInventory;
	
    void OnEnable()
    {
        FindPlayer();
    }
	
    void FindPlayer()
    {	
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) _characterInventory = player.GetComponent<CharInventory>();
    }

    void Update()
    {
        if (_characterInventory == null)
            FindPlayer();
        if (_characterInventory == null)
            return;
        if (type == "knife")
        {          
            // Knife has no ammo, so possession is shown as 1 or 0.
            txt.text = _characterInventory.HasWeapon(Weapon.WeaponID.knife) ? 1.ToString() : 0.ToString();
        }

        else if (type == "gun") 
		{
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.pistol).ToString();		
	    }
	    else if (type == "shotgun") 
		{
		    txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.shotgun).ToString();	
	    }
	    else if (type == "ak47") 
		{
		    txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.automatic).ToString();	
	    }
        else if (type == "rpg") 
		{
		    txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.rocketgun).ToString();	
	    }

        else if (type == "ammo_armor")
		{			
            txt.text = _characterInventory.Armor.ToString();
	    }		
        else if (type == "aid")
		{			
            txt.text = _characterInventory.AidKit.ToString();
	    }
	    else if (type == "energetic")
		{			
            txt.text = _characterInventory.EnergyDrink.ToString();
	    }
		else if (type == "molotov")
		{			
			txt.text = _characterInventory.BulletsCount (Weapon.WeaponID.molotov).ToString ();
		}
    }
}
