// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, RawImage, Text, Mask, RectMask2D, Shadow, Outline): properties only, nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial
        {
            get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }; return s_DefaultUI; }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return null; } }
        public int depth { get { return 0; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                if (r == null && gameObject != null) r = gameObject.AddComponent<CanvasRenderer>();
                return r;
            }
        }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void SetNativeSize() { }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return isActiveAndEnabled && raycastTarget; }
        public void PixelAdjustPoint(Vector2 point) { }
        public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : new Rect(); }

        // The cross fades finish at once: there are no frames of rendering to spread them over.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true); }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer r = canvasRenderer;
            if (r == null) return;
            Color c = r.GetColor();
            if (useRGB) { c.r = targetColor.r; c.g = targetColor.g; c.b = targetColor.b; }
            if (useAlpha) c.a = targetColor.a;
            r.SetColor(c);
        }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer r = canvasRenderer;
            if (r != null) r.SetAlpha(alpha);
        }
        public void RegisterDirtyLayoutCallback(Events.UnityAction action) { }
        public void UnregisterDirtyLayoutCallback(Events.UnityAction action) { }
        public void RegisterDirtyVerticesCallback(Events.UnityAction action) { }
        public void UnregisterDirtyVerticesCallback(Events.UnityAction action) { }
        public void RegisterDirtyMaterialCallback(Events.UnityAction action) { }
        public void UnregisterDirtyMaterialCallback(Events.UnityAction action) { }
    }

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;
        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
        public bool isMaskingGraphic { get; set; }
        public virtual void RecalculateClipping() { }
        public virtual void RecalculateMasking() { }
        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
        public virtual void Cull(Rect clipRect, bool validRect) { }
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
        public MaskableGraphic.CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();
        [Serializable] public class CullStateChangedEvent : Events.UnityEvent<bool> { }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum OriginHorizontal { Left = 0, Right = 1 }
        public enum OriginVertical { Bottom = 0, Top = 1 }
        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }
        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public bool useSpriteMesh { get; set; }
        public float pixelsPerUnitMultiplier { get; set; } = 1f;
        public bool hasBorder { get { return overrideSprite != null && overrideSprite.border.sqrMagnitude > 0f; } }
        public float pixelsPerUnit { get { return overrideSprite != null ? overrideSprite.pixelsPerUnit / 100f : 1f; } }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
        public float preferredWidth { get { return overrideSprite != null ? overrideSprite.rect.width / pixelsPerUnit : 0f; } }
        public float preferredHeight { get { return overrideSprite != null ? overrideSprite.rect.height / pixelsPerUnit : 0f; } }
        public override void SetNativeSize()
        {
            if (overrideSprite == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            if (m_Texture == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
        }
    }

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; SetVerticesDirty(); }
        }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float pixelsPerUnit { get { return 1f; } }
        public override Texture mainTexture { get { return m_Font != null && m_Font.material != null ? m_Font.material.mainTexture : null; } }

        // A rough measure: half the font size a character, one line height a line.
        public virtual float preferredWidth
        {
            get
            {
                float w = 0f;
                foreach (string line in (m_Text ?? "").Split('\n')) w = Math.Max(w, line.Length * m_FontSize * 0.5f);
                return w;
            }
        }
        public virtual float preferredHeight { get { return (m_Text ?? "").Split('\n').Length * m_FontSize * lineSpacing; } }
        public void FontTextureChanged() { }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }
    }

    public class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Rect canvasRect { get { return rectTransform != null ? rectTransform.rect : new Rect(); } }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic { get { return GetComponent<Graphic>(); } }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public class Outline : Shadow { }
    public class PositionAsUV1 : BaseMeshEffect { }
}
