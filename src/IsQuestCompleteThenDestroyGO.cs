/*
 * Destroys its whole GameObject when any quest completes, successfully or not, while it is
 * enabled.
 */
using UnityEngine;

public class IsQuestCompleteThenDestroyGO : MonoBehaviour {

    void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void QuestComplete(bool result)
    {
        Destroy(gameObject);
    }
}
