/*
 * Becomes ready _delay seconds after Awake and starts its tutorial once the quest button is active
 * in the hierarchy.
 */
using UnityEngine;

public class GetQuestShortTutorialActivator : ShortTutorialActivator {
    [SerializeField]
    private float _delay = 1;

    protected override void Awake() {
        FEC = FindObjectOfType<FirstExpirienceController>();
        Invoke("SetReady", _delay);
    }

    protected override bool Condition() {
        bool result = false;
        UIManagebleElement questButton = GTAUIManager.Instance.UIElementToButton(UIElement.questButton);
        // Unity's bool check on an object also treats a destroyed button as missing.
        if (questButton)
            result = questButton.gameObject.activeInHierarchy;
        return result;
    }

    private void SetReady()
    {
        ready = true;
    }
}
