/*
 * Spawns an AI car at a random CarWayPoint and completes this quest once that car is nearly
 * stopped near the camera. Start places the car facing the waypoint's first list_otm entry, adds
 * AI control aimed at the spawn waypoint, and gives it a forward push and a map marker. Update
 * checks speed and distance each frame. OnDestroy removes only the marker and leaves the car in
 * place.
 */
using UnityEngine;

public class StopTheCarJob : MonoBehaviour
{
  public Transform car;
  private Transform curJob;
  private Rigidbody rbCar;

  private void Start()
  {
    CarWayPoint[] wayPoints = Object.FindObjectsOfType<CarWayPoint>();
    // The int overload of Random.Range excludes the upper bound, so any index from 0 to Length-1
    // can be picked.
    CarWayPoint wayPoint = wayPoints[Random.Range(0, wayPoints.Length)];
    this.curJob = Object.Instantiate<Transform>(this.car, wayPoint.transform.position, new Quaternion());
    this.curJob.LookAt(wayPoint.list_otm[0].transform.position);
    RCC_AICarController aiController = this.curJob.gameObject.AddComponent<RCC_AICarController>();
    RCC_CarControllerV3 carController = this.curJob.gameObject.GetComponent<RCC_CarControllerV3>();
    carController.canControl = true;
    aiController.limitSpeed = true;
    aiController.maximumSpeed = 100f;
    aiController.nextWaypointPassRadius = 3;
    aiController.sideRayLength = 3;
    aiController.tightRayLength = 5;
    aiController.wideRayLength = 5;
    aiController.SetTarget(wayPoint.transform);
    if (!carController.engineRunning)
      this.StartCoroutine(carController.StartEngine());
    // Starts the car moving at 10 units per second along the direction it was turned to face.
    this.curJob.GetComponent<Rigidbody>().velocity = this.curJob.forward * 10f;
    this.curJob.gameObject.AddComponent<IndicateObjOnMap>();
    this.rbCar = this.curJob.GetComponent<Rigidbody>();
  }

  private void OnDestroy()
  {
    if (!this.curJob)
      return;
    Object.Destroy(this.curJob.gameObject.GetComponent<IndicateObjOnMap>());
  }

  private void Update()
  {
    // Both conditions must hold: speed under 0.5 and the car within 30 units of the main camera.
    // E.g. a car moving at 0.3 units per second, 20 units away, completes the quest.
    if (this.rbCar.velocity.magnitude >= 0.5 || Vector3.Distance(this.curJob.position, Camera.main.transform.position) >= 30.0)
      return;
    this.GetComponent<BaseQuest>().Completed(true);
    this.curJob.GetComponent<RCC_AICarController>().enabled = false;
    // The car is removed three seconds later, with its AI controller already off.
    Object.Destroy(this.curJob.gameObject, 3f);
  }
}
