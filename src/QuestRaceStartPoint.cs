/*
 * Starts a race when the car followed by the RCC camera enters this trigger. The first such entry
 * hides this point's map marker and shows and enables the finish point. It then spawns an
 * AI-driven rival here, aimed at the finish, and publishes it through the static carEnemInst that
 * QuestRaceFinishPoint reads. This component removes itself three seconds later.
 */
using UnityEngine;

public class QuestRaceStartPoint : MonoBehaviour
{
  public Transform enemieCarPref;
  public Transform finish_point;
  /// <summary>
  /// Static, holding the latest spawned rival; a later race start overwrites it.
  /// </summary>
  public static Transform carEnemInst;
  private bool isStarted;

  private void Start()
  {
    this.isStarted = false;
  }

  private void OnTriggerEnter(Collider c)
  {
    // isStarted blocks a second spawn during the three seconds before the component is destroyed.
    if (this.isStarted || !Camera.main.transform.root.GetComponent<RCC_Camera>() || (!Camera.main.transform.root.GetComponent<RCC_Camera>().enabled || Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar == null || Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() != c.transform.root.GetInstanceID()))
      return;
    this.isStarted = true;
    this.GetComponent<IndicateObjOnMap>().enabled = false;
    this.finish_point.GetComponent<IndicateObjOnMap>().enabled = true;
    this.finish_point.GetComponent<Collider>().enabled = true;
    Transform enemyCar = Object.Instantiate<Transform>(this.enemieCarPref, this.transform.position, this.transform.rotation);
    RCC_AICarController aiController = enemyCar.gameObject.AddComponent<RCC_AICarController>();
    RCC_CarControllerV3 carController = enemyCar.gameObject.GetComponent<RCC_CarControllerV3>();
    carController.canControl = true;
    aiController.limitSpeed = true;
    aiController.maximumSpeed = 100f;
    aiController.nextWaypointPassRadius = 3;
    aiController.sideRayLength = 3;
    aiController.tightRayLength = 5;
    aiController.wideRayLength = 5;
    aiController.SetTarget(this.finish_point);
    // The engine coroutine runs on this component, which is destroyed three seconds later.
    if (!carController.engineRunning)
      this.StartCoroutine(carController.StartEngine());
    // Gives the rival an initial velocity of 3 units per second along its forward axis.
    enemyCar.GetComponent<Rigidbody>().velocity = enemyCar.forward * 3f;
    QuestRaceStartPoint.carEnemInst = enemyCar;
    Object.Destroy(this, 3f);
  }
}
