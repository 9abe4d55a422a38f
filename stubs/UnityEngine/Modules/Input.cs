// Stand-in for the Unity engine (UnityEngine): Input and KeyCode, answering from state the host sets through UnityStandIn.HostInput.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, End = 279,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string[] joysticks = new string[0];
        internal static Vector3 mouse;

        public static Vector3 mousePosition => mouse;
        public static bool anyKey => keys.Count > 0 || buttons.Count > 0;
        public static bool anyKeyDown => keys.Any(k => !prevKeys.Contains(k)) || buttons.Any(b => !prevButtons.Contains(b));
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && prevKeys.Contains(key);
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonDown(string name) => buttons.Contains(name) && !prevButtons.Contains(name);
        public static bool GetButtonUp(string name) => !buttons.Contains(name) && prevButtons.Contains(name);
        /// <summary>
        /// An axis name never set through HostInput, or a null name, gives 0 here, while Unity
        /// raises an error for an axis that is not set up in its input manager.
        /// </summary>
        public static float GetAxis(string name) => name != null && axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Returns exactly what GetAxis returns, while Unity's GetAxisRaw reads the axis without
        /// the smoothing that GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            prevKeys.Clear();
            prevKeys.UnionWith(keys);
            prevButtons.Clear();
            prevButtons.UnionWith(buttons);
        }

        internal static void ResetState()
        {
            UnityStandIn.HostInput.Clear();
            EndFrame();
        }
    }
}

namespace UnityStandIn
{
    public static class HostInput
    {
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.keys.Add(key); else Input.keys.Remove(key);
        }

        public static void SetButton(string name, bool held)
        {
            if (held) Input.buttons.Add(name); else Input.buttons.Remove(name);
        }

        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetJoystickNames(params string[] names) => Input.joysticks = (string[])(names ?? new string[0]).Clone();
        public static void SetMouse(Vector3 position) => Input.mouse = position;
        public static void SetMouseButton(int button, bool held) => SetKey(KeyCode.Mouse0 + button, held);

        public static void Clear()
        {
            Input.keys.Clear();
            Input.buttons.Clear();
            Input.axes.Clear();
            Input.joysticks = new string[0];
            Input.mouse = Vector3.zero;
        }
    }
}
