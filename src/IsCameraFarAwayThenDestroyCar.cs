/*
 * Disables its object once the main camera is 70 units or more away, checking every 5 seconds.
 * While afterQuestComplete is set, checks wait until the quest system raises OnQuestCompleted,
 * whose handler clears the flag.
 */
using UnityEngine;

public class IsCameraFarAwayThenDestroyCar : MonoBehaviour {

    public bool afterQuestComplete;
    Transform m_transformCamera;
    float lastTime;
	
	void OnEnable()
    {
        if (afterQuestComplete) GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        if (afterQuestComplete) GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void Update()
    {
        if (afterQuestComplete) return;
        lastTime += Time.deltaTime;
        if (lastTime >= 5f)
        {
            lastTime = 0f;
            // The first due check only caches the camera and returns, so the earliest distance
            // test comes about 10 seconds in.
            if (m_transformCamera == null) {m_transformCamera = Camera.main.transform; return;}
            if (m_transformCamera == null) return;
            if (Vector3.Distance(transform.position, m_transformCamera.position) >= 70)
                transform.gameObject.SetActive(false);
        }
    }

    void QuestComplete(bool state) => afterQuestComplete = false;
}
