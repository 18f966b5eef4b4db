// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags/layers, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal bool m_PendingDestroy;
        internal string m_SceneName;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.RegisterNewRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.SceneOf(transform.root.gameObject); } }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
                m_Layer = value;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_IsAsset && !m_Destroyed && ActiveInChain; }
        }

        // activeSelf along the parent chain, ignoring whether this is a prefab asset.
        internal bool ActiveInChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            if (!m_IsAsset) Engine.RefreshActivation(this);
        }

        // ---- components --------------------------------------------------------------------------
        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>()
        {
            for (int i = 0; i < m_Components.Count; i++)
                if (m_Components[i] is T t && !m_Components[i].m_Destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
                if (type.IsInstanceOfType(m_Components[i]) && !m_Components[i].m_Destroyed) return m_Components[i];
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            for (int i = 0; i < m_Components.Count; i++)
                if (m_Components[i] is T t && !m_Components[i].m_Destroyed) results.Add(t);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.ActiveInChain) continue;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.ActiveInChain) continue;
                for (int i = 0; i < go.m_Components.Count; i++)
                    if (go.m_Components[i] is T t && !go.m_Components[i].m_Destroyed) results.Add(t);
            }
        }

        // ---- messages ----------------------------------------------------------------------------
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = Engine.SendMessageTo(this, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding -----------------------------------------------------------------------------
        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
    }
}
