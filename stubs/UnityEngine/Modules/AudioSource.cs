// Stand-in for the Unity engine: AudioSource; it keeps what it would play and sounds nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying => m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length);

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop() { m_Playing = false; }

        public void PlayOneShot(AudioClip clip) { }
    }
}
