/*
 * Runs one stage of the tutorial inside a parent TutorialQuest. On enable, a coroutine waits for
 * the Player object and then shows the stage message, starts flashing UI elements and gives
 * weapons with ammo. It also saves the player's fly, pick-up and climb abilities and overrides
 * them. Only after that does Update turn input of the stage's type into quest progress, and
 * entering the trigger adds full progress. On disable, the abilities are restored, the weapons and
 * ammo are removed and the flashing stops. A DestroyableObject on this point also adds full
 * progress at that moment.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public class TutorialPoint : MonoBehaviour
{
    [SerializeField] private TutorialQuest.TutorialStageType _tutorialStageType;

    private TutorialQuest _tutorialQuest;

    #region InputConts
    private const string _jump = "Jump";
    private const string _fire1 = "Fire1";
    private const string _nextWeapon = "NextWeapon";
    private const string _horizontal = "Horizontal";
    private const string _vertical = "Vertical";
    private const string _mouseX = "Mouse X";
    private const string _mouseY = "Mouse Y";
    private const string _enterBtn = "Submit";
    private const string _pickUpObjectBtn = "PickUpObject";
    #endregion

    #region PlayerParams
    /// <summary>
    /// These hold the player's abilities as read in Starting, so that OnDisable can write them
    /// back.
    /// </summary>
    private bool _canFlyDefaultValue = false;
    private bool _canPickUpObjectsDefaultValue = false;
    private bool _canClimbDefaultValue = false;

    [SerializeField] private bool _canFly = false;
    [SerializeField] private bool _canPickUpObjects = false;
    [SerializeField] private bool _canClimb = false;
    #endregion

    /// <summary>
    /// Stays false until Starting has finished, so Update ignores input while the player or its
    /// character component is still missing.
    /// </summary>
    private bool _isStarting = false;

    [SerializeField] private UIElement[] _flashingUI = new UIElement[0];
    [SerializeField] private Weapon.WeaponID[] _givenWeapon = new Weapon.WeaponID[0];

    [SerializeField] private string _message = string.Empty;

    /// <summary>
    /// Only the Player-tagged collider counts, and each entry adds a full 1 of progress.
    /// _tutorialQuest is assigned in Starting, so this relies on the coroutine having already found
    /// the player.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag.Equals("Player"))
            _tutorialQuest.AddProgress(1f);
    }

    private void Update()
    {
        if (!_isStarting)
            return;

        switch (_tutorialStageType)
        {
            case TutorialQuest.TutorialStageType.other:
                    return;

            case TutorialQuest.TutorialStageType.lookAround:
                    // The two mouse axes are summed and scaled by 0.01 each frame, so progress
                    // grows with how much and how long the player looks around. For example, axis
                    // values of 0.5 and 0.5 add 0.01 per frame.
                    float mouse = Mathf.Abs(CrossPlatformInputManager.GetAxis(_mouseX)) + Mathf.Abs(CrossPlatformInputManager.GetAxis(_mouseY));
            _tutorialQuest.AddProgress(mouse * 0.01f);
            return;

            case TutorialQuest.TutorialStageType.walkAround:
                    // Full movement on both axes (1 + 1) adds 0.02 per frame.
                    float horVer = Mathf.Abs(CrossPlatformInputManager.GetAxis(_horizontal)) + Mathf.Abs(CrossPlatformInputManager.GetAxis(_vertical));
            _tutorialQuest.AddProgress(horVer * 0.01f);
            return;

            case TutorialQuest.TutorialStageType.takeGun:
            // Each press adds 0.34, so three presses reach 1.02.
            if (CrossPlatformInputManager.GetButtonDown(_nextWeapon))
                _tutorialQuest.AddProgress(0.34f);
            return;

            case TutorialQuest.TutorialStageType.shoot:
            // Each shot adds 0.2, so five presses reach 1.0.
            if (CrossPlatformInputManager.GetButtonDown(_fire1))
                _tutorialQuest.AddProgress(0.2f);
            return;

            case TutorialQuest.TutorialStageType.jump:
            if (CrossPlatformInputManager.GetButtonDown(_jump))
                _tutorialQuest.AddProgress(0.34f);
            return;
        }
    }

    IEnumerator Starting()
    {
        GameObject player;

        // Polls every 0.1 s until a Player-tagged object exists. The assignment inside the
        // condition keeps the object that was found.
        while (!(player = GameObject.FindGameObjectWithTag("Player")))
        {
            yield return new WaitForSeconds(0.1f);
        }

        TutorialUI.Instance.SetMessage(_message);

        // Looked up only after the player exists, so calls to AddProgress depend on this line
        // having run.
        _tutorialQuest = GetComponentInParent<TutorialQuest>();

        foreach (UIElement element in _flashingUI)
        {
            UIChanger.Instance.StartFlashingUIElement(element);
        }

        foreach (Weapon.WeaponID weaponID in _givenWeapon)
        {
            player.GetComponent<Inventory>().AddWeapon(weaponID);
            // Each given weapon comes with 999999 bullets. OnDisable later removes the weapon and
            // calls RemoveBullets with 999999999.
            player.GetComponent<Inventory>().AddBullets(weaponID, 999999);
        }

        GTAThirdPersonCharacter playerChar;

        if (player != null)
        {
            // The character component may appear later than the player object, so it is polled the
            // same way.
            while (!(playerChar = player.GetComponent<GTAThirdPersonCharacter>()))
            {
                yield return new WaitForSeconds(0.1f);
            }

            // The defaults are saved before the overrides are applied, so OnDisable can restore
            // them.
            _canFlyDefaultValue = playerChar.canFly;
            _canPickUpObjectsDefaultValue = playerChar.CanPickUpObjects;
            _canClimbDefaultValue = playerChar.canClimbing;

            playerChar.canFly = _canFly;
            playerChar.CanPickUpObjects = _canPickUpObjects;
            playerChar.canClimbing = _canClimb;
        }

        _isStarting = true;
    }

    /// <summary>
    /// Each enable restarts the setup, so a re-enabled point applies its message, weapons and
    /// ability overrides again.
    /// </summary>
    void OnEnable()
    {
        _isStarting = false;
        StartCoroutine(Starting());
    }

    void OnDisable()
    {
        // The player may already be gone, so both lookups are null-checked before anything is
        // restored.
        var player = GameObject.FindGameObjectWithTag("Player");
        var playerChar = player == null ? null : player.GetComponent<GTAThirdPersonCharacter>();
        if (playerChar != null)
        {
            playerChar.canFly = _canFlyDefaultValue;
            playerChar.CanPickUpObjects = _canPickUpObjectsDefaultValue;
            playerChar.canClimbing = _canClimbDefaultValue;
            // Switches to no weapon before the given weapons are taken from the inventory.
            playerChar.TakeWeapon(Weapon.WeaponID.noWeapon);

            foreach (Weapon.WeaponID weaponID in _givenWeapon)
            {
                playerChar.gameObject.GetComponent<Inventory>().RemoveWeapon(weaponID);
                playerChar.gameObject.GetComponent<Inventory>().RemoveBullets(weaponID, 999999999);
            }
        }

        foreach (UIElement element in _flashingUI)
        {
            UIChanger.Instance.StopFlashingUIElement(element);
        }

        // A point that carries a DestroyableObject counts as done when it is disabled and adds
        // full progress.
        if (GetComponent<DestroyableObject>() != null)
            _tutorialQuest.AddProgress(1f);
    }
}
