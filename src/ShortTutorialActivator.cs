/*
 * The base activator. Each frame it removes itself once the tutorial is recorded as done;
 * otherwise it asks the controller to start when ready and Condition both hold. activated stays
 * false while the controller refuses, so the request repeats every frame. The base becomes ready
 * on a level-up event.
 */
using UnityEngine;

public class ShortTutorialActivator : MonoBehaviour
{
    [SerializeField]
    protected ShortTutorialType _tutorialType;
    protected FirstExpirienceController FEC;
    protected bool ready;
    protected bool activated;

    protected virtual void Awake()
    {
        FEC = FindObjectOfType<FirstExpirienceController>();
        // Readiness comes from the first level-up event, and the level number is ignored.
        AchievementsManager.OnLevelUp += SetReady;
    }

    protected virtual void Update()
    {
        if (FEC.GetProgress(_tutorialType))
            Destroy(this);

        if (ready && !activated && Condition())
            activated = FEC.StartTutorial(_tutorialType);
    }

    protected virtual bool Condition() {
        // Accepts the mini-map, fight and in-car panel states and rejects every other state.
        if (GTAUIManager.Instance.UIType != UIPanelState.miniMap && GTAUIManager.Instance.UIType != UIPanelState.fight)
            return GTAUIManager.Instance.UIType == UIPanelState.inCar;
        return true;
    }

    private void SetReady(int level)
    {
        ready = true;
    }
}
