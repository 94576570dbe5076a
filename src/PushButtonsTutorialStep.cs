/*
 * Tutorial step that highlights the listed elements and counts clicks on those of type Button.
 * Once the total reaches pushCount, it removes its listeners, clears the tutorial UI and asks the
 * ShortTutorial for the next step. Clicks on any listed button add to one shared count.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushButtonsTutorialStep : ShortTutorialStep
{
    [SerializeField]
    public List<UIElement> buttonsToPush = new List<UIElement>();
    [SerializeField]
    public AllotmentSettings[] allotmentSettings = new AllotmentSettings[0];
    public Vector2 UIMessageBoxPosition = Vector2.zero;
    public int pushCount = 1;
    int currentPushCount = 0;

    protected virtual void Start()
    {
        _tutorialUI.SetMessage(_message);
        _tutorialUI.SetTextBarPosition(UIMessageBoxPosition.x, UIMessageBoxPosition.y);

        for (int i = 0; i < buttonsToPush.Count; i++)
        {
            UIManagebleElement button = UIChanger.Instance.GetButtonByType(buttonsToPush[i]);
            _tutorialUI.AllotUIElement(button, allotmentSettings[i].useArrow, allotmentSettings[i].arrowZRotation,
                allotmentSettings[i].useTap, allotmentSettings[i].tapZRotation,
                allotmentSettings[i].useOutline, allotmentSettings[i].outlineColor, allotmentSettings[i].outlineRadius,
                allotmentSettings[i].animateOutline);
            // Non-Button elements are highlighted but cannot advance the step.
            if (button.type == UIElementType.Button)
                button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(CountUp);
        }
    }

    protected virtual void CountUp()
    {
        currentPushCount++;
        // With pushCount 2, the first click leaves the count at 1 and the second ends the step.
        if (currentPushCount >= pushCount)
            EndTutorialStep();
    }

    public virtual void EndTutorialStep()
    {
        foreach (UIElement element in buttonsToPush)
            UIChanger.Instance.GetButtonByType(element).GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(CountUp);
        _tutorialUI.ClearUI();

        _tutorial.NextStep();
    }
}
