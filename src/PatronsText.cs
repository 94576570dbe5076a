/*
 * Shows the current weapon's ammo as "ammo/max" in a Text, refreshed at most every half second
 * from Update. Until a character is known, each refresh looks for an enabled
 * GTAThirdPersonUserControl and takes its GTAThirdPersonCharacter. Once one is found, the text is
 * hidden for weapons whose maxWeaponAmmo is 0, and it is rewritten only when either count changes.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;

public class PatronsText : MonoBehaviour
{


    //how much patrons have
    public static int patronsCount = 100;

	private Text txt;

	private GTAThirdPersonCharacter chara;

	const string mask = "{0}/{1}";

	// Use this for initialization
	void Start () {
		txt = GetComponent<Text>();
	}

	void Work () {
		if (chara != null) 
        {
			if (chara.currentWeapon && chara.currentWeapon.maxWeaponAmmo == 0)
				txt.enabled = false;
			else
				txt.enabled = true;

			if (_lastWeaponAmmo != chara.currentWeapon.WeaponAmmo || _lastMaxWeaponAmmo != chara.currentWeapon.maxWeaponAmmo) {
				_lastWeaponAmmo = chara.currentWeapon.WeaponAmmo;
				_lastMaxWeaponAmmo = chara.currentWeapon.maxWeaponAmmo;
				txt.text = string.Format(mask, chara.currentWeapon.WeaponAmmo, chara.currentWeapon.maxWeaponAmmo);
			}
		} 
        else
        {
			if (Camera.main) 
            {
                GTAThirdPersonUserControl[] objects = FindObjectsOfType<GTAThirdPersonUserControl>();

                foreach(GTAThirdPersonUserControl obj in objects)
                {
                    // When several controls are enabled, the last one in the returned array wins.
                    if(obj != null && obj.enabled)
                        chara = obj.GetComponent<GTAThirdPersonCharacter>();
                }
            }
		}
	}

    private int _lastWeaponAmmo;
    private int _lastMaxWeaponAmmo;
    private float _nextTime;

    void Update()
    {
        if (_nextTime < Time.time)
        {
            // _nextTime starts at 0, so the very first Update already runs Work.
            _nextTime = Time.time + 0.5f;
            Work();
        }
    }
}
