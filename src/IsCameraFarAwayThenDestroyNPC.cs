/*
 * Destroys its own game object once it is 40 units or more from the main camera, checking every 5
 * seconds. When afterQuestComplete is set, checking waits until the quest system raises
 * OnQuestCompleted, which clears the flag.
 */
using UnityEngine;

public class IsCameraFarAwayThenDestroyNPC : MonoBehaviour
{
    public bool afterQuestComplete;
    private Transform m_transformCamera;

    private void OnEnable()
    {
        // The subscription depends on the flag's value at enable time.
        if (afterQuestComplete)
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }
    private void OnDisable()
    {
        if (afterQuestComplete)
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    private float lastTime = 0f;
    private void Update()
    {
        if (afterQuestComplete) return;

        lastTime += Time.deltaTime;

        if (lastTime >= 5f)
        {
            lastTime = 0f;

            if (m_transformCamera == null)
            {
                // The first check only caches the camera, so the distance is first tested 5
                // seconds later.
                m_transformCamera = Camera.main.transform;
                return;
            }
            if (m_transformCamera == null) return;
            
            if (Vector3.Distance(transform.position, m_transformCamera.position) >= 40f)
                Destroy(gameObject);
        }
    }

    private void QuestComplete(bool state)
    {
        afterQuestComplete = false;
    }
}
