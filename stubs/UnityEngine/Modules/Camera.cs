// Stand-in for the Unity engine: Camera; it renders nothing but maps points between world, viewport
// and screen with its position, rotation, field of view or orthographic size, and viewport rect.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Every mapping works from the camera's own transform and Screen's current size, with the
    /// viewport rect setting the pixel width, height and aspect; cullingMask and farClipPlane are
    /// only stored.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        float PixelWidth => rect.width * Screen.width;
        float PixelHeight => rect.height * Screen.height;
        float Aspect => PixelHeight > 0f ? PixelWidth / PixelHeight : 1f;

        // Half the height of the view at `depth` in front of the camera.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (half * Aspect) * 0.5f + 0.5f, local.y / half * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * half * Aspect, (position.y - 0.5f) * 2f * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * PixelWidth, rect.y * Screen.height + v.y * PixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        // From the near plane under the screen point, away from the camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewport(position);
            v.z = nearClipPlane;
            Vector3 origin = ViewportToWorldPoint(v);
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        Vector3 ScreenToViewport(Vector3 p)
        {
            return new Vector3(PixelWidth > 0f ? (p.x - rect.x * Screen.width) / PixelWidth : 0f,
                               PixelHeight > 0f ? (p.y - rect.y * Screen.height) / PixelHeight : 0f, p.z);
        }
    }
}
