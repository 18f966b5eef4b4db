// Stand-in for UnityEngine.Object (Unity engine): base of every engine object, with Unity's "fake null" after Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        string m_Name;

        public Object()
        {
            m_InstanceID = s_nextId++;
        }

        public virtual string name
        {
            get { return m_Name ?? ""; }
            set { m_Name = value; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return m_InstanceID; }

        // ---- fake null -------------------------------------------------------------------------
        static bool IsNullOrDead(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNullOrDead(a), bn = IsNullOrDead(b);
            if (an && bn) return true;
            if (an || bn) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNullOrDead(o); }

        // ---- creation ----------------------------------------------------------------------------
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.InstantiateObject(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.InstantiateObject(original, null, true, position, rotation); }

        // ---- destruction -------------------------------------------------------------------------
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNullOrDead(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNullOrDead(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNullOrDead(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- finding -----------------------------------------------------------------------------
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            if (type == typeof(GameObject)) return Engine.FirstLive(go => go.activeInHierarchy);
            Component found = null;
            Engine.FirstLive(go =>
            {
                if (!go.activeInHierarchy) return false;
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    Component c = go.m_Components[i];
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) { found = c; return true; }
                }
                return false;
            });
            return found;
        }

        // Used by Instantiate for non-GameObject assets (materials, sprites, ...).
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = s_nextId++;
            copy.name = name + "(Clone)";
            return copy;
        }
    }
}
