// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUISkin, TextAnchor): holds settings, draws nothing.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public sealed class GUIStyle
    {
        public GUIStyle() { }

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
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

        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
    }
}
