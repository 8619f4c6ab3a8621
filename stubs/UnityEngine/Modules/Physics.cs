// Stand-in for the Unity engine: Physics, ray casts against the bounds of the enabled colliders in the scene.
namespace UnityEngine
{
    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, ~(1 << IgnoreRaycastLayer));
        }

        // The nearest hit among the colliders on the layers of layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }
}
