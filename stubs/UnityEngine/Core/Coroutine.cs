// Stand-in for the Unity engine: YieldInstruction, Coroutine and the waits a coroutine may yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private int m_YieldFrame;
        private float m_WaitUntil;
        internal int m_EndOfFramePhase = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal bool Alive { get { return !m_Done && !m_Owner.m_Destroyed; } }

        internal bool WaitsForEndOfFrame { get { return m_Wait is WaitForEndOfFrame; } }

        // Ready to go on in the per-frame coroutine pass (end-of-frame waits go on in their own pass).
        internal bool Ready()
        {
            if (!Alive || m_Wait is WaitForEndOfFrame || Time.frameCount <= m_YieldFrame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time >= m_WaitUntil;
                case Coroutine other: return other.m_Done || other.m_Owner.m_Destroyed;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        internal void Resume()
        {
            while (Alive)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    m_Done = true;
                    Engine.LogException(e);
                    return;
                }
                if (!more) { m_Stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = yielded;
                m_YieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds wait) m_WaitUntil = Time.time + wait.m_Seconds;
                if (yielded is WaitForEndOfFrame) m_EndOfFramePhase = Engine.s_EndOfFramePhase;
                return;
            }
        }
    }
}
