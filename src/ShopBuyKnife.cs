/*
 * Shop button for one item, chosen by the tovarName string. InitAll runs on Start and on every
 * enable. It finds the CharInventory of the Player-tagged object, hides the button image when
 * money is below price, and disables the image and button for weapons already owned or armor
 * already at 100. Click requests an interstitial, then, for the matching name, checks money (and
 * ownership or armor) before deducting price and granting the item. Weapon and armor purchases
 * hide the image, while consumables rerun InitAll so the affordability check sees the lower
 * balance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShopBuyKnife : MonoBehaviour
{
    public int price = 100;
    public int pricePremium;

    public Sprite buttonDisable;
    public Sprite buttonGray;

    public string tovarName = "knife";
    private CharInventory _charInventory;


    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
        InitAll();
    }

    void OnEnable()
    {
        InitAll();
    }

    void ShowAd()
    {
        if (tovarName == "gun")
        {
            AdsManager.Instance.ShowInterstitial1("3");
        }
    }

    void FindPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // _charInventory is assigned only when a Player-tagged object exists; otherwise it keeps
        // its previous value.
        if (player != null)
            _charInventory = player.GetComponent<CharInventory>();
    }

    void InitAll()
    {
        FindPlayer();

        // Only the image is hidden here; the button stays enabled, and Click checks money again
        // itself.
        if (price > CharParameters_Kostil.inst.Money)
            GetComponent<Image>().enabled = false;
        else
            GetComponent<Image>().enabled = true;

        // Names map to WeaponIDs: gun to pistol, ak47 to automatic, rpg to rocketgun.
        if (tovarName == "knife" && _charInventory.HasWeapon(Weapon.WeaponID.knife))
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "gun" && _charInventory.HasWeapon(Weapon.WeaponID.pistol))
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "shotgun" && _charInventory.HasWeapon(Weapon.WeaponID.shotgun))
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "ak47" && _charInventory.HasWeapon(Weapon.WeaponID.automatic))
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        if (tovarName == "rpg" && _charInventory.HasWeapon(Weapon.WeaponID.rocketgun))
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }

        // Armor counts as full at 100 or above.
        if (tovarName == "ammo_armor" && _charInventory.Armor >= 100)
        {
            GetComponent<Image>().enabled = false;
            GetComponent<Button>().enabled = false;
        }
    }

    void Click()
    {
        // The interstitial is requested on every click, before any purchase check, even if nothing
        // is bought.
        AdsManager.Instance.ShowInterstitial2("4");

        // The ownership check keeps a weapon from being charged twice. All names are tested in
        // turn, but only one can match tovarName.
        if (tovarName == "knife" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.knife))//покупка базового оружияА с проверкой наличия покупоки оружия
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddWeapon(Weapon.WeaponID.knife);
            GetComponent<Image>().enabled = false;
        }
        if (tovarName == "gun" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.pistol))//покупка базового оружияА с проверкой наличия покупоки оружия
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddWeapon(Weapon.WeaponID.pistol);
            GetComponent<Image>().enabled = false;
        }
        if (tovarName == "shotgun" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.shotgun))//покупка базового оружияА с проверкой наличия покупоки оружия
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddWeapon(Weapon.WeaponID.shotgun);
            GetComponent<Image>().enabled = false;
        }
        if (tovarName == "ak47" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.automatic))//покупка базового оружияА с проверкой наличия покупоки оружия
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddWeapon(Weapon.WeaponID.automatic);
            GetComponent<Image>().enabled = false;
        }
        if (tovarName == "rpg" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.rocketgun))//покупка базового оружияА с проверкой наличия покупоки оружия
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddWeapon(Weapon.WeaponID.rocketgun);
            GetComponent<Image>().enabled = false;
        }
            
        if (tovarName == "ammo_armor" && CharParameters_Kostil.inst.Money >= price && _charInventory.Armor < 100)
        {
            CharParameters_Kostil.inst.Money -= price;
            // Armor is set to 100 rather than increased, so buying at 40 armor still costs the
            // full price.
            _charInventory.Armor = 100;
            GetComponent<Image>().enabled = false;
        }
        // Ammo, aid kits and energy drinks can be bought repeatedly. With price 100 and 150 money,
        // one purchase leaves 50, and InitAll then hides the image.
        if (tovarName == "ammo_gun_10" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddBullets(Weapon.WeaponID.pistol, 10);
            InitAll();
        }
        if (tovarName == "ammo_shotgun_10" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddBullets(Weapon.WeaponID.shotgun, 10);
            InitAll();
        }
        if (tovarName == "ammo_ak47_10" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AddBullets(Weapon.WeaponID.automatic, 10);
            InitAll();
        }
        if (tovarName == "ammo_rpg_rocket" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            // An rpg purchase adds a single rocket, unlike the 10 rounds for the other ammo.
            _charInventory.AddBullets(Weapon.WeaponID.rocketgun, 1);
            InitAll();
        }

        if (tovarName == "aid" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.AidKit += 1;
            InitAll();
        }
        if (tovarName == "energetic" && CharParameters_Kostil.inst.Money >= price)
        {
            CharParameters_Kostil.inst.Money -= price;
            _charInventory.EnergyDrink += 1;
            InitAll();
        }
    }
}
