// Stand-in for UnityEngine.Camera (Unity engine): viewport/screen/world conversions with real maths, renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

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
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        internal Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect = -1f;

        public static Camera current { get; internal set; }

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
    }
}
