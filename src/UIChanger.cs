/*
 * Singleton bridge between player state and the GTAUIManager on the same object. Each physics step
 * it waits until an object tagged Player exists. It then switches the UI panel to
 * PlayerState.Instance.neededUIPanel when that differs from the current one, and shows or hides
 * the car-enter and super-power buttons from PlayerState flags. Switching panels also swaps
 * cameras: the car panel enables RCC_Camera on the vehicle and disables CameraFollowChar, while
 * the move and fight panels do the reverse. The remaining public methods forward element commands
 * and lookups to the manager.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class UIChanger : MonoBehaviour {

	Transform target = null;
	GTAThirdPersonCharacter _mainChar = null;
	GTAThirdPersonUserControl _userControl = null;

	private static UIChanger _instance;

	GTAUIManager uiManager;
	public static UIChanger Instance{get {return _instance;}}
	void Awake()
	{
		// A duplicate destroys only this component, not its GameObject.
		if (_instance == null)
			_instance = this;
		else
			Destroy(this);
		uiManager = GetComponent<GTAUIManager>();
	}
	void FixedUpdate()
	{
		// Until a Player-tagged object with GTAThirdPersonCharacter is found, no UI is updated.
		if (_mainChar == null)
		{
			FindCharacter();
			return;
		}

        UpdatePanels();
        
        if (PlayerState.Instance.isCarEnterBtnActive)
			uiManager.ShowUIElement(UIElement.carEnterButton);
		else
			uiManager.HideUIElement(UIElement.carEnterButton);

		if (PlayerState.Instance.isPickUpObjectBtnActive)
			uiManager.ShowUIElement(UIElement.superPowerButton);
		else
			uiManager.HideUIElement(UIElement.superPowerButton);
    }
	void UpdatePanels()
	{
		UIPanelState currentUI = uiManager.UIType;
		UIPanelState neededPanel = PlayerState.Instance.neededUIPanel;

		// Switching only on change avoids re-running the camera hand-over every physics step.
		if (neededPanel != currentUI)
		{
			switch(neededPanel)
			{
				case UIPanelState.move:
					SwitchToCharMove();
					break;
				case UIPanelState.inCar:
					SwitchToCar();
					break;
				case UIPanelState.fight:
					SwitchToCharFight();
					break;
				default:
					break;
			}
		}
	}

	void FindCharacter()
	{
		GameObject player = GameObject.FindWithTag("Player");

		if (player != null)
		{
			_mainChar = player.GetComponent<GTAThirdPersonCharacter>();
			_userControl = player.GetComponent<GTAThirdPersonUserControl>();
		}
	}

	/// <summary>
	/// Vehicle from the last SwitchToCar; null before the first one.
	/// </summary>
	public Transform GetTargetCar()
	{
		return target;
	}
	public void SwitchToCar()
	{
		Transform tmpTarget = _mainChar.SitInCarController.Vehicle.transform;
		if (tmpTarget == null)
			return;
		target = tmpTarget;

        uiManager.UIType = UIPanelState.inCar;
        // The camera is handed to the car only while the follow camera is enabled; otherwise only
        // the panel and target change.
        if (RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled)
        {
            RCC_Camera.Instance.SetPlayerCar(target.gameObject);
            RCC_Camera.Instance.enabled = true;
            RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = false;
        }
    }
	
	public void SwitchToCharMove()
	{
		uiManager.UIType = UIPanelState.move;
        RCC_Camera.Instance.enabled = false;
        RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = true;
    }

	public void SwitchToCharFight()
	{
		uiManager.UIType = UIPanelState.fight;
        RCC_Camera.Instance.enabled = false;
        RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = true;
    }

    public void ShowUIElement(UIElement uiElement)
	{
		uiManager.ShowUIElement(uiElement);
	}
    
	public void HideUIElement(UIElement uiElement)
	{
		uiManager.HideUIElement(uiElement);
	}

	public void StartFlashingUIElement(UIElement uiElement)
	{
		uiManager.StartFlashingUIElement (uiElement);
	}

	public void StopFlashingUIElement(UIElement uiElement)
	{
		uiManager.StopFlashingUIElement (uiElement);
	}

	public void StartHightLightingUIElement(UIElement uiElement)
	{
		uiManager.StartHighlightingUIElement (uiElement);
	}

	public void StopHightLightingUIElement(UIElement uiElement)
	{
		uiManager.StopHighlightingUIElement (uiElement);
	}

	public UIManagebleElement GetButtonByType(UIElement uiElement)
	{
		return uiManager.UIElementToButton(uiElement);
	}
}
