// Stand-in for UnityEngine.UI layout and canvas helpers (CanvasScaler, GraphicRaycaster, LayoutElement, layout groups, ContentSizeFitter, LayoutRebuilder): settings only, no layout pass.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters = 0, Millimeters = 1, Inches = 2, Points = 3, Picas = 4 }

        public ScaleMode uiScaleMode { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96f;
        public float defaultSpriteDPI { get; set; } = 96f;
        public float dynamicPixelsPerUnit { get; set; } = 1f;
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        public override Camera eventCamera { get { Canvas c = GetComponent<Canvas>(); return c != null ? c.worldCamera : null; } }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        public virtual bool ignoreLayout { get; set; }
        public virtual float minWidth { get; set; } = -1f;
        public virtual float minHeight { get; set; } = -1f;
        public virtual float preferredWidth { get; set; } = -1f;
        public virtual float preferredHeight { get; set; } = -1f;
        public virtual float flexibleWidth { get; set; } = -1f;
        public virtual float flexibleHeight { get; set; } = -1f;
        public virtual int layoutPriority { get; set; } = 1;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4 }
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1f;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect)
        {
            LayoutElement e = rect != null ? rect.GetComponent<LayoutElement>() : null;
            if (e != null && e.preferredWidth >= 0f) return e.preferredWidth;
            Text t = rect != null ? rect.GetComponent<Text>() : null;
            return t != null ? t.preferredWidth : (rect != null ? rect.rect.width : 0f);
        }
        public static float GetPreferredHeight(RectTransform rect)
        {
            LayoutElement e = rect != null ? rect.GetComponent<LayoutElement>() : null;
            if (e != null && e.preferredHeight >= 0f) return e.preferredHeight;
            Text t = rect != null ? rect.GetComponent<Text>() : null;
            return t != null ? t.preferredHeight : (rect != null ? rect.rect.height : 0f);
        }
    }
}
