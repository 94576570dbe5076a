/*
 * Builds a graph of waypoints where each one lists its outgoing neighbours, and GetNext picks the
 * next stop at random. The Clone menu command copies a waypoint, adds the copy as an outgoing link
 * and makes it a sibling in the hierarchy. In edit mode only, gizmos draw each waypoint as a cube
 * and each link as a line with a small blue cube marking its target end.
 */
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class CarWayPoint : MonoBehaviour
{
    public List<CarWayPoint> list_otm = new List<CarWayPoint>();

    public List<CarWayPoint> _previousWaypoints = new List<CarWayPoint>();

    public Mark mark;

    public enum Mark
    {
        none,
        upper,
        down,
        left,
        right
    }

    [ContextMenu("Clone")]
    void CloneWaypoint()
    {
        CarWayPoint newWaypoint = Instantiate<CarWayPoint>(this,transform.position, transform.rotation);
       
        // Instantiate copies the source's link list, so the clone's list is cleared to start it
        // with no outgoing links.
        newWaypoint.list_otm.Clear();
        list_otm.Add(newWaypoint);
        newWaypoint.transform.SetParent(transform.parent);
        newWaypoint.gameObject.name = "Waypoint";
    }


    void OnDrawGizmos()
    {
        if (Application.isPlaying == true)
            return;

        Gizmos.color = new Color(1, 1, 1, .5f);
        Gizmos.DrawCube(transform.position, Vector3.one * 5);
        if (list_otm.Count > 0)
            for (int i = 0; i < list_otm.Count; i++)
            {
                // A null entry ends drawing, so links after it are not shown.
                if (list_otm[i] == null)
                    return;
                Gizmos.color = Color.green;
                Vector3 draw_from_point = transform.position + Vector3.up;
                Vector3 draw_to_point = list_otm[i].transform.position + Vector3.up;
                Gizmos.DrawLine(draw_from_point, draw_to_point);
                Gizmos.color = Color.blue;
                Vector3 dir = draw_to_point - draw_from_point;
                float magnitude = dir.magnitude;
                Vector3 dirNormailized = dir / magnitude;
                // The marker sits 3 units back from the target along the link.
                Gizmos.DrawCube(draw_to_point - dirNormailized * 3, Vector3.one);

            }
    }

    public CarWayPoint GetNext()
    {
        // With no links, the waypoint returns itself. Otherwise, the integer Random.Range excludes
        // its upper bound, so with 3 links it returns index 0, 1 or 2.
        if (list_otm == null)
            return this;
        else if (list_otm.Count <= 0)
            return this;
        else
            return list_otm[Random.Range(0, list_otm.Count)];
    }

}
