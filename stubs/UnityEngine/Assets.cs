// Stand-in for UnityEngine assets (Sprite, Material, Shader, Texture, Texture2D, RenderTexture, MovieTexture, Mesh, TextAsset, Font, Graphics, AnimationCurve, Gradient): data holders, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20
    }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9, RFloat = 14, RHalf = 15 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        internal int m_Width = 100, m_Height = 100;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize { get { return new Vector2(1f / Math.Max(1, width), 1f / Math.Max(1, height)); } }
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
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
        public bool alphaIsTransparency { get; set; }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "UnityWhite" }; } }
        public static Texture2D blackTexture
        {
            get { Texture2D t = new Texture2D(4, 4) { name = "UnityBlack" }; t.SetPixels(Filled(16, Color.black)); return t; }
        }
        static Color[] Filled(int n, Color c) { Color[] a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_Width), (int)(v * m_Height)); }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null) return;
            Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32()
        {
            Color32[] r = new Color32[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) return;
            for (int i = 0; i < Math.Min(colors.Length, m_Pixels.Length); i++) m_Pixels[i] = colors[i];
        }

        public void LoadRawTextureData(byte[] data)
        {
            m_Raw = data == null ? null : (byte[])data.Clone();
            if (data != null && format == TextureFormat.RGBA32 && data.Length >= m_Pixels.Length * 4)
                for (int i = 0; i < m_Pixels.Length; i++)
                    m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        public byte[] GetRawTextureData()
        {
            if (m_Raw != null) return (byte[])m_Raw.Clone();
            byte[] r = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                r[i * 4] = c.r; r[i * 4 + 1] = c.g; r[i * 4 + 2] = c.b; r[i * 4 + 3] = c.a;
            }
            return r;
        }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
        public byte[] EncodeToPNG() { return GetRawTextureData(); }
        public byte[] EncodeToJPG() { return GetRawTextureData(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(1, width); m_Height = Math.Max(1, height);
            m_Pixels = Filled(m_Width * m_Height, Color.white);
            return true;
        }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width; m_Height = height; this.depth = depth; this.format = format;
        }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        bool m_Created;
        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() { return m_Created; }
        public void DiscardContents() { }
        public void MarkRestoreExpected() { }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
    }

    // Video as a texture: plays nothing; a clip that is not looping counts as finished one frame after Play.
    public sealed class MovieTexture : Texture
    {
        int m_PlayFrame = -1;
        bool m_Playing;
        public bool loop { get; set; }
        public AudioClip audioClip { get; set; }
        public float duration { get { return 0f; } }
        public bool isReadyToPlay { get { return true; } }
        public bool isPlaying { get { return m_Playing && (loop || Engine.CurrentFrame <= m_PlayFrame); } }
        public void Play() { m_Playing = true; m_PlayFrame = Engine.CurrentFrame; }
        public void Pause() { m_Playing = false; }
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
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }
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

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 textureRectOffset { get { return Vector2.zero; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        public Vector4 border { get { return m_Border; } }
        public bool packed { get { return false; } }
        public Texture2D associatedAlphaSplitTexture { get { return null; } }

        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0.2f));
            }
        }

        public Vector2[] vertices
        {
            get
            {
                Bounds b = bounds;
                return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.min.x, b.max.y), new Vector2(b.max.x, b.max.y), new Vector2(b.max.x, b.min.y) };
            }
        }
        public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; } }
        public Vector2[] uv { get { return new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) }; } }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
        static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        internal static void ResetAll() { s_Shaders = new Dictionary<string, Shader>(); s_Globals.Clear(); }

        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader { name = name }; s_Shaders[name] = s; }
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (s_PropertyIds)
            {
                int id;
                if (!s_PropertyIds.TryGetValue(name, out id)) { id = s_PropertyIds.Count + 1; s_PropertyIds[name] = id; }
                return id;
            }
        }
        internal static string IdToName(int id)
        {
            lock (s_PropertyIds)
                foreach (var kv in s_PropertyIds) if (kv.Value == id) return kv.Key;
            return "#" + id;
        }

        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
        public int maximumLOD { get; set; }
        public static int globalMaximumLOD { get; set; }

        public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
        public static void SetGlobalInt(string name, int value) { s_Globals[name] = (float)value; }
        public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[name] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[name] = value; }
        public static float GetGlobalFloat(string name) { object v; return s_Globals.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public static Color GetGlobalColor(string name) { object v; return s_Globals.TryGetValue(name, out v) && v is Color c ? c : Color.clear; }
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
        public static bool IsKeywordEnabled(string keyword) { return false; }
        public static void WarmupAllShaders() { }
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
        [Obsolete] public Material(string contents) { shader = Shader.Find("Standard"); }

        internal override Object CloneAsset()
        {
            return new Material(this) { name = name + "(Clone)" };
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public int passCount { get { return 1; } }
        public bool enableInstancing { get; set; }
        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string name, T fallback) { object v; return name != null && m_Props.TryGetValue(name, out v) && v is T t ? t : fallback; }

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public void SetInt(int nameID, int value) { SetInt(Shader.IdToName(nameID), value); }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public int GetInt(int nameID) { return GetInt(Shader.IdToName(nameID)); }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : Color.clear); }
        public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IdToName(nameID)); }
        public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
        public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
        public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
        public void SetFloatArray(string name, float[] values) { m_Props[name] = values; }
        public void SetColorArray(string name, Color[] values) { m_Props[name] = values; }
        public void SetVectorArray(string name, Vector4[] values) { m_Props[name] = values; }
        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
        public string[] shaderKeywords
        {
            get { return new List<string>(m_Keywords).ToArray(); }
            set { m_Keywords.Clear(); if (value != null) foreach (string k in value) m_Keywords.Add(k); }
        }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            foreach (var kv in mat.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public void Lerp(Material start, Material end, float t)
        {
            if (start == null || end == null) return;
            foreach (var kv in end.m_Props)
            {
                object a;
                start.m_Props.TryGetValue(kv.Key, out a);
                if (a is float fa && kv.Value is float fb) m_Props[kv.Key] = Mathf.Lerp(fa, fb, t);
                else if (a is Color ca && kv.Value is Color cb) m_Props[kv.Key] = Color.Lerp(ca, cb, t);
                else m_Props[kv.Key] = kv.Value;
            }
        }
        public bool SetPass(int pass) { return true; }
        public string GetTag(string tag, bool searchFallbacks) { return ""; }
        public string GetTag(string tag, bool searchFallbacks, string defaultValue) { return defaultValue; }
    }

    [Flags]
    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4, AnyEmissive = 3 }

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
        public int vertexCount { get { return m_Vertices.Length; } }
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
        public Color32[] colors32
        {
            get { Color32[] r = new Color32[colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = colors[i]; return r; }
            set { Color[] r = new Color[value == null ? 0 : value.Length]; for (int i = 0; i < r.Length; i++) r[i] = value[i]; colors = r; }
        }
        public Bounds bounds { get; set; }
        public int subMeshCount { get; set; } = 1;
        public bool isReadable { get { return true; } }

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
        public void RecalculateTangents() { }
        public void MarkDynamic() { }
        public void Optimize() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
        public void SetTriangles(List<int> tris, int submesh) { triangles = tris.ToArray(); }
        public int[] GetTriangles(int submesh) { return triangles; }
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        public void GetVertices(List<Vector3> outVertices) { outVertices.Clear(); outVertices.AddRange(m_Vertices); }
    }

    public class TextAsset : Object
    {
        internal string m_Text = "";
        internal byte[] m_Bytes;

        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text ?? (m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""); } }
        public byte[] bytes { get { return m_Bytes ?? Encoding.UTF8.GetBytes(m_Text ?? ""); } }
        public override string ToString() { return text; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public bool dynamic { get { return true; } }
        public int fontSize { get { return 16; } }
        public int lineHeight { get { return 16; } }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
        public static string[] GetOSInstalledFontNames() { return new string[0]; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool HasCharacter(char c) { return true; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            m_Keys.Add(key);
            m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            return m_Keys.IndexOf(key);
        }
        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }

        // Cubic Hermite between keys, like Unity's curves.
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            if (m_Keys.Count == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Count - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode { get; set; }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys ?? new GradientColorKey[0];
            this.alphaKeys = alphaKeys ?? new GradientAlphaKey[0];
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            GradientColorKey[] ck = colorKeys;
            if (ck.Length > 0)
            {
                c = ck[0].color;
                for (int i = 0; i < ck.Length; i++)
                {
                    if (time <= ck[i].time)
                    {
                        if (i == 0) { c = ck[0].color; break; }
                        float t = (time - ck[i - 1].time) / Math.Max(1e-6f, ck[i].time - ck[i - 1].time);
                        c = mode == GradientMode.Fixed ? ck[i].color : Color.Lerp(ck[i - 1].color, ck[i].color, t);
                        break;
                    }
                    c = ck[i].color;
                }
            }
            float a = 1f;
            GradientAlphaKey[] ak = alphaKeys;
            if (ak.Length > 0)
            {
                a = ak[0].alpha;
                for (int i = 0; i < ak.Length; i++)
                {
                    if (time <= ak[i].time)
                    {
                        if (i == 0) { a = ak[0].alpha; break; }
                        float t = (time - ak[i - 1].time) / Math.Max(1e-6f, ak[i].time - ak[i - 1].time);
                        a = mode == GradientMode.Fixed ? ak[i].alpha : Mathf.Lerp(ak[i - 1].alpha, ak[i].alpha, t);
                        break;
                    }
                    a = ak[i].alpha;
                }
            }
            c.a = a;
            return c;
        }
    }
}
