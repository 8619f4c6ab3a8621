// Stand-in for the Unity engine: MonoBehaviour, the base of game scripts (life cycle, coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal bool m_HasCoroutines;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineNamed(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.FindCoroutineMethod(GetType(), methodName, value);
            if (method == null)
            {
                Engine.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { Messages.Convert(value, method.GetParameters()[0].ParameterType) } : null;
            IEnumerator routine;
            try { routine = (IEnumerator)method.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); return null; }
            return StartCoroutineNamed(routine, methodName);
        }

        internal Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Engine.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            m_HasCoroutines = true;
            Engine.s_Coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.s_Coroutines)
                if (co.m_Owner == this && co.m_MethodName == methodName) co.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            m_HasCoroutines = false;
            foreach (Coroutine co in Engine.s_Coroutines)
                if (co.m_Owner == this) co.m_Done = true;
        }

        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.InvokeEntry(this, methodName, Time.time + time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_Invokes.Add(new Engine.InvokeEntry(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            foreach (Engine.InvokeEntry e in Engine.s_Invokes)
                if (e.Owner == this) e.Cancelled = true;
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Engine.InvokeEntry e in Engine.s_Invokes)
                if (e.Owner == this && e.Method == methodName) e.Cancelled = true;
        }

        public bool IsInvoking(string methodName)
        {
            foreach (Engine.InvokeEntry e in Engine.s_Invokes)
                if (e.Owner == this && e.Method == methodName && !e.Cancelled) return true;
            return false;
        }
    }
}
