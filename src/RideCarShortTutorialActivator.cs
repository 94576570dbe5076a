/*
 * Is ready from Awake, with no level-up subscription, and starts its tutorial while the UI manager
 * reports the in-car panel state.
 */
using UnityEngine;

public class RideCarShortTutorialActivator : ShortTutorialActivator {
    protected override void Awake()
    {
        FEC = FindObjectOfType<FirstExpirienceController>();
        ready = true;
    }

    protected override bool Condition()
    {
        return GTAUIManager.Instance.UIType == UIPanelState.inCar;
    }
}
