// Stand-in for the Unity engine: Input, keys, mouse and touches that the host sets for the coming frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly bool[] s_Mouse = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        static Vector3 s_MousePosition;
        static Touch[] s_Touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetMouseButton(int button) { return s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }
        public static Vector3 mousePosition => s_MousePosition;

        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        // ---- host side: what happens before the next frame. Down and up states last one frame.

        public static void SetKeyDown(KeyCode key)
        {
            if (s_Held.Add(key)) s_Down.Add(key);
        }

        public static void SetKeyUp(KeyCode key)
        {
            s_Held.Remove(key);
        }

        // Moves the mouse and sets its left button.
        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            if (down && !s_Mouse[0]) s_MouseDown[0] = true;
            if (!down && s_Mouse[0]) s_MouseUp[0] = true;
            s_Mouse[0] = down;
        }

        // The fingers on the screen this frame. After the frame, ended fingers are gone and the others stand still.
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        // Called by the frame loop after the frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
            for (int i = 0; i < s_MouseDown.Length; i++) s_MouseDown[i] = s_MouseUp[i] = false;
            var left = new List<Touch>();
            foreach (Touch t in s_Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch still = t;
                still.phase = TouchPhase.Stationary;
                still.deltaPosition = Vector2.zero;
                left.Add(still);
            }
            s_Touches = left.ToArray();
        }
    }
}
