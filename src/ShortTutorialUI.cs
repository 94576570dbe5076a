/*
 * Builds the overlay for a short tutorial. It reparents chosen UI elements under _fade, optionally
 * with arrow, tap and outline effects, and spawns a message, titles, animations and buttons there.
 * Each addition is recorded in a list so the matching Clear method can undo it. Each moved element
 * keeps its original parent, sibling index and scale in a UIAllotment. ClearUI runs every Clear
 * method in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ShortTutorialUI : MonoBehaviour {
    [SerializeField]
    private Transform _tapAnimationPrefab;
    [SerializeField]
    private Transform _arrowAnimationPrefab;
    [SerializeField]
    private RectTransform _titlePrefab;
    [SerializeField]
    private Transform _fade;
    [SerializeField]
    private Text _tutorialMessage;
    [SerializeField]
    private RectTransform _panelUnderMessageBox;

    /// <summary>
    /// Panel size captured in Awake. SetTextBarPosition restores it before refitting, so shrinking
    /// from earlier fits does not build up.
    /// </summary>
    private Vector2 _textPanelNativeSize = Vector2.zero;
    private List<RectTransform> customAnimations = new List<RectTransform>();
    private List<Text> customTitles = new List<Text>();
    private List<Button> customButtons = new List<Button>();
    private List<UIAllotment> movedUI = new List<UIAllotment>();
    private List<UIManagebleElement> hideElements = new List<UIManagebleElement>();
    
    public class UIAllotment                                                                //Class for return an UIManageble element back to hierarchy
    {
        public Transform parent;
        public int siblingIndex;
        public Transform currentObject;
        public Transform arrowAnim;
        public Transform tapAnim;
        public bool outlined;
        public bool outlineAnimated;
        /// <summary>
        /// Overwritten in the constructor with the element's scale before it is reparented.
        /// </summary>
        public Vector3 localScale = Vector3.zero;
        public UIAllotment (Transform currentObject)
        {
            this.currentObject = currentObject;
            parent = currentObject.parent;
            siblingIndex = currentObject.GetSiblingIndex();
            localScale = currentObject.localScale;
        }
    }

    private void Awake()
    {
        _textPanelNativeSize = _panelUnderMessageBox.sizeDelta;
    }

    public void AllotUIElement(UIManagebleElement uiElement, 
        bool addArrowAnim = false, float arrowZAngle = 0, 
        bool addTapAnim = false, float tapZAngle = 0, 
        bool useOutline = false, Color? outlineColor = null, int outlineRadius = 0, bool animateOutline = false)           //Function move UIManagebleElement to parent
    {
        // An element that was already moved is ignored, so a second call with other options
        // changes nothing until ClearAllot.
        if (movedUI.Find(x => x.currentObject == uiElement.transform) == null)
        {
            // Created before SetParent so it records the original parent, sibling index and scale.
            UIAllotment newAllotment = new UIAllotment(uiElement.transform);
            movedUI.Add(newAllotment);

            uiElement.transform.SetParent(_fade);                                                                             //Set a new parent
            RectTransform uiElementsRectTransform = uiElement.GetComponent<RectTransform>();                                //References object's RectTransform

            if (addArrowAnim)                                                                                               //ARROW ANIM
            {
                // The arrow and the element now share _fade as parent. Copying anchors and
                // anchoredPosition therefore places the arrow on the element.
                RectTransform newArrowAnim = Instantiate(_arrowAnimationPrefab.gameObject, uiElement.transform.position, Quaternion.identity, _fade)
                    .GetComponent<RectTransform>();
                
                newAllotment.arrowAnim = newArrowAnim;
                newArrowAnim.anchorMax = uiElementsRectTransform.anchorMax;
                newArrowAnim.anchorMin = uiElementsRectTransform.anchorMin;
                newArrowAnim.anchoredPosition = uiElementsRectTransform.anchoredPosition;

                // Rotation about z in degrees, for example 90 gives a quarter turn in the screen
                // plane.
                newArrowAnim.transform.eulerAngles = new Vector3(0, 0, arrowZAngle);
            }
            
            if (addTapAnim)                                                                                                 //TAP ANIM
            {                   
                RectTransform newTapAnim = Instantiate(_tapAnimationPrefab.gameObject, uiElement.transform.position, Quaternion.identity, _fade)
                    .GetComponent<RectTransform>();
                newTapAnim.anchorMax = uiElementsRectTransform.anchorMax;
                newTapAnim.anchorMin = uiElementsRectTransform.anchorMin;
                newTapAnim.anchoredPosition = uiElementsRectTransform.anchoredPosition;
                newAllotment.tapAnim = newTapAnim;

                newTapAnim.transform.eulerAngles = new Vector3(0, 0, tapZAngle);
            }

            if (useOutline)
            {
                NicerOutline newOutline = uiElement.gameObject.AddComponent<NicerOutline>();
                // Without a colour the outline is black.
                newOutline.effectColor = outlineColor == null ? Color.black : outlineColor.Value;
                newAllotment.outlined = true;

                // Radius r offsets the outline by (r, -r), so 3 gives (3, -3) and the default 0
                // gives no offset.
                newOutline.effectDistance = new Vector2(outlineRadius, -outlineRadius);

                if (animateOutline)
                {
                    // Added after the colour is set, and the animator reads that colour's RGB in
                    // its Start.
                    newOutline.gameObject.AddComponent<OutlineAnimator>();
                    newAllotment.outlineAnimated = true;
                }
            }

            // SetParent keeps world position and scale, which changes localScale under a
            // differently scaled parent. Restoring the saved value keeps the element's local
            // scale.
            uiElementsRectTransform.localScale = newAllotment.localScale;
        }
    }

    public void ClearAllot(UIManagebleElement uiElement)                                                    //Function move UIManagebleElement back to native parent
    {
        // Matched by transform, the same key AllotUIElement uses. An element that was never moved
        // is ignored.
        UIAllotment needAllotment = movedUI.Find(x => x.currentObject == uiElement.transform);

        if (needAllotment != null)
        {
            needAllotment.currentObject.parent = needAllotment.parent;                                  //Clear object in hierarchy with a save of his hierarchy settings
            // Restores the element's old draw order among its siblings.
            needAllotment.currentObject.SetSiblingIndex(needAllotment.siblingIndex);

            if (needAllotment.arrowAnim != null)                                                        //Destroy anim
                Destroy(needAllotment.arrowAnim.gameObject);
            if (needAllotment.tapAnim != null)                                                          //Destroy anim
                Destroy(needAllotment.tapAnim.gameObject);

            if (needAllotment.outlined)
            {
                if (needAllotment.outlineAnimated)
                    Destroy(needAllotment.currentObject.GetComponent<OutlineAnimator>());
                Destroy(needAllotment.currentObject.GetComponent<NicerOutline>());
            }
            if (needAllotment.currentObject.localScale != needAllotment.localScale)                         //Set a local scale irrelevant of size to another
                needAllotment.currentObject.localScale = needAllotment.localScale;                      //parent in hierarchy

            movedUI.Remove(needAllotment);
        }
    }

    public void ClearAllots()
    {
        // Walks backwards because ClearAllot removes entries during the loop. An entry whose
        // object lacks UIManagebleElement cannot be cleared and stays, which the check below
        // reports.
        for (int i = movedUI.Count - 1; i >= 0; i--)
        {
            var buttonBuf = movedUI[i].currentObject.GetComponent<UIManagebleElement>();
            if (buttonBuf != null)
                ClearAllot(buttonBuf);
            else
                Debug.LogError(string.Format("There is no UIManagebleButton, attached to {0} and it is abnormally!", movedUI[i].currentObject.name));
        }

        if (movedUI.Count > 0)
            Debug.LogError("There are some elements after allotment clear and it is abnormally!");
    }

    /// <summary>
    /// Takes fractions of the screen. For example 0.5 and 0.25 on a 1920x1080 screen put the panel
    /// at (960, 270), then FitTextBox pulls overflowing edges in.
    /// </summary>
    public void SetTextBarPosition(float xPersentOfScreen, float yPercentOfScreen)
    {
        _panelUnderMessageBox.sizeDelta = _textPanelNativeSize;
        _panelUnderMessageBox.transform.position = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0);
        FitTextBox();
    }

    /// <summary>
    /// Any edge past its anchor (left or bottom below 0, right or top above 0) is pinned 5 units
    /// inside it. Only that edge moves, so the panel shrinks rather than shifts, for example an
    /// offsetMin.x of -20 becomes 5.
    /// </summary>
    private void FitTextBox()
    {
        if (_panelUnderMessageBox.offsetMin.x < 0)
        {
            float xOffset = 5;
            _panelUnderMessageBox.offsetMin = new Vector2(xOffset, _panelUnderMessageBox.offsetMin.y);
        }

        if (_panelUnderMessageBox.offsetMin.y < 0)
        {
            float yOffset = 5;
            _panelUnderMessageBox.offsetMin = new Vector2(_panelUnderMessageBox.offsetMin.x, yOffset);
        }

        if (_panelUnderMessageBox.offsetMax.x > 0)
        {
            float xOffset = -5;
            _panelUnderMessageBox.offsetMax = new Vector2(xOffset, _panelUnderMessageBox.offsetMax.y);
        }

        if (_panelUnderMessageBox.offsetMax.y > 0)
        {
            float yOffset = -5;
            _panelUnderMessageBox.offsetMax = new Vector2(_panelUnderMessageBox.offsetMax.x, yOffset);
        }
    }

    public void SetMessage(string message)
    {
        // The key is localised first. An empty result makes the panel background transparent;
        // otherwise it is opaque white.
        _tutorialMessage.text = XLocalization.Get(message);
        if (_tutorialMessage.text == string.Empty)
            _panelUnderMessageBox.GetComponent<Image>().color = new Color(1,1,1,0);
        else
            _panelUnderMessageBox.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    public void ClearMessage()
    {
        // Only the text is cleared. The panel keeps the alpha from the last SetMessage.
        _tutorialMessage.text = string.Empty;
    }

    public void AddCustomAnimation(RectTransform customAnimationPrefab, float xPersentOfScreen, float yPercentOfScreen)
    {
        // Positioned by screen fractions, as in SetTextBarPosition, and tracked for
        // ClearCustomAnimations.
        Vector3 animationPosition = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0);
        RectTransform newCustomAnimation = Instantiate(customAnimationPrefab.gameObject, animationPosition, Quaternion.identity, _fade).GetComponent<RectTransform>();

        customAnimations.Add(newCustomAnimation);
    }

    public void ClearCustomAnimations()
    {
        for (int i = customAnimations.Count - 1; i >= 0; i--)
            Destroy(customAnimations[i].gameObject);
        customAnimations.Clear();
    }

    public void AddTitle(UIElement uiToTitle, string titleText, bool inside = true)
    {
        // When inside is true, the title takes the element's size and sits over it. Otherwise it
        // keeps the prefab size and is raised by half of both heights, for example heights 100 and
        // 40 raise it by 70.
        RectTransform titledPanelsRectTr = GTAUIManager.Instance.UIElementToButton(uiToTitle).GetComponent<RectTransform>();
        RectTransform customTitle = Instantiate(_titlePrefab, titledPanelsRectTr.position, Quaternion.identity, _fade);

        if (inside)
        {
            customTitle.sizeDelta = new Vector2(titledPanelsRectTr.rect.width, titledPanelsRectTr.rect.height);
            customTitle.anchorMax = titledPanelsRectTr.anchorMax;
            customTitle.anchorMin = titledPanelsRectTr.anchorMin;
            customTitle.anchoredPosition = titledPanelsRectTr.anchoredPosition;
        }
        else
        {
            customTitle.anchorMax = titledPanelsRectTr.anchorMax;
            customTitle.anchorMin = titledPanelsRectTr.anchorMin;
            customTitle.anchoredPosition = titledPanelsRectTr.anchoredPosition + new Vector2(0, (titledPanelsRectTr.rect.height + customTitle.rect.height) / 2);
        }

        Text customTitleText = customTitle.GetComponent<Text>();
        // The title text is localised like the message.
        customTitleText.text = XLocalization.Get(titleText);
        customTitles.Add(customTitleText);
    }

    public void ClearTitles()
    {
        for (int i = customTitles.Count - 1; i >= 0; i--)
            Destroy(customTitles[i].gameObject);
        customTitles.Clear();
    }

    public Button AddButton(Button buttonPrefab, float xPersentOfScreen, float yPercentOfScreen)
    {
        Vector3 buttonPosition = new Vector3(Screen.width * xPersentOfScreen, Screen.height * yPercentOfScreen, 0);
        // Returns the spawned button to the caller and tracks it for ClearButtons.
        Button customButton = Instantiate(buttonPrefab.gameObject, buttonPosition, Quaternion.identity, _fade).GetComponent<Button>();

        customButtons.Add(customButton);
        return customButton;
    }

    public void ClearButtons()
    {
        for (int i = customButtons.Count - 1; i >= 0; i--)
            Destroy(customButtons[i].gameObject);
        customButtons.Clear();
    }

    public void HideElement(UIManagebleElement elementToHide)
    {
        elementToHide.gameObject.SetActive(false);
        // Hiding the same element twice records it twice; ClearHidingElements then just
        // reactivates it twice.
        hideElements.Add(elementToHide);
    }

    public void ClearHidingElements()
    {
        // Reactivates every recorded element, even one that was inactive before HideElement.
        foreach (var element in hideElements)
            element.gameObject.SetActive(true);
        hideElements.Clear();
    }

    public void ClearUI()
    {
        // Moved elements go back to their parents before the other overlay items under _fade are
        // destroyed.
        ClearAllots();
        ClearMessage();
        ClearCustomAnimations();
        ClearTitles();
        ClearButtons();
        ClearHidingElements();
    }
}
