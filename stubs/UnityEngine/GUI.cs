// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState, GUISkin, GUIContent, RectOffset, TextAnchor): holds settings, draws nothing.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextClipping { Overflow = 0, Clip = 1 }
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public Rect Add(Rect rect) { return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical); }
        public Rect Remove(Rect rect) { return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical); }
    }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
        public Texture2D[] scaledBackgrounds { get; set; } = new Texture2D[0];
    }

    [Serializable]
    public sealed class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
            richText = other.richText; clipping = other.clipping; font = other.font; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight; imagePosition = other.imagePosition;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
        }
        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public float lineHeight { get { return fontSize > 0 ? fontSize : 16f; } }
        public static GUIStyle none { get { return new GUIStyle(); } }

        public Vector2 CalcSize(GUIContent content)
        {
            float h = lineHeight;
            string t = content != null ? content.text : "";
            return new Vector2(t.Length * h * 0.5f + padding.horizontal, h + padding.vertical);
        }
        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle verticalSlider { get; set; } = new GUIStyle();
        public GUIStyle scrollView { get; set; } = new GUIStyle();
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
        public GUIStyle GetStyle(string styleName) { return FindStyle(styleName) ?? new GUIStyle { name = styleName }; }
        public GUIStyle FindStyle(string styleName)
        {
            foreach (GUIStyle s in new[] { box, label, textField, textArea, button, toggle, window })
                if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (GUIStyle s in customStyles) if (s != null && s.name == styleName) return s;
            return null;
        }
    }

    public static class GUI
    {
        static GUISkin s_Skin;
        public static GUISkin skin
        {
            get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; }
            set { s_Skin = value; }
        }
        internal static void ResetAll() { s_Skin = null; color = Color.white; backgroundColor = Color.white; contentColor = Color.white; enabled = true; changed = false; depth = 0; matrix = Matrix4x4.identity; }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content) { }
        public static void Box(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool RepeatButton(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return text; }
        public static string TextArea(Rect position, string text) { return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static string PasswordField(Rect position, string password, char maskChar) { return password; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
        public static int Toolbar(Rect position, int selected, string[] texts) { return selected; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return ""; }
        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
    }
}
