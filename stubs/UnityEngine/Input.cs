// Stand-in for UnityEngine.Input (Unity engine): keyboard/mouse state fed by the host's press/hold commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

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

        // Lets the host (or another stand-in) set a named axis directly; cleared with value 0.
        internal static void SetAxis(string name, float value)
        {
            if (value == 0f) s_Axes.Remove(name); else s_Axes[name] = value;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Prev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Prev.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Held) if (!s_Prev.Contains(k)) return true;
                return false;
            }
        }

        public static string inputString
        {
            get
            {
                string s = "";
                foreach (KeyCode k in s_Held)
                {
                    if (s_Prev.Contains(k)) continue;
                    if (k >= KeyCode.A && k <= KeyCode.Z) s += (char)('a' + (k - KeyCode.A));
                    else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) s += (char)('0' + (k - KeyCode.Alpha0));
                    else if (k == KeyCode.Space) s += " ";
                    else if (k == KeyCode.Return) s += "\n";
                    else if (k == KeyCode.Backspace) s += "\b";
                }
                return s;
            }
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_MouseScrollDelta; } }
        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static string compositionString { get { return ""; } }
        public static string[] GetJoystickNames() { return new string[0]; }
        public static void ResetInputAxes() { s_Prev = new HashSet<KeyCode>(s_Held); }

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
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        static KeyCode[] ButtonKeys(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                case "Fire2": return new[] { KeyCode.LeftAlt, KeyCode.Mouse1 };
                case "Fire3": return new[] { KeyCode.LeftShift, KeyCode.Mouse2 };
                case "Jump": return new[] { KeyCode.Space };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                case "Horizontal": return new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D };
                case "Vertical": return new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.W, KeyCode.S };
                default: return new KeyCode[0];
            }
        }
        public static bool GetButton(string buttonName) { foreach (KeyCode k in ButtonKeys(buttonName)) if (GetKey(k)) return true; return false; }
        public static bool GetButtonDown(string buttonName) { foreach (KeyCode k in ButtonKeys(buttonName)) if (GetKeyDown(k)) return true; return false; }
        public static bool GetButtonUp(string buttonName) { foreach (KeyCode k in ButtonKeys(buttonName)) if (GetKeyUp(k)) return true; return false; }

        // Unity's key names ("space", "a", "left", "right shift", "[1]", ...) and KeyCode names.
        internal static KeyCode KeyFromName(string name)
        {
            KeyCode k;
            if (TryParseKey(name, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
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
