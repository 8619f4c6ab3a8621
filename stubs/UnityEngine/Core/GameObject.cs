// Stand-in for the Unity engine: GameObject, a node of the scene holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        // An asset (a loaded prefab) is never in the scene: no life cycle, not found, copied in by Instantiate.
        internal readonly bool m_Asset;
        // A placeholder for a prefab that is not shipped: Find creates children, GetComponent adds components.
        internal bool m_Lenient;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object") { }

        // Made while a registered prefab is built, it is part of that asset.
        public GameObject(string name) : this(name, Engine.s_BuildingPrefab, false) { }

        internal GameObject(string name, bool asset, bool lenient)
        {
            this.name = name;
            m_Asset = asset;
            m_Lenient = lenient;
            m_Transform = (Transform)AddComponentInternal(typeof(Transform));
            if (!asset) Engine.s_Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    GameObject go = t.m_GameObject;
                    if (!go.m_ActiveSelf || go.m_Asset) return false;
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag, unlike Unity, which raises an error when the tag is
            // not defined in the project.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer
        {
            get { return m_Layer; }
            // Any int is kept as the layer, unlike Unity, which accepts only layers 0 to 31 and
            // logs an error for other values.
            set { m_Layer = value; }
        }

        // ---- components

        internal Component AddComponentInternal(Type type)
        {
            GameObject previous = Component.s_Owner;
            Component.s_Owner = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_Owner = previous; }
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_Asset && c is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type type = Lenient.FindComponentType(className);
            if (type == null)
            {
                Engine.LogError("AddComponent: the script '" + className + "' could not be found (on '" + name + "').");
                return null;
            }
            return AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            // A second Transform passes this check and is added, unlike Unity, which refuses it
            // and returns null.
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Engine.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            foreach (Type required in Lenient.RequiredComponents(componentType))
                if (GetComponentStrict(required) == null) AddComponent(Lenient.Concrete(required) ?? required);
            Component c = AddComponentInternal(componentType);
            Cloner.SetDefaults(c);
            if (m_Lenient) Lenient.FillFields(c);
            if (c is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
            return c;
        }

        internal Component GetComponentStrict(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // On a placeholder an absent component is added (when it is a component type).
        internal Component GetOrAddLenient(Type type)
        {
            Component c = GetComponentStrict(type);
            if (c != null || !m_Lenient) return c;
            Type concrete = Lenient.Concrete(type);
            return concrete == null ? null : AddComponent(concrete);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>
        /// On a placeholder a missing component is added and returned here, where Unity would
        /// return null.
        /// </summary>
        public Component GetComponent(Type type) { return GetOrAddLenient(type); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            // Only activeSelf is checked, so under an inactive parent the search still finds
            // components, where Unity skips objects that are not active in the hierarchy.
            if (!includeInactive && !m_ActiveSelf) return;
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    into.Add(c);
                    if (firstOnly) return;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        internal Component[] ComponentsInChildren(Type type, bool includeInactive, bool firstOnly)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, firstOnly);
            return list.ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] found = ComponentsInChildren(type, false, true);
            if (found.Length > 0) return found[0];
            // On a placeholder, a search of the tree that finds nothing adds the component to this
            // object itself, where Unity returns null.
            return m_Lenient ? GetOrAddLenient(type) : null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Component[] found = ComponentsInChildren(typeof(T), includeInactive, false);
            var result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        // Unity 4 shortcut properties.
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }

        // ---- messages

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = Messages.SendTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                received |= Messages.SendTo(t.m_GameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = Broadcast(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        private bool Broadcast(string methodName, object parameter)
        {
            bool received = Messages.SendTo(this, methodName, parameter);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                received |= child.m_GameObject.Broadcast(methodName, parameter);
            return received;
        }

        // ---- finding

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.m_GameObject.name == parts[i])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 && (!fromRoot || t == null)) return go;
            }
            return null;
        }
    }
}
