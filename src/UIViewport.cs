using UnityEngine;

/// <summary>
/// This script, if attached to a camera, will make it always match up with the specified point on the screen.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Follows the screen positions of topLeft and bottomRight each frame; the anchors are
    /// optional, and nothing changes while either is unassigned.
    /// </summary>
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
		mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Normalised screen y grows upward, so bottomRight gives the rect's bottom edge and a.y - b.y
    /// its height.
    /// </summary>
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

            Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
                (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

            // Anchors spanning half the screen height with fullSize 1 give an orthographic size of
            // 0.5.
            float s = fullSize * rect.height;

            // Assigns only on change, so the camera is not rewritten every frame.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != s) mCam.orthographicSize = s;
        }
    }
}
