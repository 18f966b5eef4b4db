// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal List<string> m_PrefabMembers;   // fields/properties set by a prefab file (copied by Instantiate)

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return m_GameObject != null ? m_GameObject.tag : "Untagged"; }
            set { if (m_GameObject != null) m_GameObject.tag = value; }
        }

        // Hooks for other stand-ins in this assembly (physics etc.): called once the component is attached to a
        // live (non-asset) object, and when it is destroyed.
        internal virtual void OnEngineAttach() { }
        internal virtual void OnEngineDetach() { }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null && !m_GameObject.m_IsAsset && !m_Destroyed)
                    mb.RefreshState();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
