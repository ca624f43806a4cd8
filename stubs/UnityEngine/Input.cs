// Stand-in for Unity's Input: the mouse and key state the host sets (Host.SetKey, Host.Mouse); a press or release shows in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        // Mouse buttons are KeyCode.Mouse0 + button.
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void Set(KeyCode key, bool isHeld)
        {
            if (isHeld ? !held.Add(key) : !held.Remove(key)) return;
            (isHeld ? pendingDown : pendingUp).Add(key);
        }

        // At the start of a frame: the presses and releases since the last frame become this frame's.
        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(pendingDown);
            up = new HashSet<KeyCode>(pendingUp);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            down.Clear();
            up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
