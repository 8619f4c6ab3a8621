// Stand-in for the Unity engine: calls message methods (Awake, Update, SendMessage targets...) by name
// through reflection, whatever their access, the most derived declaration first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Methods named `name` with at most one parameter, from the type itself up to (not into) MonoBehaviour.
        private static MethodInfo[] Candidates(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            found = list.ToArray();
            s_Cache[(type, name)] = found;
            return found;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            foreach (MethodInfo m in Candidates(type, name))
                if (m.GetParameters().Length == parameterCount) return m;
            return null;
        }

        internal static MethodInfo FindCoroutineMethod(Type type, string name, object value)
        {
            MethodInfo fallback = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                int count = m.GetParameters().Length;
                if ((value != null) == (count == 1)) return m;
                fallback ??= m;
            }
            return fallback;
        }

        internal static void CallLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, 0);
            if (method != null) Call(mb, method, null);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            object result;
            try { result = method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Engine.LogException(e); return; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
                return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
            return value;
        }

        // Calls `name` on every MonoBehaviour of an active object; true when at least one had it.
        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo method = null;
                foreach (MethodInfo m in Candidates(mb.GetType(), name))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    bool preferred = value == null ? ps.Length == 0
                        : ps.Length == 1 && (ps[0].ParameterType.IsInstanceOfType(value) || value is IConvertible);
                    if (preferred) { method = m; break; }
                    method ??= m;
                }
                if (method == null) continue;
                received = true;
                object[] args = method.GetParameters().Length == 1 ? new[] { Convert(value, method.GetParameters()[0].ParameterType) } : null;
                Call(mb, method, args);
            }
            return received;
        }
    }
}
