/*
 * Decides a race at the finish trigger. If the car followed by the RCC camera arrives, the rival
 * from QuestRaceStartPoint is removed and the quest succeeds. If that rival arrives, it is removed
 * and the quest fails. Identity is checked by comparing root instance IDs.
 */
using UnityEngine;

public class QuestRaceFinishPoint : MonoBehaviour
{
  private void Start()
  {
  }

  private void OnTriggerEnter(Collider c)
  {
    if (Camera.main.transform.root.GetComponent<RCC_Camera>() && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled && (Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID()))
    {
      if (QuestRaceStartPoint.carEnemInst)
        Object.Destroy(QuestRaceStartPoint.carEnemInst.gameObject);
      Object.FindObjectOfType<BaseQuest>().Completed(true);
    }
    // Guarded by carEnemInst being set, so with no spawned rival only the player branch can fire.
    if (!QuestRaceStartPoint.carEnemInst || c.transform.root.GetInstanceID() != QuestRaceStartPoint.carEnemInst.GetInstanceID())
      return;
    if (QuestRaceStartPoint.carEnemInst)
      Object.Destroy(QuestRaceStartPoint.carEnemInst.gameObject);
    Object.FindObjectOfType<BaseQuest>().Completed(false);
  }
}
