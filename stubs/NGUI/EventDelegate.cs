// Stand-in for NGUI: EventDelegate, a callback set in code or as a target object and a method name (called by reflection).
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    // Removed from its list after the first time the list runs.
    public bool oneShot = false;

    Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // Calls the callback, or the named parameterless method of the target (any access); false when there is nothing to call.
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = mTarget.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(mMethodName, flags, null, System.Type.EmptyTypes, null);
            if (method == null) continue;
            // A failure in the method comes out as itself, as from a direct call.
            try { method.Invoke(mTarget, null); }
            catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
        Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        return false;
    }

    // Runs every delegate of the list in order, dropping the one-shot ones.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }
}
