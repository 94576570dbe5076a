/*
 * Builds driving routes over the navmesh and finds spawn points on navmesh edges.
 * CalculatePathByRoads takes the navmesh path from the car to the target and splits long legs into
 * 15-unit steps. It moves each point toward the right side of the road through
 * FindRoadRightSidePosition and inserts a right-shifted midpoint between consecutive points.
 * OptimizePath then drops nearly collinear points and merges close ones. GetPointOnNavMeshEdge
 * rejects edge points inside a registered blocked area or under a collider. A temporary GameObject
 * serves as a probe whose forward direction defines "right" during path work.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class StaticDrivingByRoadsPathBuilder {
    /// <summary>
    /// Filled and emptied by AreaBlockedForSpawn components as they are enabled and disabled.
    /// </summary>
    private static List<Transform> areasBlockedForSpawn = new List<Transform>();
    public static List<Transform> AreasBlockedForSpawn {
        get { return areasBlockedForSpawn; }
    }
    /// <summary>
    /// Samples the navmesh within radius, snaps to the closest edge and outputs that point and its
    /// normal. Returns false if sampling or edge search fails, if the point is in a blocked area,
    /// or if something overhead is hit; the outputs stay zero only in the first two cases.
    /// </summary>
    public static bool GetPointOnNavMeshEdge(Vector3 centrForSearch, float radius, out Vector3 position, out Vector3 normal, int areaMask = NavMesh.AllAreas) {
        position = Vector3.zero;
        normal = Vector3.zero;
        NavMeshHit hit;
        if (NavMesh.SamplePosition(centrForSearch, out hit, radius, areaMask)) {
            if (NavMesh.FindClosestEdge(hit.position, out hit, areaMask)) {
                position = hit.position;
                normal = hit.normal;

                if (AreasBlockedForSpawn.Count > 0) {
                    foreach (var item in AreasBlockedForSpawn) {
                        var localPosition = item.InverseTransformPoint(position);
                        // Within ±0.5 on every local axis means inside the blocked transform's
                        // unit box, so the transform's scale sets the box size.
                        if (Mathf.Abs(localPosition.x) < 0.5f && Mathf.Abs(localPosition.y) < 0.5f && Mathf.Abs(localPosition.z) < 0.5f) {
                            return false;
                        }
                    }
                }

                // The ray starts 100 units above the point and stops 1 unit above it, so only
                // overhead colliders fail the test and the ground at the point is never reached.
                var passPhysics = Physics.Raycast(position + Vector3.up * 100, Vector3.down, 99);

                return !passPhysics;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns a navmesh point near a spot 1000 units from center, along dirrection or along a
    /// random horizontal direction when dirrection is zero. The point is lifted 2 units along the
    /// hit normal, and Vector3.zero is returned if nothing lies within 1000.
    /// </summary>
    public static Vector3 GetRandomTargetPosition(Vector3 center, Vector3 dirrection) {
        Vector3 distantFromNPC;
        if (dirrection == Vector3.zero) {
            distantFromNPC = center + new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f).normalized * 1000;
        }
        else {
            distantFromNPC = center + dirrection.normalized * 1000;
        }
        NavMeshHit hit;
        if (NavMesh.SamplePosition(distantFromNPC, out hit, 1000, NavMesh.AllAreas)) {
            return hit.position + hit.normal * 2;
        }
        return Vector3.zero;
    }

    public static bool CalculatePathByRoads(Transform carTransform, Vector3 target, out Vector3[] pathForDriving) {
        NavMeshHit targetNMHit;
        NavMeshHit npcNMHit;
        NavMeshPath navPath = new NavMeshPath();

        // Both ends are snapped to the navmesh within 100 units before the path is computed.
        NavMesh.SamplePosition(target, out targetNMHit, 100f, NavMesh.AllAreas);
        NavMesh.SamplePosition(carTransform.position, out npcNMHit, 100f, NavMesh.AllAreas);
        NavMesh.CalculatePath(npcNMHit.position, targetNMHit.position, NavMesh.AllAreas, navPath);

        // Probe transform reused for every right-side lookup; it is destroyed on both return
        // paths.
        Transform testTransform = new GameObject().transform;

        testTransform.position = npcNMHit.position;
        testTransform.forward = carTransform.forward;

        Vector3[] path = navPath.corners;

        Vector3 lastCarPosition = Vector3.zero;
        Vector3 rightSidePosition;

        List<Vector3> optimizePath = new List<Vector3>();
        optimizePath.AddRange(path);

        // enumerator tracks the slot after path[i+1] in optimizePath as points are inserted.
        // Example: a 40-unit leg gets points at 15 and 30, and a 30-unit leg gets only one at 15.
        int enumerator = 1;

        for (int i = 0; i < path.Length - 1; i++) {
            float distance = Vector3.Distance(path[i], path[i+1]);
            while (distance > 15) {
                distance -= 15;
                optimizePath.Insert(enumerator,optimizePath[enumerator-1] + (path[i + 1] - path[i]).normalized * 15);
                enumerator++;
            }
            enumerator++;
        }
        path = optimizePath.ToArray();

        for (int i = 0; i < path.Length; i++) {
            Vector3 carPosition = path[i];
            testTransform.position = carPosition;
            // The first point keeps the car's heading; later points face from the previous probe
            // position.
            if (lastCarPosition != Vector3.zero) {
                Vector3 malMoroz = carPosition - lastCarPosition;
                malMoroz.Normalize();
                testTransform.forward = malMoroz;
            }
            // The probe steps 2 units back before the lookup and the result is pushed 2 units
            // forward again, so the point keeps its place along the travel direction.
            testTransform.position -= testTransform.forward * 2;
            if (FindRoadRightSidePosition(testTransform, out rightSidePosition)) {
                path[i] = rightSidePosition + testTransform.forward * 2;
            }
            lastCarPosition = testTransform.position;
        }

        pathForDriving = path;

        if(pathForDriving.Length == 0) {
            MonoBehaviour.Destroy(testTransform.gameObject);
            return false;
        }

        // Room for each point plus one midpoint per gap, plus the raw target when it lies more
        // than 1 unit off the navmesh. Example: 3 points give 5 slots, or 6 with an off-mesh
        // target.
        int countPoints = pathForDriving.Length + pathForDriving.Length - 1;
        if (Vector3.Distance(target, targetNMHit.position) > 1) countPoints += 1;
        path = new Vector3[countPoints];
        int v = 0;

        for (int i = 0; i < path.Length; i++) {
            if (i == 0) {
                path[i] = pathForDriving[v];
                v++;

            }
            else if (i == path.Length - 1) {
                if (Vector3.Distance(target, targetNMHit.position) > 1)
                    path[i] = target;
                else
                    path[i] = pathForDriving[v];
                break;
            }
            else {
                Vector3 point = (pathForDriving[v] - pathForDriving[v - 1]).normalized;
                float distanceBetween = Vector3.Distance(pathForDriving[v], pathForDriving[v - 1]);
                // The midpoint sits 10 units past the previous point, or halfway when the gap is
                // under 20, and is then shifted right like the main points.
                path[i] = pathForDriving[v - 1] + point * Mathf.Clamp(10, 0, distanceBetween / 2);

                testTransform.position = path[i];
                testTransform.forward = point;
                if (FindRoadRightSidePosition(testTransform, out point)) {
                    path[i] = point;
                }
                // Each pass of this branch fills a midpoint and the next point, so i advances
                // twice.
                i++;
                path[i] = pathForDriving[v];
                v++;
            }
        }

        pathForDriving = OptimizePath(path);

        MonoBehaviour.Destroy(testTransform.gameObject);

        return true;
    }

    /// <summary>
    /// The first pass drops a middle point within 2 units of its neighbours' midpoint and steps
    /// back one so the new triple is checked again. The second pass merges pairs closer than 3
    /// units into their midpoint.
    /// </summary>
    private static Vector3[] OptimizePath(Vector3[] path) {
        List<Vector3> pathForOptimization = new List<Vector3>();
        pathForOptimization.AddRange(path);

        int i = 0;
        while (i < pathForOptimization.Count - 2) {
            Vector3 centr = pathForOptimization[i] + (pathForOptimization[i + 2] - pathForOptimization[i]) / 2;
            if ((pathForOptimization[i + 1] - centr).magnitude < 2) {
                pathForOptimization.RemoveAt(i + 1);
                if (i > 0) i--;
            }
            else {
                i++;
            }
        }

        for (i = 0; i < pathForOptimization.Count - 1; i++) {
            Vector3 line = pathForOptimization[i + 1] - pathForOptimization[i];
            if (line.magnitude < 3) {
                pathForOptimization[i] += line / 2;
                pathForOptimization.RemoveAt(i + 1);
            }
        }

        return pathForOptimization.ToArray();
    }

    /// <summary>
    /// Accepts the closest edge when its normal, in the probe's frame, has negative x, meaning it
    /// points toward the probe's left. Otherwise it samples 10 units to the right and retries from
    /// 1 unit left of there. The result is the edge moved 4*lineNum along its normal; on failure
    /// the output is the probe position and the method returns false.
    /// </summary>
    static bool FindRoadRightSidePosition(Transform carTransform, out Vector3 roadRightSide, int lineNum = 1) {
        NavMeshHit myNavHit;

        if (NavMesh.FindClosestEdge(carTransform.position, out myNavHit, NavMesh.AllAreas)) {
            Vector3 normal = carTransform.InverseTransformDirection(myNavHit.normal);
            if (normal.x < 0) {
                roadRightSide = myNavHit.position + myNavHit.normal * 4 * lineNum;
                return true;
            }
            else if (NavMesh.SamplePosition(carTransform.position + carTransform.right * 10, out myNavHit, 10, NavMesh.AllAreas)) {
                if (NavMesh.FindClosestEdge(myNavHit.position - carTransform.right, out myNavHit, NavMesh.AllAreas)) {
                    normal = carTransform.InverseTransformDirection(myNavHit.normal);
                    if (normal.x < 0) {
                        roadRightSide = myNavHit.position + myNavHit.normal * 4 * lineNum;
                        return true;
                    }
                    else {
                        roadRightSide = carTransform.position;
                        return false;
                    }
                }
                else {
                    roadRightSide = carTransform.position;
                    return false;
                }
            }

            else {
                roadRightSide = carTransform.position;
                return false;
            }
        }
        else {
            roadRightSide = carTransform.position;
            return false;
        }
    }
}
