// Stand-in for the Unity engine: Collider and its kinds (BoxCollider, SphereCollider, MeshCollider, TerrainCollider),
// each a box placed by its transform (a sphere's box encloses it); rays hit the box's world-aligned bounds.
using System;

namespace UnityEngine
{
    /// <summary>
    /// bounds scales the local box by each parent's localScale, rotates it and takes the world-axis
    /// box around it, and Raycast tests only that box.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The box in the object's own space.
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 scale = Vector3.one;
                for (Transform p = t; p != null; p = p.parent) scale = Vector3.Scale(scale, p.localScale);
                Vector3 half = Vector3.Scale(LocalSize, scale) * 0.5f;
                half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
                Quaternion r = t.rotation;
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                var extents = new Vector3(
                    Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
                    Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
                    Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
                return new Bounds(t.TransformPoint(LocalCenter), extents * 2f);
            }
        }

        // A ray that starts inside the collider does not hit it, as in Unity.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
            Bounds b = bounds;
            float distance;
            // Unlike Unity, which hits the sphere or mesh itself, any kind is hit on this box; a
            // mesh or terrain collider is a unit cube here.
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.GetPoint(distance) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }

    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    public class TerrainCollider : Collider { }
}
