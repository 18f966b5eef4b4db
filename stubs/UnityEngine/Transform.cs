// Stand-in for UnityEngine.Transform (Unity engine): parent/children and real TRS maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // Counts every change of any transform; m_Stamp is the count at this transform's last change (or its making).
        // A world box worked out at count N still holds while no transform on its chain has a stamp above N.
        internal static int s_Version;
        internal int m_Stamp = ++s_Version;

        public bool hasChanged { get; set; }

        // ---- local -------------------------------------------------------------------------------
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; m_Stamp = ++s_Version; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.Normalized(); hasChanged = true; m_Stamp = ++s_Version; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; m_Stamp = ++s_Version; } }
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        // ---- world -------------------------------------------------------------------------------
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        // ---- points and directions ---------------------------------------------------------------
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 lp = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            return DivideScale(Quaternion.Inverse(m_LocalRotation) * (lp - m_LocalPosition), m_LocalScale);
        }

        static Vector3 DivideScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        // ---- moving ------------------------------------------------------------------------------
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

        // ---- hierarchy ---------------------------------------------------------------------------
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("Cannot make a transform a child of its own descendant."); return; }
            if (ReferenceEquals(p, null) == false && p.m_Destroyed) p = null;
            if (p == m_Parent) return;

            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;

            GameObject go = m_GameObject;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.RemoveRoot(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (!go.m_IsAsset && !go.m_Destroyed) Engine.AddRoot(go);
            if (p != null) go.m_DontDestroyOnLoad = false;

            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = DivideScale(ws, ps);
            }
            hasChanged = true;
            m_Stamp = ++s_Version;
            if (p != null && p.m_GameObject.m_IsAsset != go.m_IsAsset) MarkAsset(this, p.m_GameObject.m_IsAsset);
            if (!go.m_IsAsset) Engine.RefreshActivation(go);
        }

        static void MarkAsset(Transform t, bool asset)
        {
            t.m_GameObject.m_IsAsset = asset;
            foreach (Transform c in t.m_Children) MarkAsset(c, asset);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            string[] parts = n.Split('/');
            Transform cur = this;
            foreach (string part in parts)
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                    if (c.m_GameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;
            public ChildEnumerator(Transform outer) { m_Outer = outer; }
            public object Current { get { return m_Outer.m_Children[m_Index]; } }
            public bool MoveNext() { return ++m_Index < m_Outer.m_Children.Count; }
            public void Reset() { m_Index = -1; }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
