using UnityEngine;

/// <summary>
/// Race finish: the player arriving first wins the quest, and the rival car arriving first fails
/// it.
/// </summary>
public class QuestRaceFinishPoint : MonoBehaviour
{
  private void Start()
  {
  }

  private void OnTriggerEnter(Collider c)
  {
    if ((bool) ((Object) Camera.main.transform.root.GetComponent<RCC_Camera>()) && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled && ((Object) Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != (Object) null && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID()))
    {
      // The rival is removed when the player wins, so the rival check below finds nothing and does
      // not also fail the quest.
      if ((bool) ((Object) QuestRaceStartPoint.carEnemInst))
        Object.Destroy((Object) QuestRaceStartPoint.carEnemInst.gameObject);
      Object.FindObjectOfType<BaseQuest>().Completed(true);
    }
    if (!(bool) ((Object) QuestRaceStartPoint.carEnemInst) || c.transform.root.GetInstanceID() != QuestRaceStartPoint.carEnemInst.GetInstanceID())
      return;
    if ((bool) ((Object) QuestRaceStartPoint.carEnemInst))
      Object.Destroy((Object) QuestRaceStartPoint.carEnemInst.gameObject);
    Object.FindObjectOfType<BaseQuest>().Completed(false);
  }
}
