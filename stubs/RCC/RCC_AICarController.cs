// Stand-in for RCC_AICarController (Realistic Car Controller asset): drives its car toward a target
// Transform, or along the waypoints of an RCC_AIWaypointsContainer, by feeding the car's gas, brake and
// steer inputs; short rays ahead and to the sides brake or steer away from obstacles.
using System;
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
public class RCC_AICarController : MonoBehaviour
{
    /// <summary>When set (with waypoints), the car follows its waypoints in a loop; target is the current one.</summary>
    public RCC_AIWaypointsContainer waypointsContainer;
    public int currentWaypoint;
    /// <summary>Where the car drives. Set by code (SetTarget or assignment), not by the scene.</summary>
    [NonSerialized]
    public Transform target;

    public bool limitSpeed;
    /// <summary>km/h, used when limitSpeed is on.</summary>
    public float maximumSpeed = 100f;
    /// <summary>A waypoint closer than this counts as passed; a lone target closer than this is reached.</summary>
    public float nextWaypointPassRadius = 10f;
    public float wideRayLength = 20f;
    public float tightRayLength = 20f;
    public float sideRayLength = 3f;

    const float WideRayAngle = 25f;
    RCC_CarControllerV3 carController;

    void Awake()
    {
        carController = GetComponent<RCC_CarControllerV3>();
    }

    void OnEnable()
    {
        if (carController)
            carController.AIController = true;
    }

    void OnDisable()
    {
        if (!carController)
            return;
        carController.AIController = false;
        carController.gasInput = 0f;
        carController.steerInput = 0f;
    }

    /// <summary>Chase this Transform instead of following waypoints.</summary>
    public void SetTarget(Transform newTarget)
    {
        waypointsContainer = null;
        target = newTarget;
    }

    void FixedUpdate()
    {
        if (!carController)
            return;

        bool followingWaypoints = waypointsContainer && waypointsContainer.waypoints.Count > 0;
        if (followingWaypoints)
        {
            int count = waypointsContainer.waypoints.Count;
            currentWaypoint = ((currentWaypoint % count) + count) % count;
            target = waypointsContainer.waypoints[currentWaypoint];
            if (target && FlatDistance(target.position) < nextWaypointPassRadius)
            {
                currentWaypoint = (currentWaypoint + 1) % count;
                target = waypointsContainer.waypoints[currentWaypoint];
            }
        }

        if (!target)
        {
            Feed(0f, 1f, 0f);
            return;
        }

        Vector3 local = transform.InverseTransformPoint(target.position);
        float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
        float steer = Mathf.Clamp(angle / Mathf.Max(carController.steerAngle, 1f), -1f, 1f);
        float gas = 1f;
        float brake = 0f;

        if (limitSpeed && carController.speed > maximumSpeed)
            gas = 0f;

        // Slow down for sharp turns.
        if (Mathf.Abs(angle) > 45f && carController.speed > 40f)
        {
            gas = 0f;
            brake = 0.5f;
        }

        // A lone target: come in slowly (km/h no more than twice the metres left) and stop there.
        if (!followingWaypoints)
        {
            float distance = FlatDistance(target.position);
            if (distance < nextWaypointPassRadius || carController.speed > 2f * distance)
            {
                gas = 0f;
                brake = 1f;
            }
        }

        if (Blocked(transform.forward, tightRayLength))
        {
            gas = 0f;
            brake = 1f;
        }
        else
        {
            if (Blocked(Quaternion.AngleAxis(-WideRayAngle, Vector3.up) * transform.forward, wideRayLength)) steer += 0.5f;
            if (Blocked(Quaternion.AngleAxis(WideRayAngle, Vector3.up) * transform.forward, wideRayLength)) steer -= 0.5f;
            if (Blocked(-transform.right, sideRayLength)) steer += 0.5f;
            if (Blocked(transform.right, sideRayLength)) steer -= 0.5f;
        }

        Feed(gas, brake, Mathf.Clamp(steer, -1f, 1f));
    }

    void Feed(float gas, float brake, float steer)
    {
        // Braking at a standstill would back the car up: the AI only stops.
        if (carController.speed < 1f)
            brake = 0f;
        carController.gasInput = gas;
        carController.brakeInput = brake;
        carController.steerInput = steer;
    }

    float FlatDistance(Vector3 point)
    {
        Vector3 d = point - transform.position;
        d.y = 0f;
        return d.magnitude;
    }

    /// <summary>True when a solid collider that is not part of this car or its target lies within length along dir.</summary>
    bool Blocked(Vector3 dir, float length)
    {
        if (length <= 0f)
            return false;
        foreach (RaycastHit hit in Physics.RaycastAll(transform.position + Vector3.up * 0.5f, dir, length))
        {
            if (!hit.collider || hit.collider.isTrigger)
                continue;
            Transform root = hit.collider.transform.root;
            if (root == transform.root || (target && root == target.root))
                continue;
            return true;
        }
        return false;
    }
}
