// Stand-in for Unity's 3D physics (Unity engine), plainly: colliders are boxes (Box/Sphere/Capsule sizes,
// else a unit box) for the queries; a non-kinematic Rigidbody's velocity moves it each fixed step (no
// gravity, no collision response); trigger and collision messages are sent when colliders start, keep or
// stop overlapping (a trigger or a Rigidbody on one side), to disabled scripts too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal override bool IsEnabled { get { return m_Enabled; } }
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody { get { return m_GameObject.GetComponentInParent<Rigidbody>(true); } }

        /// <summary>The collider's box in its transform's local space.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        internal bool Active { get { return m_Enabled && !isDestroyed && m_GameObject.activeInHierarchy && !m_GameObject.isAsset; } }

        /// <summary>World axis-aligned bounds of the collider's box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 c, s;
                LocalBox(out c, out s);
                Vector3 h = s * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c, s;
            LocalBox(out c, out s);
            Vector3 p = transform.InverseTransformPoint(position) - c;
            Vector3 h = s * 0.5f;
            // A point inside the box comes back unchanged; for a SphereCollider the result lies on
            // its box, possibly a corner, not on the sphere as in Unity.
            p = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return transform.TransformPoint(p + c);
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float d; Vector3 n;
            hitInfo = new RaycastHit();
            if (!Intersect(ray, 0f, out d, out n) || d > maxDistance) return false;
            hitInfo = new RaycastHit(this, ray.GetPoint(d), n, d);
            return true;
        }

        /// <summary>Ray against the collider's box (grown by radius), in world units.</summary>
        internal bool Intersect(Ray ray, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.up;
            Vector3 c, s;
            LocalBox(out c, out s);
            Vector3 ls = transform.lossyScale;
            // A sphere sweep is a ray against the box grown by the radius on every side, so edges
            // and corners are square where Unity's sweep is rounded. The growth is in local units:
            // radius 0.5 with lossyScale (2,1,1) adds (0.5,1,1) to the size. A zero scale axis
            // adds nothing instead of infinity.
            Vector3 grow = new Vector3(Safe(radius / Mathf.Abs(ls.x)), Safe(radius / Mathf.Abs(ls.y)), Safe(radius / Mathf.Abs(ls.z))) * 2f;
            Bounds local = new Bounds(c, s + grow);
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 dir = far - o;
            float scale = dir.magnitude;
            if (scale < 1e-9f) return false;
            float t;
            // as in Unity, neither a ray nor a sphere sweep reports a collider it starts inside
            if (local.Contains(o)) return false;
            if (!local.IntersectRay(new Ray(o, dir), out t)) return false;
            // t is a local distance, and scale is the local length of one world unit along the
            // ray. With lossyScale 2 that length is 0.5, so t = 1 gives a world distance of 2.
            distance = t / scale;
            Vector3 hitLocal = o + dir.normalized * t - local.center;
            Vector3 e = local.extents;
            Vector3 ln = Vector3.zero;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                // The face whose plane lies closest to the hit point gives the normal. A hit at
                // local (0.5, 0.2, 0.1) on a box with extents 0.5 has gaps 0, 0.3 and 0.4, so +X
                // wins.
                float gap = Mathf.Abs(Mathf.Abs(hitLocal[i]) - e[i]);
                if (gap < best) { best = gap; ln = Vector3.zero; ln[i] = Mathf.Sign(hitLocal[i]); }
            }
            normal = transform.TransformDirection(ln).normalized;
            return true;
        }
        static float Safe(float v) { return float.IsInfinity(v) || float.IsNaN(v) ? 0f : v; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * radius * 2f; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * radius * 2f;
            s[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, radius * 2f);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            if (sharedMesh != null) { c = sharedMesh.bounds.center; s = sharedMesh.bounds.size; }
            else { c = Vector3.zero; s = Vector3.one; }
        }
    }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2f, height, radius * 2f); }
        /// <summary>
        /// Moves straight by motion with no collision, sliding or step handling. isGrounded turns
        /// true whenever motion.y is zero or less, even in mid-air, where Unity sets it only on
        /// contact below.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            isGrounded = motion.y <= 0f;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
        /// <summary>
        /// Unity drops speed.y, adds gravity and returns whether grounded; here the y part is kept,
        /// no gravity is added and the result is always true.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
    }

    public struct WheelHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float force { get; set; }
        public float forwardSlip { get; set; }
        public float sidewaysSlip { get; set; }
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip { get; set; }
        public float extremumValue { get; set; }
        public float asymptoteSlip { get; set; }
        public float asymptoteValue { get; set; }
        public float stiffness { get; set; }
    }

    public struct JointSpring { public float spring { get; set; } public float damper { get; set; } public float targetPosition { get; set; } }

    /// <summary>A wheel: values are kept; its box is the wheel's diameter; it touches ground below it.</summary>
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public JointSpring suspensionSpring { get; set; }
        public float mass { get; set; } = 20f;
        public float wheelDampingRate { get; set; } = 0.25f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; internal set; }
        public WheelFrictionCurve forwardFriction { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; }
        public float sprungMass { get { return mass; } }
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 0.5f, radius * 2f, radius * 2f); }
        public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
        public bool GetGroundHit(out WheelHit hit)
        {
            RaycastHit r;
            Vector3 origin = transform.TransformPoint(center);
            // Physics.Raycast gives only the nearest hit, so if that hit is this wheel the answer
            // is no ground rather than the next collider down. force and both slips stay 0 unlike
            // Unity's.
            bool ok = Physics.Raycast(origin, -transform.up, out r, radius + suspensionDistance) && r.collider != this;
            hit = ok ? new WheelHit { collider = r.collider, point = r.point, normal = r.normal } : new WheelHit();
            return ok;
        }
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            // Unity's pose also follows suspension travel and wheel spin; here it is the center
            // with only the steer angle applied.
            quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
        }
        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold) { }
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7f;
        public float sleepThreshold { get; set; } = 0.005f;
        public int solverIterations { get; set; } = 6;
        public Vector3 centerOfMass { get; set; }
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        [NonSerialized] bool sleeping;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>
        /// velocity changes at once and can be read back before the next step, where Unity applies
        /// the force during the next simulation step. Force (10,0,0) on mass 2 with fixedDeltaTime
        /// 0.02 adds (0.1,0,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        /// <summary>
        /// position is ignored, so an off-center force gives no torque, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * explosionForce * falloff, mode);
        }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            // Torque is divided by mass, not by the inertia tensor as in Unity, and Acceleration
            // is handled like Force even though Unity ignores mass for it. Torque (0,2,0) on mass
            // 4 with fixedDeltaTime 0.02 adds (0,0.01,0).
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque / (mode == ForceMode.Impulse ? mass : 1f) : torque / mass * Time.fixedDeltaTime;
        }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
        /// <summary>
        /// Moves the transform at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return GetPointVelocity(transform.TransformPoint(relativePoint)); }
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }
        /// <summary>
        /// Density is ignored, so mass is unchanged, unlike Unity.
        /// </summary>
        public void SetDensity(float density) { }
        public void ResetCenterOfMass() { centerOfMass = Vector3.zero; }
        public void ResetInertiaTensor() { }

        internal void Step(float dt)
        {
            // sleepThreshold and useGravity are never read, so bodies neither fall nor go to sleep
            // on their own. A body put to sleep stays still until AddForce (or a call built on it)
            // or WakeUp.
            if (isKinematic || sleeping || !m_GameObject.activeInHierarchy) return;
            if (drag > 0f) velocity *= 1f / (1f + dt * drag);
            if (angularDrag > 0f) angularVelocity *= 1f / (1f + dt * angularDrag);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (v.sqrMagnitude > 0f) transform.position += v * dt;
            Vector3 w = angularVelocity;
            // Rotation is held only when freezeRotation is true or all three FreezeRotation bits
            // are set. FreezeRotationY alone leaves the spin on every axis, unlike Unity.
            if (!freezeRotation && (constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && w.sqrMagnitude > 1e-10f)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public struct RaycastHit
    {
        Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Fixed at zero and -1, since no triangles are tested here.
        /// </summary>
        public Vector2 textureCoord { get { return Vector2.zero; } }
        public int triangleIndex { get { return -1; } }
        public Vector3 barycentricCoordinate { get; set; }

        internal RaycastHit(Collider c, Vector3 point, Vector3 normal, float distance) : this()
        {
            m_Collider = c; this.point = point; this.normal = normal; this.distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get { return 0f; } }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;
        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Vector3 relativeVelocity { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public ContactPoint GetContact(int index) { return m_Contacts[index]; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public float breakForce { get; set; } = Mathf.Infinity;
        public float breakTorque { get; set; } = Mathf.Infinity;
        public bool enableCollision { get; set; }
        public bool enablePreprocessing { get; set; } = true;
        public float massScale { get; set; } = 1f;
        public float connectedMassScale { get; set; } = 1f;
    }

    public class FixedJoint : Joint { }
    public class HingeJoint : Joint { public bool useLimits { get; set; } public JointLimits limits { get; set; } }
    public class SpringJoint : Joint { public float spring { get; set; } = 10f; public float damper { get; set; } = 0.2f; }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis { get; set; } = Vector3.up;
        public SoftJointLimit lowTwistLimit { get; set; }
        public SoftJointLimit highTwistLimit { get; set; }
        public SoftJointLimit swing1Limit { get; set; }
        public SoftJointLimit swing2Limit { get; set; }
        public SoftJointLimitSpring twistLimitSpring { get; set; }
        public SoftJointLimitSpring swingLimitSpring { get; set; }
        public bool enableProjection { get; set; }
        public float projectionDistance { get; set; } = 0.1f;
        public float projectionAngle { get; set; } = 180f;
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
        public float bounciness { get; set; }
        public float contactDistance { get; set; }
    }
    public struct SoftJointLimitSpring { public float spring { get; set; } public float damper { get; set; } }
    public struct JointLimits { public float min { get; set; } public float max { get; set; } }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        public static float bounceThreshold { get; set; } = 2f;
        public static float defaultContactOffset { get; set; } = 0.01f;

        static readonly HashSet<long> ignoredLayers = new HashSet<long>();
        static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        static readonly Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();

        class Pair { public Collider a, b; public bool trigger; public bool seen; }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            long k = Key(Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(Key(Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }
        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null) return;
            long k = PairKey(a, b);
            if (ignore) ignoredPairs.Add(k); else ignoredPairs.Remove(k);
        }

        static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }
        static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? Key(x, y) : Key(y, x);
        }

        static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (c.Active) list.Add(c);
            }
            return list;
        }

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        // ---------------------------------------------------------------- ray queries
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask, q); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            return Cast(new Ray(origin, direction), 0f, out hitInfo, maxDistance, layerMask, q);
        }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q); }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return CastAll(new Ray(origin, direction), 0f, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return CastAll(new Ray(origin, direction), 0f, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return CastAll(new Ray(origin, direction), 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q) { return CastAll(new Ray(origin, direction), 0f, maxDistance, layerMask, q); }
        public static RaycastHit[] RaycastAll(Ray ray) { return CastAll(ray, 0f, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return CastAll(ray, 0f, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return CastAll(ray, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return SphereCast(origin, radius, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return SphereCast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return SphereCast(origin, radius, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask, q); }
        public static bool SphereCast(Ray ray, float radius) { RaycastHit h; return Cast(ray, radius, out h, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Ray ray, float radius, float maxDistance) { RaycastHit h; return Cast(ray, radius, out h, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask) { RaycastHit h; return Cast(ray, radius, out h, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return Cast(ray, radius, out hitInfo, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { return Cast(ray, radius, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray, radius, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction) { return CastAll(new Ray(origin, direction), radius, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) { return CastAll(new Ray(origin, direction), radius, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { return CastAll(new Ray(origin, direction), radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return CastAll(ray, radius, Mathf.Infinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) { return CastAll(ray, radius, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return CastAll(ray, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Linecast(start, end, out hitInfo, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask, QueryTriggerInteraction q) { RaycastHit h; return Linecast(start, end, out h, layerMask, q); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction q)
        {
            Vector3 d = end - start;
            return Cast(new Ray(start, d), 0f, out hitInfo, d.magnitude, layerMask, q);
        }

        static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            RaycastHit[] all = CastAll(ray, radius, maxDistance, layerMask, q);
            hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }

        /// <summary>All hits along the ray, nearest first.</summary>
        static RaycastHit[] CastAll(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            foreach (Collider c in ActiveColliders())
            {
                if (!Accepts(c, layerMask, q)) continue;
                float d; Vector3 n;
                if (c.Intersect(ray, radius, out d, out n) && d <= maxDistance)
                    hits.Add(new RaycastHit(c, ray.GetPoint(d), n, d));
            }
            // Hits come sorted nearest first here, while Unity's RaycastAll promises no order, so
            // code run on this stub may depend on an order Unity does not keep.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // ---------------------------------------------------------------- overlap queries
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction q)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in ActiveColliders())
                if (Accepts(c, layerMask, q) && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
            return list.ToArray();
        }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results) { return OverlapSphereNonAlloc(position, radius, results, AllLayers); }
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            Collider[] all = OverlapSphere(position, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }
        public static bool CheckSphere(Vector3 position, float radius) { return OverlapSphere(position, radius).Length > 0; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents, Quaternion.identity, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation) { return OverlapBox(center, halfExtents, orientation, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) { return OverlapBox(center, halfExtents, orientation, layerMask, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction q)
        {
            // The turned box is replaced by its world axis-aligned bounds and tested against the
            // colliders' bounds, so more colliders match than in Unity: half extents (1,1,1)
            // turned 45° about Y reach about 1.414 in X and Z.
            Bounds box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + orientation * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            List<Collider> list = new List<Collider>();
            foreach (Collider c in ActiveColliders())
                if (Accepts(c, layerMask, q) && c.bounds.Intersects(box)) list.Add(c);
            return list.ToArray();
        }
        public static bool CheckBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents).Length > 0; }

        // ---------------------------------------------------------------- the fixed step
        /// <summary>Moves the bodies, then sends the trigger and collision messages of the overlaps.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Rigidbody), false)) ((Rigidbody)o).Step(dt);

            List<Collider> cols = ActiveColliders();
            Bounds[] bounds = new Bounds[cols.Count];
            Rigidbody[] bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }
            foreach (Pair p in contacts.Values) p.seen = false;
            List<Action> messages = new List<Action>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (ignoredLayers.Contains(Key(Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    // Contact comes from overlapping world bounds alone, so rotated or round
                    // colliders touch sooner than in Unity.
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    long k = PairKey(a, b);
                    if (ignoredPairs.Contains(k)) continue;
                    Pair pair;
                    bool isNew = !contacts.TryGetValue(k, out pair);
                    if (isNew) contacts[k] = pair = new Pair { a = a, b = b, trigger = trigger };
                    pair.seen = true;
                    if (trigger) messages.Add(() => SendTrigger(pair, isNew ? "OnTriggerEnter" : "OnTriggerStay"));
                    else messages.Add(() => SendCollision(pair, isNew ? "OnCollisionEnter" : "OnCollisionStay"));
                }
            }
            foreach (KeyValuePair<long, Pair> kv in new List<KeyValuePair<long, Pair>>(contacts))
            {
                if (kv.Value.seen) continue;
                contacts.Remove(kv.Key);
                Pair gone = kv.Value;
                // Unity sends no exit message for a collider that was disabled or destroyed
                if (!gone.a.Active || !gone.b.Active) continue;
                if (gone.trigger) messages.Add(() => SendTrigger(gone, "OnTriggerExit"));
                else messages.Add(() => SendCollision(gone, "OnCollisionExit"));
            }
            foreach (Action m in messages) m();
        }

        static void SendTrigger(Pair p, string message)
        {
            Deliver(p.a, message, p.b);
            Deliver(p.b, message, p.a);
        }

        static void SendCollision(Pair p, string message)
        {
            Deliver(p.a, message, MakeCollision(p.a, p.b));
            Deliver(p.b, message, MakeCollision(p.b, p.a));
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            // Each side gets a single contact: the point on the other collider's box nearest this
            // one's bounds center, and a normal along the line between the two bounds centers.
            Vector3 point = other.ClosestPoint(self.bounds.center);
            Vector3 normal = (self.bounds.center - other.bounds.center).normalized;
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 rel = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
            // impulse is the relative velocity times this side's mass (1 without a body), not a
            // solver impulse as in Unity.
            return new Collision
            {
                m_Collider = other,
                relativeVelocity = rel,
                impulse = rel * (rs != null ? rs.mass : 1f),
                m_Contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
            };
        }

        /// <summary>To every script on the collider's object and on its body's object, enabled or not.</summary>
        static void Deliver(Collider self, string message, object arg)
        {
            if (self.isDestroyed) return;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    // Only scripts that have already been awoken get the message.
                    if (mb != null && !mb.isDestroyed && mb.awoken) EngineLoop.Message(mb, message, arg);
                }
        }
    }
}
