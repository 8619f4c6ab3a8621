// Stand-in for the Unity engine: placeholder prefabs (children and components made on demand) and type look-ups.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lenient
    {
        private static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();
        private static int s_FillDepth;

        // A component type by its class name, from every loaded assembly.
        internal static Type FindComponentType(string className)
        {
            if (s_TypesByName.TryGetValue(className, out Type found)) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.Name == className || t.FullName == className) { found = t; break; }
                }
                if (found != null) break;
            }
            if (found != null) s_TypesByName[className] = found;
            return found;
        }

        // The type itself when it can be created, else the first (by name) creatable subclass in its assembly.
        internal static Type Concrete(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            if (!type.IsAbstract && !type.IsInterface) return type;
            if (s_Concrete.TryGetValue(type, out Type found)) return found;
            foreach (Type t in type.Assembly.GetTypes())
                if (type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                    && (found == null || string.CompareOrdinal(t.Name, found.Name) < 0)) found = t;
            s_Concrete[type] = found;
            return found;
        }

        // The types named by [RequireComponent] on a component class (read by reflection: any Type-valued member).
        internal static IEnumerable<Type> RequiredComponents(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(true))
            {
                if (attribute.GetType().Name != "RequireComponent") continue;
                foreach (FieldInfo f in attribute.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType == typeof(Type) && f.GetValue(attribute) is Type t && typeof(Component).IsAssignableFrom(t)) yield return t;
            }
        }

        internal static Transform CreateChild(Transform parent, string name)
        {
            var go = new GameObject(name, parent.m_GameObject.m_Asset, true);
            go.m_Transform.SetParentInternal(parent, false);
            return go.m_Transform;
        }

        // Gives the null serialized GameObject/Transform/component fields of a component added to a placeholder
        // a blank placeholder child named after the field (one level deep).
        internal static void FillFields(Component component)
        {
            if (s_FillDepth > 0) return;
            s_FillDepth++;
            try
            {
                Type own = component.GetType();
                Transform parent = component.m_GameObject.m_Transform;
                foreach (FieldInfo f in Cloner.SerializedFields(own))
                {
                    Type ft = f.FieldType;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if (ft.IsAssignableFrom(own) || own.IsAssignableFrom(ft)) continue;
                    if (f.GetValue(component) != null) continue;
                    Type concrete = ft == typeof(GameObject) ? ft : Concrete(ft);
                    if (concrete == null) continue;
                    Transform child = parent.FindDirect(f.Name) ?? CreateChild(parent, f.Name);
                    object value;
                    if (ft == typeof(GameObject)) value = child.m_GameObject;
                    else if (ft == typeof(Transform)) value = child;
                    else value = child.m_GameObject.GetComponentStrict(ft) ?? child.m_GameObject.AddComponent(concrete);
                    f.SetValue(component, value);
                }
            }
            finally { s_FillDepth--; }
        }
    }
}
