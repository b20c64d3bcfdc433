// Stand-in for the Unity engine: Time (fixed 1/60 s frames), Input fed by the host, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float k_Step = 1f / 60f;

        public static float time { get; private set; }
        /// <summary>
        /// This is a fixed 1/60 s times timeScale here; Unity measures the real length of each
        /// frame.
        /// </summary>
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
        Ended
    }

    public struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
        public int fingerId { get; }
    }

    public enum KeyCode
    {
        Escape = 27,
        RightArrow = 275,
        LeftArrow = 276
    }

    // The host feeds only keys, which hold for the next frame; there is no mouse or touch.
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException(nameof(index)); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        // A key the host pressed reads as down and up during the next frame.
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Keys.Contains(key); }

        internal static void FeedKey(KeyCode key) { s_PendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_PendingKeys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here; Unity reports the current window or display resolution.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }
}
