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
        private static readonly List<Type> s_Filling = new List<Type>();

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
        // a blank placeholder child named after the field (and the empty slots of an array made with a length, children
        // field/0, field/1, ...); the components so added are filled the same way, except a type already being filled
        // further up (no endless nesting).
        internal static void FillFields(Component component)
        {
            Type own = component.GetType();
            if (s_Filling.Contains(own)) return;
            s_Filling.Add(own);
            try
            {
                Transform parent = component.m_GameObject.m_Transform;
                foreach (FieldInfo f in Cloner.SerializedFields(own))
                {
                    Type ft = f.FieldType;
                    // An array that the code makes with its length (new T[4]) gets a blank child for each empty slot.
                    if (ft.IsArray && f.GetValue(component) is Array slots)
                    {
                        Type item = ft.GetElementType();
                        if (item != typeof(GameObject) && !typeof(Component).IsAssignableFrom(item)) continue;
                        for (int i = 0; i < slots.Length; i++)
                            if (slots.GetValue(i) == null)
                            {
                                Transform list = parent.FindDirect(f.Name) ?? CreateChild(parent, f.Name);
                                slots.SetValue(Blank(list, i.ToString(), item, own), i);
                            }
                        continue;
                    }
                    if (f.GetValue(component) != null) continue;
                    object value = Blank(parent, f.Name, ft, own);
                    if (value != null) f.SetValue(component, value);
                }
            }
            finally { s_Filling.RemoveAt(s_Filling.Count - 1); }
        }

        // The child `name` of `parent` (made when absent) as a `type` (GameObject, Transform or a component, added);
        // null for any other type or one that `own` could hold itself.
        private static object Blank(Transform parent, string name, Type type, Type own)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
            if (type.IsAssignableFrom(own) || own.IsAssignableFrom(type)) return null;
            Type concrete = type == typeof(GameObject) ? type : Concrete(type);
            if (concrete == null) return null;
            Transform child = parent.FindDirect(name) ?? CreateChild(parent, name);
            if (type == typeof(GameObject)) return child.m_GameObject;
            if (type == typeof(Transform)) return child;
            return child.m_GameObject.GetComponentStrict(type) ?? child.m_GameObject.AddComponent(concrete);
        }
    }
}
