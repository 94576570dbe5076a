/*
 * Guides the player to get into this car and drive it to nextPoint. While the RCC camera follows
 * this car, the map marker points at nextPoint; otherwise it points at the car itself. Once the
 * car is within 5 units of nextPoint, the quest completes and this component removes itself.
 */
using UnityEngine;

public class SitInCar : MonoBehaviour
{
  public Transform nextPoint;

  private void Awake()
  {
    // Unparenting keeps the car at its world position, no longer moving with its former parent.
    this.transform.SetParent(null);
  }

  private void Update()
  {
    if (this.GetComponent<IndicateObjOnMap>() && Camera.main.transform.root.GetComponent<RCC_Camera>() && (Camera.main.transform.root.GetComponent<RCC_Camera>().enabled && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null) && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == this.transform.GetInstanceID())
      this.GetComponent<IndicateObjOnMap>().externalTarget = this.nextPoint;
    else if (this.GetComponent<IndicateObjOnMap>())
      this.GetComponent<IndicateObjOnMap>().externalTarget = this.transform;
    // Distance is measured from this object's transform, e.g. 4.9 units away completes and 5.0
    // does not.
    if (Vector3.Distance(this.nextPoint.position, this.transform.position) >= 5.0)
      return;
    Object.FindObjectOfType<BaseQuest>().Completed(true);
    Object.Destroy(this.GetComponent<SitInCar>());
  }
}
