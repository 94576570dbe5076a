// Stand-in for UnityEngine.AI (Unity engine) on a flat, open world: every point is on the NavMesh,
// SamplePosition finds the point itself, carving NavMeshObstacles cut the only edges (FindClosestEdge),
// CalculatePath gives a straight path, and a NavMeshAgent steers toward its destination (desiredVelocity) and
// moves its transform there at its speed.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public int GetCornersNonAlloc(Vector3[] results) { int n = Math.Min(results.Length, m_Corners.Length); Array.Copy(m_Corners, results, n); return n; }
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static float avoidancePredictionTime { get; set; } = 2f;

        /// <summary>
        /// Every point counts as on the NavMesh here, so this is always true and hands back the
        /// source point itself. Unity returns false when no NavMesh lies within maxDistance, and
        /// otherwise snaps to the nearest NavMesh point.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }

        /// <summary>
        /// This always gives a two-corner straight line marked complete, whatever lies between.
        /// Unity's path follows the baked mesh and can come back partial or invalid.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>The open world's only edges are the rims of the holes that carving NavMeshObstacles cut (a
        /// block of houses and pavement beside the road): the nearest point of such a footprint, at the source's
        /// height, the normal pointing out of the hole. No carving obstacle: no edge.</summary>
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.zero, distance = float.PositiveInfinity, hit = false };
            foreach (NavMeshObstacle o in Object.FindObjectsOfType<NavMeshObstacle>())
            {
                if (!o.carving || !o.enabled) continue;
                Vector3 l = o.transform.InverseTransformPoint(sourcePosition) - o.center, e = o.size * 0.5f;
                Vector3 p = new Vector3(Mathf.Clamp(l.x, -e.x, e.x), l.y, Mathf.Clamp(l.z, -e.z, e.z)), n;
                if (p.x != l.x || p.z != l.z) n = new Vector3(l.x - p.x, 0f, l.z - p.z);
                else if (e.x - Mathf.Abs(l.x) < e.z - Mathf.Abs(l.z)) { p.x = Mathf.Sign(l.x) * e.x; n = new Vector3(p.x, 0f, 0f); }
                else { p.z = Mathf.Sign(l.z) * e.z; n = new Vector3(0f, 0f, p.z); }
                Vector3 world = o.transform.TransformPoint(p + o.center), wn = o.transform.TransformDirection(n);
                float d = Vector3.Distance(world, sourcePosition);
                if (d >= hit.distance) continue;
                wn.y = 0f;
                hit = new NavMeshHit { position = world, normal = wn.normalized, distance = d, mask = 1, hit = true };
            }
            return hit.hit;
        }

        /// <summary>
        /// This never reports a hit, so the line always counts as clear. Unity returns true when a
        /// NavMesh edge cuts the line before it reaches the target.
        /// </summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), hit = false };
            return false;
        }

        /// <summary>
        /// Any name other than these three gives 3 here; Unity returns -1 for an area name it does
        /// not know.
        /// </summary>
        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : 3; }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public int agentTypeID { get; set; }
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool m_HasPath;
        [NonSerialized] bool m_Stopped;
        [NonSerialized] Vector3 m_Velocity;
        [NonSerialized] Vector3 m_NextPosition;
        [NonSerialized] bool m_NextSet;

        public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        public bool isPathStale { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return m_HasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }
        public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 nextPosition { get { return m_NextSet ? m_NextPosition : transform.position; } set { m_NextPosition = value; m_NextSet = true; } }
        public Vector3 steeringTarget { get { return destination; } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(Flat(transform.position), Flat(m_Destination)) : 0f; } }
        public NavMeshPath path
        {
            get { NavMeshPath p = new NavMeshPath(); if (m_HasPath) NavMesh.CalculatePath(transform.position, m_Destination, areaMask, p); return p; }
            set { if (value != null && value.m_Corners.Length > 0) SetDestination(value.m_Corners[value.m_Corners.Length - 1]); }
        }

        /// <summary>Toward the destination at full speed until inside the stopping distance.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || m_Stopped) return Vector3.zero;
                Vector3 d = Flat(m_Destination) - Flat(transform.position);
                float dist = d.magnitude;
                if (dist <= Mathf.Max(stoppingDistance, 0.01f)) return Vector3.zero;
                float v = speed;
                if (autoBraking && dist < speed * 0.5f) v = speed * dist / (speed * 0.5f);
                return d / dist * v;
            }
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }
        public bool SetPath(NavMeshPath p) { path = p; return m_HasPath; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, p); }
        public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
        public void Stop() { m_Stopped = true; m_Velocity = Vector3.zero; }
        public void Resume() { m_Stopped = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_NextSet = false; return true; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position, distance = maxDistance }; return false; }
        public bool FindClosestEdge(out NavMeshHit hit) { return NavMesh.FindClosestEdge(transform.position, out hit, areaMask); }

        internal override bool WantsEngineUpdate { get { return true; } }
        internal override void EngineUpdate()
        {
            // Velocity jumps straight to the desired velocity, with no acceleration and no
            // avoidance between agents; Unity's agent applies both.
            m_Velocity = desiredVelocity;
            Vector3 step = m_Velocity * Time.deltaTime;
            if (m_HasPath)
            {
                float rest = remainingDistance;
                if (step.magnitude > rest) step = step.normalized * rest;
            }
            Vector3 next = transform.position + step;
            m_NextPosition = next;
            m_NextSet = true;
            if (updatePosition) { transform.position = next; m_NextSet = false; }
            if (updateRotation && step.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(step), angularSpeed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
    }
}
