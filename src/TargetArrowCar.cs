/*
 * Puts a marker over this car on Start. Without destroyIsQuestComplete the component removes
 * itself and leaves the marker in place. With it, the whole car is destroyed on the next quest
 * completion, whatever its result.
 */
using UnityEngine;

public class TargetArrowCar : MonoBehaviour
{
    public JoinArrow.ColorArrow type;
    public bool destroyIsQuestComplete;

    public bool isBigCar = true;

    void Start()
    {
        JoinArrow.TargetArrowCar(this.gameObject, type, isBigCar);

        if (!destroyIsQuestComplete)
            Destroy(this);
    }

    void OnEnable()
    {
        if (destroyIsQuestComplete)
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        if (destroyIsQuestComplete)
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    private void QuestComplete(bool result)
    {
        Destroy(gameObject);
    }
}
