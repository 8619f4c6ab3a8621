// Stand-in for the Unity engine: the visibility messages of rendering. Once a frame (after LateUpdate) a renderer that is
// enabled, on an active object, whose position (the renderer has no bounds here) lies in the view of an enabled camera on an
// active object that renders its layer (0..1 across and up, in front of the camera up to its far plane) is visible; the
// behaviours of its object get OnBecameVisible when it starts being seen by any camera and OnBecameInvisible when it stops.
// A renderer is first invisible; a disabled, deactivated or destroyed one is invisible.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Visibility
    {
        // The renderers that were visible after the last step.
        private static HashSet<Renderer> s_Visible = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);

        internal static void Step()
        {
            var cameras = new List<Camera>();
            var renderers = new List<Renderer>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component comp in go.m_Components)
                {
                    if (comp.m_Destroyed) continue;
                    if (comp is Camera cam && cam.enabled) cameras.Add(cam);
                    else if (comp is Renderer r && r.enabled) renderers.Add(r);
                }
            }

            var now = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
            foreach (Renderer r in renderers)
                if (Seen(r, cameras)) now.Add(r);

            HashSet<Renderer> before = s_Visible;
            s_Visible = now;
            foreach (Renderer r in before)
                if (!now.Contains(r)) Messages.SendTo(r.m_GameObject, "OnBecameInvisible", null);
            foreach (Renderer r in renderers)
                if (now.Contains(r) && !before.Contains(r)) Messages.SendTo(r.m_GameObject, "OnBecameVisible", null);
        }

        private static bool Seen(Renderer r, List<Camera> cameras)
        {
            Vector3 p = r.transform.position;
            int layer = 1 << r.m_GameObject.layer;
            foreach (Camera cam in cameras)
            {
                if ((cam.cullingMask & layer) == 0) continue;
                Vector3 v = cam.WorldToViewportPoint(p);
                if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z > 0f && v.z <= cam.farClipPlane) return true;
            }
            return false;
        }
    }
}
