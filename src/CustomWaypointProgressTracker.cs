using UnityEngine;

/// <summary>
/// Keeps a target Transform on the circuit a little ahead of this object, so the object can
/// steer toward it (CutsceneTweenPosition looks at it and moves forward). Progress along the
/// circuit grows as the object moves on past its progress point.
/// </summary>
public class CustomWaypointProgressTracker : MonoBehaviour
{
    public CustomWaypointCircuit circuit;
    public Transform target;

    /// <summary>
    /// How far along the route, past the progress point, the target is put.
    /// </summary>
    public float lookAheadDistance = 5f;

    private float _progressDistance;

    void Start()
    {
        if (target == null)
            target = new GameObject(name + " Waypoint Target").transform;
        _progressDistance = 0;
        UpdateTarget();
    }

    void Update()
    {
        if (circuit == null || target == null)
            return;

        // Movement of the object along the route's direction at the progress point counts as
        // progress; moving backwards never undoes it.
        Vector3 progressPoint = circuit.GetRoutePosition(_progressDistance);
        Vector3 progressDelta = transform.position - progressPoint;
        float along = Vector3.Dot(progressDelta, circuit.GetRouteDirection(_progressDistance));
        if (along > 0)
            _progressDistance += along;

        UpdateTarget();
    }

    void UpdateTarget()
    {
        if (circuit == null || target == null)
            return;
        target.position = circuit.GetRoutePosition(_progressDistance + lookAheadDistance);
    }
}
