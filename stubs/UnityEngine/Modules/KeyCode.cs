// Stand-in for the Unity engine: KeyCode, the keys Input reports (the Android back button is Escape).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }
}
