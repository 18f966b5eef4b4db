// Stand-in for UnityEngine.Input (Unity engine): keyboard/mouse state fed by the host's press/hold commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Prev = new HashSet<KeyCode>();
        static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;
        internal static Vector2 s_MouseScrollDelta;

        internal static void Reset()
        {
            s_Held = new HashSet<KeyCode>();
            s_Prev = new HashSet<KeyCode>();
            s_Axes = new Dictionary<string, float>();
            s_MousePosition = Vector3.zero;
            s_MouseScrollDelta = Vector2.zero;
            simulateMouseWithTouches = true;
            multiTouchEnabled = false;
        }

        // Called by the player at the start of each frame with the keys held during that frame.
        internal static void SetFrameKeys(IEnumerable<KeyCode> held)
        {
            s_Prev = s_Held;
            s_Held = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Prev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Prev.Contains(key); }

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; }

        static float KeyAxis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0f;
            if (GetKey(pos1) || GetKey(pos2)) v += 1f;
            if (GetKey(neg1) || GetKey(neg2)) v -= 1f;
            return v;
        }

        public static float GetAxis(string axisName)
        {
            float v;
            if (axisName != null && s_Axes.TryGetValue(axisName, out v)) return v;
            switch (axisName)
            {
                case "Horizontal": return KeyAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return KeyAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                case "Mouse ScrollWheel": return s_MouseScrollDelta.y;
                default: return 0f;
            }
        }

        internal static bool TryParseKey(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            string n = name.Trim();
            string l = n.ToLowerInvariant();
            switch (l)
            {
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "enter": key = KeyCode.Return; return true;
                case "esc": key = KeyCode.Escape; return true;
                case "left shift": key = KeyCode.LeftShift; return true;
                case "right shift": key = KeyCode.RightShift; return true;
                case "left ctrl": key = KeyCode.LeftControl; return true;
                case "right ctrl": key = KeyCode.RightControl; return true;
                case "left alt": key = KeyCode.LeftAlt; return true;
                case "right alt": key = KeyCode.RightAlt; return true;
                case "page up": key = KeyCode.PageUp; return true;
                case "page down": key = KeyCode.PageDown; return true;
            }
            if (l.Length == 1)
            {
                char c = l[0];
                if (c >= 'a' && c <= 'z') { key = KeyCode.A + (c - 'a'); return true; }
                if (c >= '0' && c <= '9') { key = KeyCode.Alpha0 + (c - '0'); return true; }
            }
            if (l.Length == 3 && l[0] == '[' && l[2] == ']' && l[1] >= '0' && l[1] <= '9') { key = KeyCode.Keypad0 + (l[1] - '0'); return true; }
            if (l.StartsWith("mouse ") && int.TryParse(l.Substring(6), out int mb)) { key = KeyCode.Mouse0 + mb; return true; }
            if (Enum.TryParse(n.Replace(" ", ""), true, out key) && Enum.IsDefined(typeof(KeyCode), key) && !int.TryParse(n, out _)) return true;
            key = KeyCode.None;
            return false;
        }
    }
}
