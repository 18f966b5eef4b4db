// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags/layers, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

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
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.RegisterNewRoot(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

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

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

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

        public SceneManagement.Scene scene
        {
            get { return SceneManagement.SceneManager.SceneFor(this); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            if (!m_IsAsset) Engine.RefreshActivation(this);
        }

        [Obsolete] public void SetActiveRecursively(bool state) { SetActive(state); }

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

        public Component GetComponent(string type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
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

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            for (int i = 0; i < m_Components.Count; i++)
                if (type.IsInstanceOfType(m_Components[i]) && !m_Components[i].m_Destroyed) list.Add(m_Components[i]);
            return list.ToArray();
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
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.ActiveInChain) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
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
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.ActiveInChain) continue;
                list.AddRange(go.GetComponents(type));
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveInChain) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.ActiveInChain) continue;
                list.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        // ---- messages ----------------------------------------------------------------------------
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = Engine.SendMessageTo(this, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool found = false;
            foreach (GameObject go in new List<GameObject>(Engine.Subtree(this)))
                if (go.activeInHierarchy) found |= Engine.SendMessageTo(go, methodName, parameter);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                found |= Engine.SendMessageTo(t.m_GameObject, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- finding -----------------------------------------------------------------------------
        public static GameObject Find(string name) { return Engine.FindGameObject(name); }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllLiveGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllLiveGameObjects())
                if (go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }
}
