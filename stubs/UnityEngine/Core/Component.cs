// Stand-in for the Unity engine: Component, the base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // The object a component is being created for, so that its constructor already sees gameObject.
        [ThreadStatic] internal static GameObject s_Owner;
        internal GameObject m_GameObject;

        public Component() { m_GameObject = s_Owner; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.m_Transform; } }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        // Unity 4 shortcut properties.
        public Animation animation { get { return m_GameObject.animation; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public AudioSource audio { get { return m_GameObject.audio; } }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
    }
}
