// Stand-in for the Unity engine: AnimationState, the playback state of one clip in an Animation.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal Animation m_Animation;
        internal float m_Time;
        internal bool m_Enabled;

        internal AnimationState(Animation animation, string name, AnimationClip clip)
        {
            m_Animation = animation;
            this.name = name;
            this.clip = clip;
            wrapMode = clip.wrapMode;
        }

        internal AnimationState CopyFor(Animation animation)
        {
            return new AnimationState(animation, name, clip)
            {
                m_Time = m_Time, m_Enabled = m_Enabled, speed = speed, wrapMode = wrapMode, weight = weight, layer = layer,
            };
        }

        public string name { get; set; }
        public AnimationClip clip { get; }
        public float length => clip.length;
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        public float time { get { return m_Time; } set { m_Time = value; } }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { m_Time = value * length; }
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // As Unity's TrackedReference: a state tests true when it exists.
        public static implicit operator bool(AnimationState exists) { return (object)exists != null; }

        // Once/Clamp (and Default, which means Once) stop at the end; the others go on.
        internal bool Loops
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_Animation.wrapMode;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever;
            }
        }
    }
}
