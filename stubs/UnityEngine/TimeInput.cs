// Stand-in for the Unity engine: Time (fixed 1/60 s frames), Input fed by the host, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float k_Step = 1f / 60f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = k_Step;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            deltaTime = k_Step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = k_Step;
            timeScale = 1f;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    // What the host feeds in holds for the next frame only (the mouse position stays).
    public static class Input
    {
        internal static Vector3 s_MousePosition;
        private static readonly HashSet<int> s_PendingDown = new HashSet<int>();
        private static readonly HashSet<int> s_PendingUp = new HashSet<int>();
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<int> s_Down = new HashSet<int>();
        private static readonly HashSet<int> s_Up = new HashSet<int>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static Touch[] s_PendingTouches = new Touch[0];
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool GetMouseButtonDown(int button) { return s_Down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return s_Up.Contains(button); }

        // A key the host pressed reads as down and up during the next frame.
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Keys.Contains(key); }

        internal static void FeedMouse(int button, bool down) { (down ? s_PendingDown : s_PendingUp).Add(button); }
        internal static void FeedKey(KeyCode key) { s_PendingKeys.Add(key); }
        internal static void FeedTouches(Touch[] touches) { s_PendingTouches = touches ?? new Touch[0]; }

        internal static void BeginFrame()
        {
            Move(s_PendingDown, s_Down);
            Move(s_PendingUp, s_Up);
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_Touches = s_PendingTouches;
            s_PendingTouches = new Touch[0];
        }

        private static void Move(HashSet<int> from, HashSet<int> to)
        {
            to.UnionWith(from);
            from.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Keys.Clear();
            s_Touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_PendingKeys.Clear();
            s_PendingTouches = new Touch[0];
            s_MousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }
}
