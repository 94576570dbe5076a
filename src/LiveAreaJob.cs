/*
 * Completes the parent quest when the player leaves this trigger area, either on foot or in the
 * car the RCC camera follows. Optionally, the area is centred on the main camera's position at
 * Start.
 */
using UnityEngine;

public class LiveAreaJob : MonoBehaviour
{
  public bool startCenterInPlayerPos;

  private void Start()
  {
    if (this.startCenterInPlayerPos)
      this.transform.position = Camera.main.transform.position;
  }

  private void OnTriggerExit(Collider c)
  {
    // On-foot case: the leaving collider's root carries an enabled third-person control component.
    if (c.transform.root.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>() && c.transform.root.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>().enabled)
      this.GetComponentInParent<BaseQuest>().Completed(true);
    // Car case: the leaving collider's root must be the camera's playerCar, compared by instance
    // ID.
    if (!Camera.main.transform.root.GetComponent<RCC_Camera>() || !Camera.main.transform.root.GetComponent<RCC_Camera>().enabled || (Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar == null || Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() != c.transform.root.GetInstanceID()))
      return;
    this.GetComponentInParent<BaseQuest>().Completed(true);
  }
}
