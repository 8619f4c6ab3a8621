// Stand-in for the Unity engine: Instantiate, a deep copy of an object tree with its components, where
// references into the copied tree point at the copies (fields copied as Unity serializes them); and the defaults
// Unity's serializer gives a new or copied script (empty arrays and lists, new [Serializable] class instances).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> s_All = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, position, rotation, null);
            if (original is Component component)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CloneTree(component.m_GameObject, position, rotation, map);
                return (Object)map[component];
            }
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation, Dictionary<object, object> map)
        {
            map ??= new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObject(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            Transform t = root.m_Transform;
            t.m_LocalPosition = position ?? original.m_Transform.position;
            t.m_LocalRotation = rotation ?? original.m_Transform.rotation;
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            Engine.RefreshTree(root);
            return root;
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, Engine.s_BuildingPrefab, source.m_Lenient);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.m_Transform, ct = copy.m_Transform;
            map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = copy.AddComponentInternal(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children.ToArray()) CopyObject(child.m_GameObject, ct, map, pairs);
            return copy;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        // Engine components (this assembly) copy all their state; game scripts copy their serialized fields.
        private static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            if (source is Behaviour sb) ((Behaviour)copy).m_Enabled = sb.m_Enabled;
            Type type = source.GetType();
            FieldInfo[] fields = type.Assembly == typeof(Object).Assembly ? AllFields(type) : SerializedFields(type);
            bool engine = type.Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in fields) f.SetValue(copy, CloneValue(f.GetValue(source), map, engine));
            SetDefaults(copy);
        }

        // As Unity creates or deserializes a script: its null serialized arrays and lists become empty and its null
        // fields of a [Serializable] class get a new instance, filled the same way (to Unity's depth limit of 7).
        internal static void SetDefaults(Component component)
        {
            if (component.GetType().Assembly != typeof(Object).Assembly) SetDefaults(component, 0);
        }

        private static void SetDefaults(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (ft.IsArray) { if (value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (value == null) f.SetValue(target, Activator.CreateInstance(ft)); }
                else if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && depth < 7)
                {
                    if (value == null)
                    {
                        try { value = Activator.CreateInstance(ft, true); }
                        catch (MissingMethodException) { value = RuntimeHelpers.GetUninitializedObject(ft); }
                        catch (TargetInvocationException e) { Engine.LogException(e); continue; }
                        f.SetValue(target, value);
                    }
                    SetDefaults(value, depth + 1);
                }
            }
        }

        private static FieldInfo[] AllFields(Type type)
        {
            if (s_All.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) list.AddRange(t.GetFields(Declared));
            return s_All[type] = list.ToArray();
        }

        // Fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Serialized.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType, true)) list.Add(f);
                }
            }
            return s_Serialized[type] = list.ToArray();
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        // Engine state (engine = true) is copied whole: its dictionaries and helper objects (e.g. animation states)
        // become the copy's own, their back references pointing at the copies.
        private static object CloneValue(object value, Dictionary<object, object> map, bool engine)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object || value is Delegate) return value;
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, engine), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map, engine));
                return copy;
            }
            if (engine && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value) copy[CloneValue(entry.Key, map, engine)] = CloneValue(entry.Value, map, engine);
                return copy;
            }
            bool engineHelper = engine && type.Assembly == typeof(Object).Assembly;
            if (engineHelper || (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly))
            {
                object copy = s_MemberwiseClone.Invoke(value, null);
                // The copy is recorded, so a second reference in the tree to the same
                // [Serializable] class instance gets this same copy; Unity's serializer stores
                // such a class (without [SerializeReference]) by value, so its clone gives each
                // referencing field a separate copy.
                map[value] = copy;
                foreach (FieldInfo f in engineHelper ? AllFields(type) : SerializedFields(type))
                    f.SetValue(copy, CloneValue(f.GetValue(value), map, engine));
                return copy;
            }
            return value;
        }
    }
}
