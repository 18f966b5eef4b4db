// Stand-in for UnityEngine renderers (Renderer, SpriteRenderer, MeshRenderer, LineRenderer, TrailRenderer, MeshFilter, TextMesh): property holders, bounds from the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum SpriteSortPoint { Center = 0, Pivot = 1 }
    public enum LineAlignment { View = 0, Local = 1, TransformZ = 1 }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

    namespace Rendering
    {
        public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
        public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
    }

    public class Renderer : Component
    {
        internal bool m_Enabled = true;
        internal Material[] m_Materials = new Material[0];
        internal bool m_MaterialsInstanced;
        string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = string.IsNullOrEmpty(value) ? "Default" : value; }
        }
        public int sortingLayerID
        {
            get { return SortingLayer.NameToID(m_SortingLayerName); }
            set { m_SortingLayerName = SortingLayer.IDToName(value); }
        }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public uint renderingLayerMask { get; set; } = 1;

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

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_MaterialsInstanced = false; }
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

        public Material[] materials
        {
            get { InstanceMaterials(); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; m_MaterialsInstanced = true; }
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

        public Bounds localBounds { get { return LocalBounds; } }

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

        public void GetPropertyBlock(MaterialPropertyBlock dest) { if (dest != null && m_Block != null) dest.CopyFrom(m_Block); }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block = properties == null ? null : new MaterialPropertyBlock();
            if (properties != null) m_Block.CopyFrom(properties);
        }
        MaterialPropertyBlock m_Block;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public bool isEmpty { get { return m_Values.Count == 0; } }
        public void Clear() { m_Values.Clear(); }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public float GetFloat(string name) { object v; return m_Values.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public Color GetColor(string name) { object v; return m_Values.TryGetValue(name, out v) && v is Color c ? c : Color.clear; }
        public Vector4 GetVector(string name) { object v; return m_Values.TryGetValue(name, out v) && v is Vector4 c ? c : Vector4.zero; }
        public Texture GetTexture(string name) { object v; return m_Values.TryGetValue(name, out v) ? v as Texture : null; }
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Values.Clear();
            foreach (var kv in other.m_Values) m_Values[kv.Key] = kv.Value;
        }
    }

    public struct SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };
        public int id { get; private set; }
        public string name { get { return IDToName(id); } }
        public int value { get { return s_Names.IndexOf(name); } }
        public static SortingLayer[] layers
        {
            get
            {
                SortingLayer[] r = new SortingLayer[s_Names.Count];
                for (int i = 0; i < r.Length; i++) r[i] = new SortingLayer { id = i };
                return r;
            }
        }
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int i = s_Names.IndexOf(name);
            if (i < 0) { s_Names.Add(name); i = s_Names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) { return id >= 0 && id < s_Names.Count ? s_Names[id] : "Default"; }
        public static int GetLayerValueFromID(int id) { return id; }
        public static int GetLayerValueFromName(string name) { return NameToID(name); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public SpriteSortPoint spriteSortPoint { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;
        public bool tileMode { get; set; }
        Vector2 m_Size = Vector2.one;
        public Vector2 size
        {
            get { return drawMode == SpriteDrawMode.Simple && sprite != null ? (Vector2)sprite.bounds.size : m_Size; }
            set { m_Size = value; }
        }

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
        public Mesh additionalVertexStreams { get; set; }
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

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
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
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public Gradient colorGradient { get; set; } = new Gradient();

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                if (m_Positions.Count > value) m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }
        [Obsolete] public int numPositions { get { return positionCount; } set { positionCount = value; } }
        [Obsolete] public void SetVertexCount(int count) { positionCount = count; }
        [Obsolete] public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        [Obsolete] public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero; }
        public void SetPositions(Vector3[] positions) { m_Positions = new List<Vector3>(positions ?? new Vector3[0]); }
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Count);
            for (int i = 0; i < n; i++) positions[i] = m_Positions[i];
            return n;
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

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public bool emitting { get; set; } = true;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public int positionCount { get { return 0; } }
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public Gradient colorGradient { get; set; } = new Gradient();
        public void Clear() { }
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "Hello World";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float offsetZ { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }
}
