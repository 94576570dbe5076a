/*
 * Tutorial step that shows its message box, highlights each listed UI element and finishes on the
 * next left mouse press anywhere. It clears the tutorial UI before the ShortTutorial moves on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PushAnywhereTutorialStep : ShortTutorialStep 
{
    [SerializeField]
    public List<UIElement> buttonsToAllot = new List<UIElement>();
    [SerializeField]
    public AllotmentSettings[] allotmentSettings = new AllotmentSettings[0];

    public Vector2 UIMessageBoxPosition = Vector2.zero;

    protected virtual void Start () 
	{
        _tutorialUI.SetMessage(_message);
        _tutorialUI.SetTextBarPosition(UIMessageBoxPosition.x, UIMessageBoxPosition.y);

        // allotmentSettings is read at the same index, so it needs an entry for each element.
        for (int i = 0; i < buttonsToAllot.Count; i++)
        {
            UIManagebleElement button = UIChanger.Instance.GetButtonByType(buttonsToAllot[i]);
            _tutorialUI.AllotUIElement(button, allotmentSettings[i].useArrow, allotmentSettings[i].arrowZRotation,
                allotmentSettings[i].useTap, allotmentSettings[i].tapZRotation,
                allotmentSettings[i].useOutline, allotmentSettings[i].outlineColor, allotmentSettings[i].outlineRadius, 
                allotmentSettings[i].animateOutline);
        }
    }
	
	protected virtual void Update ()
    {
        // Update still runs while ShortTutorial holds Time.timeScale at 0, so this press is still
        // detected.
        if (Input.GetMouseButtonDown(0))
            EndTutorialStep();
	}

    public virtual void EndTutorialStep()
    {
        _tutorialUI.ClearUI();

        _tutorial.NextStep();
    }
}
