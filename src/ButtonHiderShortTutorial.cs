/*
 * On start, looks up the managed button for each listed UI element through the UI manager. It
 * hides each one through the sibling step's tutorial UI, which records it so ClearHidingElements
 * can show it again.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ShortTutorialStep))]
public class ButtonHiderShortTutorial : MonoBehaviour {
    private ShortTutorialStep shortTutorialStep;
    [SerializeField]
    private List<UIElement> elementsToHide = new List<UIElement>();

    void Start () {
        shortTutorialStep = GetComponent<ShortTutorialStep>();
        foreach (var element in elementsToHide)
        {
            UIManagebleElement uiMEType = GTAUIManager.Instance.UIElementToButton(element);
            shortTutorialStep._tutorialUI.HideElement(uiMEType);
        }
    }
}
