// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): keyboard and mouse buttons fed by StandIn.KeyPress/KeyHold/KeyRelease.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349
    }

    public static class Input
    {
        // Per key: the frame it goes down, the frame it comes up (-1 while held).
        class KeyState { public int down = -1, up = -1; }
        static readonly Dictionary<KeyCode, KeyState> keys = new Dictionary<KeyCode, KeyState>();

        static KeyState State(KeyCode k)
        {
            KeyState s;
            if (!keys.TryGetValue(k, out s)) { s = new KeyState(); keys[k] = s; }
            return s;
        }

        internal static void Press(KeyCode k) { KeyState s = State(k); s.down = Time.frameCount + 1; s.up = s.down + 1; }
        internal static void Hold(KeyCode k) { KeyState s = State(k); if (!Held(s)) s.down = Time.frameCount + 1; s.up = -1; }
        internal static void Release(KeyCode k) { KeyState s = State(k); if (s.up < 0 || s.up > Time.frameCount + 1) s.up = Time.frameCount + 1; }
        internal static void Reset() { keys.Clear(); }

        static bool Held(KeyState s)
        {
            int f = Time.frameCount;
            return s.down >= 0 && f >= s.down && (s.up < 0 || f < s.up);
        }

        public static bool GetKey(KeyCode key) { KeyState s; return keys.TryGetValue(key, out s) && Held(s); }
        public static bool GetKeyDown(KeyCode key) { KeyState s; return keys.TryGetValue(key, out s) && s.down == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { KeyState s; return keys.TryGetValue(key, out s) && s.up == Time.frameCount; }

        public static bool GetKey(string name) { return GetKey(Parse(name)); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        // Key names as the engine spells them ("right", "left ctrl", "a", "1", "f12", "enter" ...).
        static KeyCode Parse(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            KeyCode k;
            if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
