/*
 * Each frame, turns on-screen driving controls into CrossPlatformInputManager's Vertical and
 * Horizontal axes. Vertical comes from the gas and brake buttons. Horizontal comes from the left
 * and right buttons; without them it comes from the steering wheel, and without that from device
 * tilt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

public class GTAButtonsManager : MonoBehaviour 
{
    [SerializeField]
    private RCC_UIController _gasButton; 
    [SerializeField]
    private RCC_UIController _brakeButton; 
    [SerializeField]
    private RCC_UIController _leftButton; 
    [SerializeField]
    private RCC_UIController _rightButton;

    [SerializeField]
    private RCC_UISteeringWheelController _steerWheel;

    private const string _jump = "Jump";
    private const string _fire1 = "Fire1";
    private const string _fire3 = "Fire3";
    private const string _nextWeapon = "NextWeapon";
    private const string _horizontal = "Horizontal";
    private const string _vertical = "Vertical";
    private const string _mouseX = "Mouse X";
    private const string _enterBtn = "Submit";

	private void Start () 
    {
        
	}
	
	private void Update () 
    {
        // Vertical is written only when both buttons are assigned; otherwise it keeps whatever
        // value other code gave it.
        if (_gasButton != null && _brakeButton != null)
        {
            // Gas is checked first, so holding gas and brake together gives 1, not 0.
            if (_gasButton.pressing)
            {
                CrossPlatformInputManager.SetAxis(_vertical, 1);
            }
            else if (_brakeButton.pressing)
            {
                CrossPlatformInputManager.SetAxis(_vertical, -1);
            }
            else
            {
                CrossPlatformInputManager.SetAxis(_vertical, 0);
            }
        }

        if (_leftButton != null && _rightButton != null)
        {
            // Left is checked first, so holding both gives -1.
            if (_leftButton.pressing)
            {
                CrossPlatformInputManager.SetAxis(_horizontal, -1);
            }
            else if (_rightButton.pressing)
            {
                CrossPlatformInputManager.SetAxis(_horizontal, 1);
            }
            else
            {
                CrossPlatformInputManager.SetAxis(_horizontal, 0);
            }
        }
        else
        {
            if (_steerWheel != null)
            {
                CrossPlatformInputManager.SetAxis(_horizontal, _steerWheel.input);
            }
            else 
            {
                // An acceleration.x of 0.3 sets the axis to 0.6, and a tilt above 0.5 gives more
                // than 1 because nothing clamps the value.
                CrossPlatformInputManager.SetAxis(_horizontal, Input.acceleration.x * 2);
            }
        }
    }
}
