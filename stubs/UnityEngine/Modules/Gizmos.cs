// Stand-in for the Unity engine: Gizmos, editor scene-view drawing (draws nothing here).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
