// Stand-in for UnityEngine.Camera (Unity engine): viewport/screen/world conversions with real maths, renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public sealed class Camera : Behaviour
    {
        static List<Camera> s_Cameras = new List<Camera>();

        internal static void ResetAll() { s_Cameras = new List<Camera>(); current = null; }

        internal override void OnEngineAttach() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        internal override void OnEngineDetach() { s_Cameras.Remove(this); }

        // A 2D game: cameras default to orthographic, size 5.
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; } = true;
        public int targetDisplay { get; set; }
        public int eventMask { get; set; } = -1;
        internal Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect = -1f;

        public static Camera current { get; internal set; }

        public static Camera main
        {
            get
            {
                Camera best = null;
                foreach (Camera c in s_Cameras)
                    if (!c.m_Destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera") && (best == null || c.depth < best.depth)) best = c;
                return best;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in s_Cameras) if (!c.m_Destroyed && c.isActiveAndEnabled) list.Add(c);
                list.Sort((a, b) => a.depth.CompareTo(b.depth));
                return list.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }
        public static int GetAllCameras(Camera[] cameras)
        {
            Camera[] all = allCameras;
            int n = Math.Min(all.Length, cameras.Length);
            Array.Copy(all, cameras, n);
            return n;
        }

        public Rect rect { get { return m_NormalizedViewPortRect; } set { m_NormalizedViewPortRect = value; } }

        public Rect pixelRect
        {
            get
            {
                Rect r = m_NormalizedViewPortRect;
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                m_NormalizedViewPortRect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public int scaledPixelWidth { get { return pixelWidth; } }
        public int scaledPixelHeight { get { return pixelHeight; } }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }

        float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeightAt(v.z);
            float hw = hh * aspect;
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
            float hh = HalfHeightAt(local.z);
            float hw = hh * aspect;
            if (Math.Abs(hh) < 1e-12f || Math.Abs(hw) < 1e-12f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (s.x - p.x) / p.width : 0f, p.height != 0f ? (s.y - p.y) / p.height : 0f, s.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Transform t = transform;
            if (orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
                return new Ray(origin, t.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            return new Ray(t.position, far - t.position);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                Matrix4x4 m = Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
                Matrix4x4 flip = Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
                return flip * m;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                    return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { }
        }
        public void ResetProjectionMatrix() { }
        public void ResetWorldToCameraMatrix() { }

        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; cullingMask = other.cullingMask;
            m_NormalizedViewPortRect = other.m_NormalizedViewPortRect; targetTexture = other.targetTexture;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }
}
