// Stand-in for NGUI: UICamera, which delivers input events to UI objects. There is no raycast here: the host names
// the object that a tap, press or drag reaches (see the host side below), and UICamera sends NGUI's messages.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static bool mNotifying = false;

    // The camera of the event being handled; between events, the last one (as in NGUI).
    public static Camera currentCamera = null;

    // The camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera cam in list)
                if (cam != null) return cam.cachedCamera;
            return null;
        }
    }

    Camera cachedCamera
    {
        get
        {
            Camera[] cams = GetComponents<Camera>();
            return cams.Length > 0 ? cams[0] : null;
        }
    }

    void OnEnable()
    {
        list.Add(this);
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    void OnDisable() { list.Remove(this); }

    // Sends a message to the object's components, as NGUI's UICamera.Notify does (not while another is being sent).
    static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying) return;
        mNotifying = true;
        try
        {
            if (NGUITools.GetActive(go))
            {
                if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
                else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally { mNotifying = false; }
    }

    // NGUI only hits objects whose collider is on: an inactive object or a disabled button takes no input.
    static bool Reachable(GameObject go)
    {
        if (!NGUITools.GetActive(go)) return false;
        foreach (UIButtonColor button in go.GetComponents<UIButtonColor>())
            if (!button.isEnabled) return false;
        foreach (UIImageButton button in go.GetComponents<UIImageButton>())
            if (!button.isEnabled) return false;
        return true;
    }

    static bool Begin(GameObject go)
    {
        if (go == null || !Reachable(go)) return false;
        Camera cam = mainCamera;
        if (cam != null) currentCamera = cam;
        return true;
    }

    // ---- Host side (not NGUI API): how the host program and tests give input to an object. ----

    /// <summary>Host side: a tap on `go`, that is OnPress(true), OnPress(false), then OnClick. False when `go` takes no input.</summary>
    public static bool Tap(GameObject go)
    {
        if (!Begin(go)) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }

    /// <summary>Host side: a touch going down (true) or up (false) on `go`, sent as OnPress(bool).</summary>
    public static bool Press(GameObject go, bool pressed)
    {
        if (!Begin(go)) return false;
        Notify(go, "OnPress", pressed);
        return true;
    }

    /// <summary>Host side: a drag over `go` by `delta` screen units, sent as OnDrag(Vector2).</summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Begin(go)) return false;
        Notify(go, "OnDrag", delta);
        return true;
    }
}
