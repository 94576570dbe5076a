// Stand-in for UnityEngine.Input (Unity engine): keys, buttons, axes and the mouse as the host sets them.
// A press made between frames is seen during the next frame (GetKeyDown/GetButtonDown), as in Unity.
// Mouse0 also gives one touch: Began in the frame of the press, Ended in the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        class ButtonState { public bool held; public int pressedFrame = -10; public int releasedFrame = -10; }

        static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        static readonly Dictionary<KeyCode, ButtonState> keys = new Dictionary<KeyCode, ButtonState>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { foreach (var k in keys.Values) if (k.held || k.pressedFrame == Time.frameCount - 1) return true; return false; } }
        public static bool anyKeyDown { get { foreach (var k in keys.Values) if (k.pressedFrame == Time.frameCount - 1) return true; return false; } }

        // ---- what the host (and CrossPlatformInputManager) sets ----
        /// <summary>The key goes down now and up after the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            ButtonState s = Key(key);
            s.pressedFrame = Time.frameCount;
            s.releasedFrame = Time.frameCount + 1;
        }
        public static void SetButton(string name, bool down)
        {
            ButtonState s = Button(name);
            if (down == s.held) return;
            s.held = down;
            if (down) s.pressedFrame = Time.frameCount; else s.releasedFrame = Time.frameCount;
        }
        public static void SetAxisValue(string name, float value) { axes[name] = value; }

        static ButtonState Key(KeyCode k) { ButtonState s; if (!keys.TryGetValue(k, out s)) keys[k] = s = new ButtonState(); return s; }
        static ButtonState Button(string n) { ButtonState s; if (!buttons.TryGetValue(n, out s)) buttons[n] = s = new ButtonState(); return s; }

        internal static void EndFrame() { }

        // ---- what the game reads ----
        public static bool GetKeyDown(KeyCode key) { return Key(key).pressedFrame == Time.frameCount - 1; }
        public static bool GetKey(KeyCode key) { ButtonState s = Key(key); return s.held || s.pressedFrame == Time.frameCount - 1; }
        public static bool GetKeyUp(KeyCode key) { return Key(key).releasedFrame == Time.frameCount - 1; }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// A button name that was never set is created here and reads as not pressed, where Unity
        /// throws ArgumentException for a button not set up in the input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return Button(name).pressedFrame == Time.frameCount - 1; }
        public static bool GetButton(string name) { ButtonState s = Button(name); return s.held || s.pressedFrame == Time.frameCount - 1; }
        public static bool GetButtonUp(string name) { return Button(name).releasedFrame == Time.frameCount - 1; }
        /// <summary>
        /// An axis that was never set reads 0 here, where Unity throws ArgumentException for an
        /// axis not set up in the input settings.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        /// <summary>
        /// Returns the same stored value as GetAxis with no smoothing on either, whereas Unity's
        /// GetAxis can be smoothed by the axis settings and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        static KeyCode KeyFromName(string name)
        {
            KeyCode k;
            // Enum member names are matched ignoring case, so Unity key names such as "left shift"
            // or "up" give KeyCode.None here. Unity accepts those names and throws
            // ArgumentException for unknown ones.
            return System.Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }

        public static Touch[] touches
        {
            get
            {
                ButtonState s = Key(KeyCode.Mouse0);
                int f = Time.frameCount - 1;
                if (s.pressedFrame == f) return new[] { new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Began, tapCount = 1 } };
                if (s.releasedFrame == f) return new[] { new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Ended, tapCount = 1 } };
                return new Touch[0];
            }
        }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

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
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }
}
