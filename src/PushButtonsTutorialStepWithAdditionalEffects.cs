/*
 * Adds extra tutorial UI on top of the button-pushing step: buttons spawned from prefabs at screen
 * positions, titles attached to existing elements, and custom animation prefabs. Each prefab or
 * element array is paired by index with its settings array, which therefore needs at least as many
 * entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PushButtonsTutorialStepWithAdditionalEffects : PushButtonsTutorialStep
{
    [SerializeField]
    public Button[] buttonToAddPrefabs = new Button[0];
    [SerializeField]
    public ButtonSettings[] buttonSettings = new ButtonSettings[0];
    [SerializeField]
    public UIElement[] elementsToAddTitle = new UIElement[0];
    [SerializeField]
    public TitleSettings[] titleSettings = new TitleSettings[0];
    [SerializeField]
    public RectTransform[] animationToAddPrefabs = new RectTransform[0];
    [SerializeField]
    public PositionSettings[] animationSettings = new PositionSettings[0];

    protected override void Start()
    {
        // Base setup runs first, so the message, highlights and click counting exist before the
        // extras are added.
        base.Start();

        for (int i = 0; i < buttonToAddPrefabs.Length; i++)
        {
            Button button = _tutorialUI.AddButton(buttonToAddPrefabs[i], buttonSettings[i].xPresentOfScreen, buttonSettings[i].yPresentOfScreen);
            // Such a button ends the step directly, alongside the push counter.
            if (buttonSettings[i].endOnClick)
                button.onClick.AddListener(EndTutorialStep);
        }

        for (int i = 0; i < elementsToAddTitle.Length; i++)
            _tutorialUI.AddTitle(elementsToAddTitle[i], titleSettings[i].titleText, titleSettings[i].inside);

        for (int i = 0; i < animationToAddPrefabs.Length; i++)
            _tutorialUI.AddCustomAnimation(animationToAddPrefabs[i], animationSettings[i].xPresentOfScreen, animationSettings[i].yPresentOfScreen);
    }

    [Serializable]
    public class ButtonSettings : PositionSettings
    {
        public bool endOnClick = true;
    }
    [Serializable]
    public class TitleSettings
    {
        public string titleText = string.Empty;
        public bool inside = false;
    }
    /// <summary>
    /// Screen position for spawned prefabs; ButtonSettings extends it with endOnClick.
    /// </summary>
    [Serializable]
    public class PositionSettings
    {
        public float xPresentOfScreen = 0;
        public float yPresentOfScreen = 0;
    }
}
