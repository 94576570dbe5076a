/*
 * Holds a tutorial step's action type and message, plus references to its tutorial and tutorial UI
 * that other code assigns through the properties. ButtonHiderShortTutorial reads the UI reference
 * in its Start.
 */
using UnityEngine;

public class ShortTutorialStep : MonoBehaviour
{
    private ShortTutorial tutorial;
    public ShortTutorial _tutorial
    {
        get { return tutorial; }
        set { tutorial = value; }
    }

    private ShortTutorialUI tutorialUI;
    public ShortTutorialUI _tutorialUI
    {
        get { return tutorialUI; }
        set { tutorialUI = value; }
    }

    [SerializeField]
    public ShortTutorialStepActionType _actionType;
    [SerializeField]
    protected string _message = string.Empty;
}
