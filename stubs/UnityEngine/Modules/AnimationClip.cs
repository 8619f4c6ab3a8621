// Stand-in for the Unity engine: AnimationClip and AnimationEvent, a named clip with a length and its events (no curves).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal float m_Length = 1f;
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length => m_Length;
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }
}
