/*
 * Starts its tutorial once the car-enter button is active and more than maxTime seconds have
 * passed since updating began. It removes itself once progress shows the tutorial is done.
 */
using UnityEngine;

public class EnterCarShortTutorial : ShortTutorialActivator
{
    private float time;
    [SerializeField]
    private float maxTime = 5f;

    protected override void Awake() {
        FEC = FindObjectOfType<FirstExpirienceController>();
        // Readiness is set straight away, and the base Awake is not called, so there is no
        // level-up subscription.
        ready = true;
    }

    protected override void Update()
    {
        // Time keeps counting while the button is hidden. With maxTime 5, the tutorial can fire on
        // the first frame the button shows after five seconds.
        time += Time.deltaTime;
        if (FEC.GetProgress(_tutorialType))
            Destroy(this);

        if (ready && !activated && Condition())
            activated = FEC.StartTutorial(_tutorialType);

    }

    protected override bool Condition()
    {
        bool result = false;

        if (GTAUIManager.Instance.UIElementToButton(UIElement.carEnterButton) != null)
            result = GTAUIManager.Instance.UIElementToButton(UIElement.carEnterButton).gameObject.activeSelf && time > maxTime;

        return result;
    }
}
