// Stand-in for UnityEngine.Input (engine stand-in): a state that the host or a test sets; Down and Up flags last one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static bool mousePresent { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); buttons.Clear(); touchList.Clear();
            mousePosition = Vector3.zero; mousePresent = true; gyro = new Gyroscope();
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        /// <summary>Host side: presses or releases a key (mouse buttons are Mouse0..Mouse2).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        /// <summary>Host side: sets an axis or a named button.</summary>
        public static void SetAxis(string axis, float value) { axes[axis] = value; }
        public static void SetButton(string button, bool pressed) { buttons[button] = pressed; }
        public static void SetTouches(params Touch[] list) { touchList = list.ToList(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// A name that Named cannot map becomes KeyCode.None in this stub, so the call returns
        /// false. Unity throws an ArgumentException for an unknown key name.
        /// </summary>
        public static bool GetKeyDown(string name) { return down.Contains(Named(name)); }

        /// <summary>Key names as the engine's input manager spells them: "a", "space", "up", "escape".</summary>
        static KeyCode Named(string name)
        {
            if (name.Length == 1) return (KeyCode)char.ToLowerInvariant(name[0]);
            if (name == "up" || name == "down" || name == "left" || name == "right") name += "Arrow";
            return System.Enum.TryParse(name, true, out KeyCode key) ? key : KeyCode.None;
        }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An axis that was never set gives 0 in this stub. Unity throws an ArgumentException for
        /// an axis that is not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0f; }
        /// <summary>
        /// A button that was never set gives false in this stub. Unity throws an ArgumentException
        /// for a button that is not set up.
        /// </summary>
        public static bool GetButton(string button) { return buttons.TryGetValue(button, out bool v) && v; }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}
