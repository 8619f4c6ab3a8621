// Stand-in for the Unity engine: ParticleSystem; it keeps its playing state (with its child systems, as Unity does) and emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        float m_StartTime;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;

        // A system that does not loop stops after its duration and the lifetime of its last particles.
        public bool isPlaying => m_Playing && (loop || Time.time - m_StartTime < duration + startLifetime);

        public void Play()
        {
            Start(this);
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) Start(ps);
        }

        public void Stop()
        {
            m_Playing = false;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = false;
        }

        static void Start(ParticleSystem ps)
        {
            if (!ps.isPlaying) ps.m_StartTime = Time.time;
            ps.m_Playing = true;
        }
    }
}
