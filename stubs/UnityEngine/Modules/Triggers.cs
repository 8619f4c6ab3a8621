// Stand-in for the Unity engine: the trigger contacts of the physics step. Once a frame (after FixedUpdate, before
// Update) the enabled colliders of active objects whose bounds overlap, one of the two at least a trigger, send
// OnTriggerEnter, then OnTriggerStay on each later frame, and OnTriggerExit when they part, to the behaviours of both
// objects. No Rigidbody is needed here. As in Unity, a collider that is disabled, deactivated or destroyed while
// touching leaves without OnTriggerExit; colliders of one object or of one hierarchy (a single body) never touch.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Triggers
    {
        // Two touching colliders, the same pair whichever comes first.
        private readonly struct Pair : IEquatable<Pair>
        {
            internal readonly Collider A, B;

            internal Pair(Collider a, Collider b) { A = a; B = b; }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            }

            public override bool Equals(object o) { return o is Pair p && Equals(p); }

            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
        }

        // The pairs that touched after the last step, in the order they were found.
        private static List<Pair> s_Touching = new List<Pair>();

        internal static void Step()
        {
            var live = new List<KeyValuePair<Collider, Bounds>>();
            var liveSet = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component comp in go.m_Components)
                {
                    if (!(comp is Collider c) || c.m_Destroyed || !c.enabled) continue;
                    live.Add(new KeyValuePair<Collider, Bounds>(c, c.bounds));
                    liveSet.Add(c);
                }
            }

            // Sweep along x: only boxes whose x ranges meet are compared.
            live.Sort((x, y) => x.Value.min.x.CompareTo(y.Value.min.x));
            var now = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i].Key;
                Bounds ab = live[i].Value;
                for (int j = i + 1; j < live.Count && live[j].Value.min.x <= ab.max.x; j++)
                {
                    Collider b = live[j].Key;
                    if ((a.isTrigger || b.isTrigger) && ab.Intersects(live[j].Value) && !OneBody(a.transform, b.transform))
                        now.Add(new Pair(a, b));
                }
            }

            var nowSet = new HashSet<Pair>(now);
            var before = new HashSet<Pair>(s_Touching);
            List<Pair> old = s_Touching;
            s_Touching = now;
            foreach (Pair p in old)
                if (!nowSet.Contains(p) && liveSet.Contains(p.A) && liveSet.Contains(p.B)) Send(p, "OnTriggerExit");
            foreach (Pair p in now)
                Send(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        private static bool OneBody(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        private static void Send(Pair p, string message)
        {
            Messages.SendTo(p.A.gameObject, message, p.B);
            Messages.SendTo(p.B.gameObject, message, p.A);
        }
    }
}
