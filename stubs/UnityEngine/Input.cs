// Part of the stand-in for the Unity engine: Input (no device; the host may press keys for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Input with no device. A key passed to PressKey counts as down and held only
    /// during the next frame, and every other query returns a fixed value.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch { public int fingerId { get; set; } public Vector2 position { get; set; } public Vector2 deltaPosition { get; set; } public TouchPhase phase { get; set; } public int tapCount { get; set; } }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static int downFrame = -1;
        /// <summary>Host: the key counts as pressed (GetKeyDown / GetKey) during the next frame.</summary>
        public static void PressKey(KeyCode key) { if (downFrame != Time.frameCount + 1) down.Clear(); down.Add(key); downFrame = Time.frameCount + 1; }
        static bool Down(KeyCode k) => downFrame == Time.frameCount && down.Contains(k);
        public static bool GetKeyDown(KeyCode key) => Down(key);
        public static bool GetKeyDown(string name) => System.Enum.TryParse<KeyCode>(name, true, out var k) && Down(k);
        public static bool GetKey(KeyCode key) => Down(key) || held.Contains(key);
        public static bool GetKey(string name) => System.Enum.TryParse<KeyCode>(name, true, out var k) && GetKey(k);
        /// <summary>
        /// This is always false, whereas Unity reports the frame in which a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        /// <summary>
        /// This is always 0, whereas Unity returns the configured axis value.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool anyKey => downFrame == Time.frameCount && down.Count > 0;
        public static bool anyKeyDown => anyKey;
        public static string inputString => "";
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => new Touch();
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => true;
        public static bool mousePresent => false;
        public static Vector3 acceleration => new Vector3(0, -1, 0);
        public static bool imeIsSelected => false;
    }
}
