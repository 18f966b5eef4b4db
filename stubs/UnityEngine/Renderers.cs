// Stand-in for UnityEngine renderers (Renderer, SpriteRenderer, MeshRenderer, LineRenderer, MeshFilter): property holders, bounds from the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public class Renderer : Component
    {
        internal bool m_Enabled = true;
        internal Material[] m_Materials = new Material[0];
        internal bool m_MaterialsInstanced;
        string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = string.IsNullOrEmpty(value) ? "Default" : value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                else m_Materials = (Material[])m_Materials.Clone();
                m_Materials[0] = value;
                m_MaterialsInstanced = false;
            }
        }

        // Like Unity: reading .material gives this renderer its own copy of the material.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[] { DefaultMaterial() };
                InstanceMaterials();
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_MaterialsInstanced = true; }
        }

        void InstanceMaterials()
        {
            if (m_MaterialsInstanced) return;
            Material[] copy = new Material[m_Materials.Length];
            for (int i = 0; i < copy.Length; i++)
                copy[i] = m_Materials[i] == null ? null : new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Materials = copy;
            m_MaterialsInstanced = true;
        }

        internal virtual Material DefaultMaterial() { return new Material(Shader.Find("Standard")) { name = "Default-Material" }; }

        // Local-space box of what this renderer draws (unit square by default).
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (t == null) return new Bounds();
                return TransformBounds(t, LocalBounds);
            }
        }

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            Vector3 mn = local.min, mx = local.max;
            Bounds b = new Bounds(t.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z);
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        Vector2 m_Size = Vector2.one;

        internal override Material DefaultMaterial() { return new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }; }

        internal override Bounds LocalBounds
        {
            get
            {
                if (drawMode != SpriteDrawMode.Simple) return new Bounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f));
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3 c = b.center;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                return new Bounds(c, b.size);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds
        {
            get
            {
                MeshFilter mf = m_GameObject != null ? m_GameObject.GetComponent<MeshFilter>() : null;
                if (mf != null && mf.sharedMesh != null) return mf.sharedMesh.bounds;
                return base.LocalBounds;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                else if (!m_Instanced) { m_Mesh = m_Mesh.Copy(); m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        List<Vector3> m_Positions = new List<Vector3>();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        [Obsolete] public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }

        internal override Bounds LocalBounds
        {
            get
            {
                if (m_Positions.Count == 0) return new Bounds();
                Bounds b = new Bounds(m_Positions[0], Vector3.zero);
                foreach (Vector3 p in m_Positions) b.Encapsulate(p);
                return b;
            }
        }
    }
}
