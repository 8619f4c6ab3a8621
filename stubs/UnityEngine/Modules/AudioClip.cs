// Stand-in for the Unity engine: AudioClip, a sound asset (no samples; a length in seconds).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float m_Length = 1f;

        public float length => m_Length;
    }
}
