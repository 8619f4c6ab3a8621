// Stand-in for the Unity engine: Animation, the legacy animation player. It keeps states and advances
// their time every frame (clips have no curves, so nothing moves); clips that are named but missing
// play with a length of 1 s.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> s_All = new List<Animation>();

        static Animation() { Engine.Tick += AdvanceAll; }

        AnimationClip m_Clip;
        List<AnimationState> m_States = new List<AnimationState>();
        List<string> m_Queued = new List<string>();

        public Animation() { s_All.Add(this); }

        public WrapMode wrapMode { get; set; }

        // A placeholder object (a prefab the project does not ship) has a default clip named after it.
        public AnimationClip clip
        {
            get
            {
                if (m_Clip == null && m_GameObject != null && m_GameObject.m_Lenient) m_Clip = new AnimationClip { name = m_GameObject.name };
                return m_Clip;
            }
            set { m_Clip = value; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States()) if (s.m_Enabled) return true;
                return false;
            }
        }

        /// <summary>
        /// Unity's indexer gives null for a name with no state; this stub creates and adds a state
        /// with a new clip of that name instead.
        /// </summary>
        public AnimationState this[string name] => State(name, true);

        public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            List<AnimationState> states = States();
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(this, newName, clip ?? new AnimationClip { name = newName }));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name, false);
            return s != null ? s.clip : null;
        }

        public bool Play()
        {
            AnimationClip c = clip;
            return c != null && Play(c.name, PlayMode.StopSameLayer);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            // Unity plays nothing and returns false for a name with no state; this stub creates
            // the state, so this overload always returns true.
            AnimationState target = State(animation, true);
            foreach (AnimationState s in States())
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) { s.m_Enabled = false; s.m_Time = 0f; }
            if (!target.m_Enabled) target.m_Time = 0f;
            target.m_Enabled = true;
            target.weight = 1f;
            return true;
        }

        // The Unity 4 overload: Stop plays at once, Queue after the others, Mix alongside them.
        public bool Play(string animation, AnimationPlayMode mode)
        {
            if (mode == AnimationPlayMode.Queue) return PlayQueued(animation, QueueMode.CompleteOthers) != null;
            if (mode == AnimationPlayMode.Mix)
            {
                AnimationState s = State(animation, true);
                if (!s.m_Enabled) s.m_Time = 0f;
                s.m_Enabled = true;
                return true;
            }
            return Play(animation, PlayMode.StopSameLayer);
        }

        // There are no poses to blend, so a cross-fade switches at once.
        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            // Unity's PlayQueued returns a new queued copy of the state; this stub returns the
            // named state itself.
            AnimationState s = State(animation, true);
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, PlayMode.StopSameLayer);
            else m_Queued.Add(animation);
            return s;
        }

        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name, false);
            return s != null && s.m_Enabled;
        }

        public void Stop()
        {
            m_Queued.Clear();
            foreach (AnimationState s in States()) { s.m_Enabled = false; s.m_Time = 0f; }
        }

        public void Rewind() { foreach (AnimationState s in States()) s.m_Time = 0f; }

        public void Rewind(string name)
        {
            AnimationState s = State(name, false);
            if (s != null) s.m_Time = 0f;
        }

        // Would pose the object at the current times; clips have no curves here.
        public void Sample() { }

        // States copied with the object by Instantiate still belong to the original: take copies of them.
        List<AnimationState> States()
        {
            if (m_States.Count > 0 && m_States[0].m_Animation != this)
            {
                var own = new List<AnimationState>();
                foreach (AnimationState s in m_States) own.Add(s.CopyFor(this));
                m_States = own;
                m_Queued = new List<string>(m_Queued);
            }
            return m_States;
        }

        AnimationState State(string name, bool create)
        {
            foreach (AnimationState s in States()) if (s.name == name) return s;
            if (!create) return null;
            AnimationClip c = m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip { name = name };
            var state = new AnimationState(this, name, c);
            m_States.Add(state);
            return state;
        }

        static void AdvanceAll(float deltaTime)
        {
            s_All.RemoveAll(a => a.m_Destroyed);
            foreach (Animation a in s_All.ToArray())
                if (a.m_Enabled && a.m_GameObject != null && a.m_GameObject.activeInHierarchy) a.Advance(deltaTime);
        }

        void Advance(float deltaTime)
        {
            foreach (AnimationState s in States().ToArray())
            {
                if (!s.m_Enabled) continue;
                float from = s.m_Time;
                s.m_Time += deltaTime * s.speed;
                bool loops = s.Loops;
                float length = s.length;
                FireEvents(s, from, s.m_Time, loops);
                if (!loops && length >= 0f && (s.speed >= 0f ? s.m_Time >= length : s.m_Time <= 0f))
                {
                    s.m_Enabled = false;
                    s.m_Time = 0f;
                }
            }
            if (m_Queued.Count > 0 && !isPlaying)
            {
                string next = m_Queued[0];
                m_Queued.RemoveAt(0);
                Play(next, PlayMode.StopSameLayer);
            }
        }

        // Events whose time falls in (from, to], on every pass of a looping clip.
        void FireEvents(AnimationState s, float from, float to, bool loops)
        {
            if (to <= from || s.clip.m_Events.Count == 0) return;
            float length = s.length;
            foreach (AnimationEvent e in s.clip.m_Events.ToArray())
            {
                int passes = 1;
                if (loops && length > 0f)
                {
                    double first = Math.Floor((from - e.time) / length) + 1;
                    double last = Math.Floor((to - e.time) / length);
                    passes = (int)Math.Max(0, last - first + 1);
                }
                else if (!(e.time > from && e.time <= to)) passes = 0;
                for (int i = 0; i < passes && m_GameObject != null; i++)
                    m_GameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
