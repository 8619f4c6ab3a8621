// Stand-in for NGUI: EventDelegate, a target object and a method name (called by reflection).
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;

    // Calls the named parameterless method of the target (any access); false when there is nothing to call.
    public bool Execute()
    {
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
}
