// Stand-in for UnityEngine assets (Sprite, Material, Shader, Texture, Texture2D, RenderTexture, MovieTexture, Mesh, TextAsset, Graphics): data holders, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20
    }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        internal int m_Width = 100, m_Height = 100;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;
        byte[] m_Raw;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
            this.format = format;
            mipmapCount = 1;
            m_Pixels = new Color[m_Width * m_Height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }

        public void LoadRawTextureData(byte[] data)
        {
            m_Raw = data == null ? null : (byte[])data.Clone();
            if (data != null && format == TextureFormat.RGBA32 && data.Length >= m_Pixels.Length * 4)
                for (int i = 0; i < m_Pixels.Length; i++)
                    m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
    }

    // Video as a texture: plays nothing; a clip that is not looping counts as finished one frame after Play.
    public sealed class MovieTexture : Texture
    {
        int m_PlayFrame = -1;
        bool m_Playing;
        public bool loop { get; set; }
        public bool isPlaying { get { return m_Playing && (loop || Engine.CurrentFrame <= m_PlayFrame); } }
        public void Play() { m_Playing = true; m_PlayFrame = Engine.CurrentFrame; }
        public void Stop() { m_Playing = false; }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
        internal Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        internal Vector2 m_Pivot = new Vector2(50f, 50f);   // in pixels, like Sprite.pivot
        internal float m_PixelsPerUnit = 100f;
        internal Vector4 m_Border;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            // pivot is normalized (0..1) relative to rect, as in Unity.
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit,
                m_Border = border,
                name = texture != null ? texture.name : "",
            };
        }

        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0.2f));
            }
        }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        internal static void ResetAll() { s_Shaders = new Dictionary<string, Shader>(); s_Globals.Clear(); }

        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader { name = name }; s_Shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
            foreach (string k in source.m_Keywords) m_Keywords.Add(k);
        }

        internal override Object CloneAsset()
        {
            return new Material(this) { name = name + "(Clone)" };
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        T Get<T>(string name, T fallback) { object v; return name != null && m_Props.TryGetValue(name, out v) && v is T t ? t : fallback; }

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : Color.clear); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        public Mesh() { name = ""; }

        internal Mesh Copy()
        {
            Mesh m = new Mesh
            {
                name = name + " Instance",
                m_Vertices = (Vector3[])m_Vertices.Clone(),
                m_Triangles = (int[])m_Triangles.Clone(),
                uv = (Vector2[])uv.Clone(), uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(),
                normals = (Vector3[])normals.Clone(), tangents = (Vector4[])tangents.Clone(),
                bounds = bounds,
            };
            return m;
        }

        internal override Object CloneAsset() { Mesh m = Copy(); m.name = name + "(Clone)"; return m; }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                int[] t = value ?? new int[0];
                foreach (int i in t)
                    if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                m_Triangles = (int[])t.Clone();
            }
        }
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Triangles = new int[0];
            uv = new Vector2[0]; uv2 = new Vector2[0]; normals = new Vector3[0]; tangents = new Vector4[0]; colors = new Color[0];
            bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                Vector3 a = m_Vertices[m_Triangles[i]], b = m_Vertices[m_Triangles[i + 1]], c = m_Vertices[m_Triangles[i + 2]];
                Vector3 f = Vector3.Cross(b - a, c - a);
                n[m_Triangles[i]] += f; n[m_Triangles[i + 1]] += f; n[m_Triangles[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class TextAsset : Object
    {
        internal string m_Text = "";
        internal byte[] m_Bytes;

        public TextAsset() { }

        public string text { get { return m_Text ?? (m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""); } }
        public override string ToString() { return text; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
