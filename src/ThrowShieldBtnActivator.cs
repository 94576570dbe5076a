/*
 * Each frame decides whether the throw-shield button is visible. It stays hidden until the player
 * and its shield have been found, and while the shield is in flight. It is shown only once the
 * stored quest progress passes the configured quest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class ThrowShieldBtnActivator : MonoBehaviour
{
    private GTAThirdPersonCharacter _player;
    private ShieldController _shield;

    [SerializeField]
    private int _shieldActiveFromQuest;

    [SerializeField]
    private Button _throwShieldButton;

    private void Update()
    {
        if (_player == null)
        {
            FindPlayer();
            Disable();
            return;
        }
        if (_shield == null)
        {
            FindShield();
            Disable();
            return;
        }
        if (_shield.Thrown)
        {
            Disable();
            return;
        }
        // The comparison is strict: with _shieldActiveFromQuest 3, a stored CurQuest of 4 shows
        // the button and 3 hides it. A missing key reads as 0.
        if (_shieldActiveFromQuest < PlayerPrefs.GetInt("CurQuest", 0))
            Enable();
        else
            Disable();
    }

    private void FindPlayer()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
    }

    private void FindShield()
    {
        // The true argument includes inactive children, so a shield on a disabled object is still
        // found.
        _shield = _player.GetComponentInChildren<ShieldController>(true);
    }

    private void Enable()
    {
        _throwShieldButton.gameObject.SetActive(true);
    }

    private void Disable()
    {
        _throwShieldButton.gameObject.SetActive(false);
    }
}
