/*
 * Decides on each physics step which UI panel the player needs, in priority order: in a car,
 * fighting, or moving. Other code reads neededUIPanel and the button flags through the static
 * Instance set in Awake.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour 
{
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _mainChar;
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl _userControl;
    private static PlayerState _instance;
    public static PlayerState Instance { get { return _instance; } }

    [HideInInspector]
    public bool isCarEnterBtnActive = false;
    [HideInInspector]
    public bool isPickUpObjectBtnActive = false;
    public UIPanelState neededUIPanel;

    void Awake()
    {
        _instance = this;

        _mainChar = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        _userControl = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>();
    }

    void FixedUpdate () 
    {
        if (_mainChar.SitInCarController != null && _mainChar.SitInCarController.Vehicle != null)
        {
            neededUIPanel = UIPanelState.inCar;
            return;
        }

        // Fight is chosen when a weapon is present and either a fight target exists or the weapon
        // is not the empty one.
        if (_mainChar && _mainChar.currentWeapon
            && (FightningController.Instance.PossibleTarget
            || _mainChar.currentWeapon.weaponID != Weapon.WeaponID.noWeapon))
        {
            neededUIPanel = UIPanelState.fight;
            return;
        }
        
        neededUIPanel = UIPanelState.move;
    }
}
