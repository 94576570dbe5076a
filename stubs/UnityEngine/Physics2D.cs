// Stand-in for Unity's 2D physics (Unity engine): colliders are boxes (circles by their radius) in the
// x/y plane; Raycast finds the first one the ray passes through.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives each 2D collider an axis-aligned box built from its offset, its size and the
    /// transform's lossy scale. Raycast checks every enabled collider whose layer is in the mask
    /// and keeps the nearest box hit. OverlapPoint returns the first enabled collider whose box
    /// holds the point.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal virtual Vector2 Size { get { return Vector2.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(new Vector3(Size.x, Size.y, 0f), transform.lossyScale);
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
            }
        }
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Size { get { return Vector2.one * radius * 2f; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// Changes velocity at once by force over mass times the fixed step. Unity applies the
        /// force during the next physics step instead.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody2D>() : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestDist = float.MaxValue;
            Vector2 dir = direction.normalized;
            foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Bounds b = c.bounds;
                Bounds flat = new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x, b.size.y, 1f));
                float d;
                if (dir.sqrMagnitude < 1e-12f)
                {
                    if (!c.OverlapPoint(origin)) continue;
                    d = 0f;
                }
                else if (!flat.IntersectRay(new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(dir.x, dir.y, 0f)), out d)) continue;
                if (d > distance || d >= bestDist) continue;
                bestDist = d;
                // The normal is always the reversed ray direction. Unity reports the surface
                // normal of the collider that was hit.
                best = new RaycastHit2D { collider = c, point = origin + dir * d, normal = -dir, distance = d };
            }
            return best;
        }
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Collider2D), false))
                if (((Collider2D)o).enabled && ((Collider2D)o).OverlapPoint(point)) return (Collider2D)o;
            return null;
        }
    }
}
