// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer (Unity UI core in UnityEngine): property holders.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public bool overridePixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas
        {
            get { return m_GameObject == null || transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        public int renderOrder { get { return sortingOrder; } }

        // A screen-space root canvas covers the screen.
        internal override void OnEngineAttach()
        {
            if (renderMode != RenderMode.WorldSpace && transform is RectTransform rt && transform.parent == null)
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        public static void ForceUpdateCanvases() { }
        public static Material GetDefaultCanvasMaterial() { return new Material(Shader.Find("UI/Default")); }
        public static event Action willRenderCanvases;
        internal static void RaiseWillRender() { Action a = willRenderCanvases; if (a != null) a(); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        float m_Alpha = 1f;
        Material m_Material;
        Texture m_Texture;

        public bool cull { get; set; }
        public bool hasPopInstruction { get; set; }
        public int materialCount { get; set; } = 1;
        public int popMaterialCount { get; set; }
        public int absoluteDepth { get { return 0; } }
        public bool hasMoved { get { return false; } }
        public bool cullTransparentMesh { get; set; }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public float GetAlpha() { return m_Alpha; }
        public float GetInheritedAlpha()
        {
            float a = m_Alpha;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null) { a *= g.alpha; if (g.ignoreParentGroups) break; }
            }
            return a;
        }
        public void SetMaterial(Material material, int index) { m_Material = material; }
        public void SetMaterial(Material material, Texture texture) { m_Material = material; m_Texture = texture; }
        public Material GetMaterial() { return m_Material; }
        public Material GetMaterial(int index) { return m_Material; }
        public void SetTexture(Texture texture) { m_Texture = texture; }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }
}
