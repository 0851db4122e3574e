// Stand-in for the Unity engine's physics queries: Ray, RaycastHit, Bounds, the colliders and Physics.Raycast against collider bounds.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;
        internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        internal Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        internal float distance;
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        internal Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        // Slab test; returns the entry distance along the ray.
        internal bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            var o = ray.origin; var d = ray.direction; var lo = min; var hi = max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < l || oi > h) { distance = 0f; return false; } continue; }
                float t1 = (l - oi) / di, t2 = (h - oi) / di;
                tMin = Math.Max(tMin, Math.Min(t1, t2)); tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            // A ray that starts inside a box hits it at distance 0 in this stub, whereas Unity's
            // Raycast does not report colliders that contain its origin.
            distance = Math.Max(tMin, 0f);
            return tMax >= tMin && tMax >= 0f;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A plain Collider is a zero-size point at its transform in this stub, whereas Unity gives
        /// the world box of the collider's real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored here, whereas Unity's bounds enclose the rotated box and its
                // Raycast tests that rotated box itself.
                var s = transform.lossyScale;
                var worldSize = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), worldSize);
            }
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public static class Physics
    {
        // Unity's default raycast skips the "Ignore Raycast" layer.
        const int IgnoreRaycastLayer = 2;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var go in GameObject.all)
            {
                if (!go.activeInHierarchy || go.layer == IgnoreRaycastLayer) continue;
                foreach (var c in go.components)
                {
                    var col = c as Collider;
                    float d;
                    if (col == null || !col.enabled || col.destroyed || !col.bounds.IntersectRay(ray, out d) || d >= best) continue;
                    best = d;
                    hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
