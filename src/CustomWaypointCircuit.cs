using UnityEngine;

/// <summary>
/// A closed route through waypoints: the last point leads back to the first. The points are the
/// waypoints array when it is filled, otherwise this object's children in order. Positions along
/// the route are looked up by distance travelled from the first point, wrapping round the loop.
/// </summary>
public class CustomWaypointCircuit : MonoBehaviour
{
    public Transform[] waypoints;

    /// <summary>
    /// Runs on every lookup; the children are taken once, when the array is still empty.
    /// </summary>
    void TakeChildren()
    {
        if (waypoints == null || waypoints.Length == 0)
        {
            waypoints = new Transform[transform.childCount];
            for (int i = 0; i < waypoints.Length; i++)
                waypoints[i] = transform.GetChild(i);
        }
    }

    /// <summary>
    /// Length of the whole loop, back to the first point included.
    /// </summary>
    public float Length
    {
        get
        {
            TakeChildren();
            float length = 0;
            for (int i = 0; i < waypoints.Length; i++)
                length += Vector3.Distance(waypoints[i].position, waypoints[(i + 1) % waypoints.Length].position);
            return length;
        }
    }

    /// <summary>
    /// The point at that distance along the loop. Without waypoints it is this object's position.
    /// </summary>
    public Vector3 GetRoutePosition(float distance)
    {
        TakeChildren();
        if (waypoints == null || waypoints.Length == 0)
            return transform.position;
        float length = Length;
        if (length <= 0)
            return waypoints[0].position;

        distance = Mathf.Repeat(distance, length);
        for (int i = 0; i < waypoints.Length; i++)
        {
            Vector3 from = waypoints[i].position;
            Vector3 to = waypoints[(i + 1) % waypoints.Length].position;
            float segment = Vector3.Distance(from, to);
            if (distance <= segment)
                return segment > 0 ? Vector3.Lerp(from, to, distance / segment) : from;
            distance -= segment;
        }
        return waypoints[0].position;
    }

    /// <summary>
    /// Direction of travel at that distance along the loop (zero without a route).
    /// </summary>
    public Vector3 GetRouteDirection(float distance)
    {
        Vector3 ahead = GetRoutePosition(distance + 0.1f) - GetRoutePosition(distance);
        return ahead.normalized;
    }
}
