// Stand-in for Unity's input: keys, mouse and touches as the start's commands set them for each
// frame. Positions have Unity's bottom-left origin; the GUI sees the top-left one.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab, Return, Escape, Space, Delete, BackQuote, Menu, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow, PageUp, PageDown, LeftShift, RightShift,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        B, C, E, F, K, P, S, T, X
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>
        /// What the commands hold in this frame: keys, the mouse button and its position (top-left
        /// origin), and the touches.
        /// </summary>
        internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static bool s_IsMouseHeld;
        internal static Vector2 s_Mouse;
        internal static Touch[] s_Touches = new Touch[0];
        private static HashSet<KeyCode> s_PreviousKeys = new HashSet<KeyCode>();
        private static bool s_WasMouseHeld;

        public static bool simulateMouseWithTouches = true;
        public static bool multiTouchEnabled;

        internal static void reset()
        {
            s_Keys = new HashSet<KeyCode>();
            s_PreviousKeys = new HashSet<KeyCode>();
            s_IsMouseHeld = false;
            s_WasMouseHeld = false;
            s_Touches = new Touch[0];
            simulateMouseWithTouches = true;
        }

        /// <summary>
        /// The first touch also acts as the mouse, as Unity does with simulateMouseWithTouches.
        /// </summary>
        internal static void beginFrame()
        {
            if (simulateMouseWithTouches && s_Touches.Length > 0)
            {
                s_Mouse = new Vector2(s_Touches[0].position.x, Screen.height - s_Touches[0].position.y);
                s_IsMouseHeld = s_Touches[0].phase != TouchPhase.Ended;
            }
        }

        internal static void endFrame()
        {
            s_PreviousKeys = new HashSet<KeyCode>(s_Keys);
            s_WasMouseHeld = s_IsMouseHeld;
        }

        internal static Vector2 guiMousePosition { get { return s_Mouse; } }

        #region keys

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);
        }

        /// <summary>
        /// "Fire1" is the left mouse button.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            return buttonName == "Fire1" && s_IsMouseHeld;
        }

        /// <summary>
        /// No mouse motion or wheel comes from the commands.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return 0;
        }

        #endregion

        #region mouse and touches

        public static Vector3 mousePosition { get { return new Vector3(s_Mouse.x, Screen.height - s_Mouse.y, 0); } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_IsMouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_IsMouseHeld && !s_WasMouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !s_IsMouseHeld && s_WasMouseHeld;
        }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        #endregion
    }
}
