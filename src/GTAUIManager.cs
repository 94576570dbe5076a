/*
 * Controls which control panel is visible. Setting UIType hides the current panel, activates the
 * one for the new state, applies its pause and minimap flags, and rebuilds the reachable buttons
 * from that panel plus the universal panel. Button effects are addressed by UIElement: flashing
 * requests are kept and reapplied after every switch, while highlighting and show/hide act only on
 * the buttons active at the time of the call. Awake makes the first instance the singleton, hides
 * the gameplay panels and starts in the move state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GTAUIManager : MonoBehaviour
{

    [SerializeField]
    private UIManageblePanel _charPanel;
    [SerializeField]
    private UIManageblePanel _charMovePanel;
    [SerializeField]
    private UIManageblePanel _universalPanel;
    [SerializeField]
    private UIManageblePanel _charFightPanel;
    [SerializeField]
    private UIManageblePanel _charJoystickPanel;
    [SerializeField]
    private UIManageblePanel[] _carControllerPanels;
    [SerializeField]
    private GameObject _minimapKostil;
    [SerializeField]
    private GameObject _missionCompleteWindowPrefab;

    private UIManageblePanel _missionCompleteWindow;
    [HideInInspector]
    public UIManageblePanel _missionAcceptWindow;

    private UIPanelState panelState;
    private UIManageblePanel CurrentPanel;
    private static GTAUIManager _instance;

    private List<UIManagebleElement> _activeButtons = new List<UIManagebleElement>();

    /// <summary>
    /// Persists across panel switches, so an element starts flashing whenever a panel containing it
    /// becomes active.
    /// </summary>
    private List<UIElement> flashingButtons = new List<UIElement>();

    public UIPanelState UIType
    {
        get { return panelState; }
        // Switches even when the state is unchanged; for missionComplete this instantiates another
        // window.
        set
        {
            panelState = value;
            SwitchPanel(panelState);
        }
    }

    public static GTAUIManager Instance
    {
        get { return _instance; }
    }

    void SwitchPanel(UIPanelState newPanelState)
    {
        GameObject activePanelObject = null;

        switch (newPanelState)
        {
            case UIPanelState.move:
                activePanelObject = _charMovePanel.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.fight:
                activePanelObject = _charFightPanel.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.inCar:
                // Wraps the stored input type into range and writes it back; for example, 3 with
                // two car panels selects panel 1.
                GTACarInputTypesMeneger.inputType %= _carControllerPanels.Length;
                activePanelObject = _carControllerPanels[GTACarInputTypesMeneger.inputType].gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.universal:
                activePanelObject = _universalPanel.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.character:
                activePanelObject = _charPanel.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.missionComplete:
                _missionCompleteWindow = Instantiate(_missionCompleteWindowPrefab).GetComponent<UIManageblePanel>();
                activePanelObject = _missionCompleteWindow.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;
            case UIPanelState.missionAccept:
                // _missionAcceptWindow must have been assigned by other code before this state is
                // used.
                activePanelObject = _missionAcceptWindow.gameObject;
                if (CurrentPanel != null)
                    CurrentPanel.gameObject.SetActive(false);
                break;

        }
        // newPanelState must be one of the handled cases; any other value leaves activePanelObject
        // null and this call throws.
        activePanelObject.SetActive(true);
        // The pause flag comes from the newly active panel, so a switch can unpause as well as
        // pause.
        AppInfo.Instance.Pause = activePanelObject.GetComponent<UIManageblePanel>().pauseNeeded;
        CurrentPanel = activePanelObject.GetComponent<UIManageblePanel>();

        if (CurrentPanel.useMinimapKostil)
            _minimapKostil.SetActive(true);
        else
            _minimapKostil.SetActive(false);

        //для мобильной версии
        _charJoystickPanel.gameObject.SetActive(newPanelState != UIPanelState.inCar);          
        
        // Re-enabled because the case above hides the previous panel, which may be the universal
        // one.
        _universalPanel.gameObject.SetActive(true);
        // When the universal panel is itself current, its buttons are listed twice; lookups stop
        // at the first match.
        _activeButtons.Clear();
        AddButtonsInCurrentPanelToList();
        AddButtonsInUniversalPanelToList();
        UpdateFlashing();

    }

    /// <summary>
    /// Ищет кнопку, соответствующую этому UIElement'у в данный момент активных кнопок.
    /// </summary>
    public UIManagebleElement UIElementToButton(UIElement uiElement)
    {
        int buttonsCount = _activeButtons.Count;

        for (int i = 0; i < buttonsCount; i++)
        {
            // Matches on the button's declared element type; returns null when no active button
            // has it.
            if (_activeButtons[i].uiType == uiElement)
                return _activeButtons[i];
        }

        return null;
    }

	public void StartFlashingUIElement(UIElement uiElement)
	{
        if (!flashingButtons.Contains(uiElement))
            flashingButtons.Add(uiElement);
        UpdateFlashing();
	}

	public void StopFlashingUIElement(UIElement uiElement)
	{
        if (flashingButtons.Contains(uiElement))
            flashingButtons.Remove(uiElement);
        UpdateFlashing();
	}

    /// <summary>
    /// Проверяет все кнопки и при необходимости выключает или включает мигание.
    /// </summary>
    void UpdateFlashing()
    {
        // Adds or removes FlashingImage so each active button matches flashingButtons.
        foreach (UIManagebleElement button in _activeButtons)
        {
            if (flashingButtons.Contains(button.uiType))
                AddFlashing(button);
            else
                RemoveFlashing(button);
        }
    }

    void AddFlashing(UIManagebleElement button)
    {
        if(button.gameObject.GetComponent<FlashingImage>() == null)
            button.gameObject.AddComponent<FlashingImage>();
    }

    void RemoveFlashing(UIManagebleElement button)
    {
        if (button && button.GetComponent<FlashingImage>() != null)
            Destroy(button.GetComponent<FlashingImage>());
    }

    #region HIGHLIGHTING
    public void StartHighlightingUIElement(UIElement uiElement)
    {
        // The highlight is attached to the current button only and is not carried over when
        // SwitchPanel rebuilds the list.
        UIManagebleElement button = UIElementToButton(uiElement);
        if (button != null && button.gameObject.GetComponent<HighlightingImage>() == null)
            button.gameObject.AddComponent<HighlightingImage>();
    }

    public void StopHighlightingUIElement(UIElement uiElement)
    {
        UIManagebleElement button = UIElementToButton(uiElement);
        if (button != null)
        {
            HighlightingImage highlightingObject = button.gameObject.GetComponent<HighlightingImage>();
            if (highlightingObject != null)
                Destroy(highlightingObject);
        }
    }

    public void ShowUIElement(UIElement uiElement)
    {
        // Only buttons in the current or universal panel are reachable; for any other element
        // nothing happens.
        UIManagebleElement button = UIElementToButton(uiElement);

        if (button != null)
            button.gameObject.SetActive(true);
    }

    public void HideUIElement(UIElement uiElement)
    {
        UIManagebleElement button = UIElementToButton(uiElement);

        if (button != null)
            button.gameObject.SetActive(false);
    }

    #endregion
    #region BUTTON LOGIC FUNCIONS
    void AddButtonsInCurrentPanelToList()
    {
        foreach (var item in CurrentPanel._buttons)
        {
            _activeButtons.Add(item);
        }
    }

    void AddButtonsInUniversalPanelToList()
    {
        foreach (var item in _universalPanel._buttons)
        {
            _activeButtons.Add(item);
        }
    }
    #endregion

    void Awake()
    {
        // A second instance removes only this component, and the rest of Awake still runs.
        if (_instance == null)
            _instance = this;
        else
            Destroy(this);

        foreach (var item in _carControllerPanels)
        {
            item.gameObject.SetActive(false);
        }
        _charMovePanel.gameObject.SetActive(false);
        _charFightPanel.gameObject.SetActive(false);
        _universalPanel.gameObject.SetActive(true);
        _charJoystickPanel.gameObject.SetActive(true);



        // Entering the move state also sets the pause flag and builds the button list.
        SwitchPanel(UIPanelState.move);
    }


}
