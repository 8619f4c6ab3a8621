// Stand-in for the Unity engine: AnimationCurve and Keyframe, a curve of keys evaluated by linear interpolation.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        // 0 without keys; the first or last value outside the keys.
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time)
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
