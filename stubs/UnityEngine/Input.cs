// Stand-in for Unity's Input: nothing is pressed unless the host presses keys, buttons or moves the mouse.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40,
        RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_tapped = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> s_queue = new List<KeyValuePair<KeyCode, bool>>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Vector3 s_lastMouse;
        static Vector2 s_scrollNext;
        static string s_typedNext = "";

        /// <summary>
        /// Public setter here, read-only in Unity, so the host can move the mouse.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static string inputString { get; private set; } = "";
        public static bool anyKey => s_held.Count > 0;
        public static bool anyKeyDown => s_down.Count > 0;
        /// <summary>
        /// Always true here, while Unity reports whether a mouse is actually attached.
        /// </summary>
        public static bool mousePresent => true;

        /// <summary>
        /// Unity has no Press, Hold or Release. Press makes the key held and down at the next
        /// BeginFrame, then up the frame after. Hold keeps the key down until Release, which
        /// applies at the following BeginFrame.
        /// </summary>
        public static void Press(KeyCode key) => s_queue.Add(new KeyValuePair<KeyCode, bool>(key, true));
        public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);
        public static void Hold(KeyCode key) => s_queue.Add(new KeyValuePair<KeyCode, bool>(key, false));
        public static void Release(KeyCode key) { s_tapped.Add(key); }
        public static void Type(string text) => s_typedNext += text;
        public static void Scroll(Vector2 delta) => s_scrollNext += delta;
        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (var k in s_tapped)
                if (s_held.Remove(k)) s_up.Add(k);
            s_tapped.Clear();
            foreach (var p in s_queue)
            {
                if (s_held.Add(p.Key)) s_down.Add(p.Key);
                if (p.Value) s_tapped.Add(p.Key);
            }
            s_queue.Clear();
            inputString = s_typedNext;
            s_typedNext = "";
            mouseScrollDelta = s_scrollNext;
            s_scrollNext = Vector2.zero;
            var d = mousePosition - s_lastMouse;
            s_lastMouse = mousePosition;
            s_axes["Mouse X"] = d.x * 0.1f;
            s_axes["Mouse Y"] = d.y * 0.1f;
            s_axes["Mouse ScrollWheel"] = mouseScrollDelta.y * 0.1f;
            s_axes["Horizontal"] = (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
            s_axes["Vertical"] = (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
        }

        internal static void Reset()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_tapped.Clear(); s_queue.Clear(); s_axes.Clear();
            mousePosition = s_lastMouse = Vector3.zero;
            mouseScrollDelta = s_scrollNext = Vector2.zero;
            inputString = s_typedNext = "";
        }

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetKey(string name) => GetKey(ToKeyCode(name));
        public static bool GetKeyDown(string name) => GetKeyDown(ToKeyCode(name));
        public static bool GetKeyUp(string name) => GetKeyUp(ToKeyCode(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws. GetAxisRaw returns the same
        /// value without Unity's smoothing, so Horizontal jumps straight between -1, 0 and 1.
        /// </summary>
        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        static KeyCode ToKeyCode(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 3 && name[0] == '[' && char.IsDigit(name[1])) return KeyCode.Keypad0 + (name[1] - '0');
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
            }
            var camel = Regex.Replace(name, @"(^| )([a-z])", m => m.Groups[2].Value.ToUpperInvariant());
            if (Enum.TryParse(camel, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
