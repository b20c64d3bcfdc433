// The host's side of the Unity engine stand-in (not Unity API): runs frames, feeds input, resets the world.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Each frame advances game time by 1/60 s times Time.timeScale.
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                World.RunFrame();
            }
        }

        // Destroys every object (DontDestroyOnLoad ones too) and puts the engine's state back as at start.
        public static void Reset()
        {
            World.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Social.Reset();
            Application.s_QuitCalled = false;
            // other stand-ins' resets
            UnityEngine.Advertisements.Advertisement.HostReset();
            GooglePlayGames.PlayGamesPlatform.HostReset();
            UnityEngine.Purchasing.UnityPurchasing.HostReset();
        }

        // A key press: GetKeyDown and GetKeyUp read true during the next frame.
        public static void KeyDown(KeyCode key) { Input.FeedKey(key); }

        // Exceptions thrown by messages, coroutines and Invoke targets, caught and logged.
        public static IReadOnlyList<Exception> Errors { get { return World.Errors; } }

        public static bool QuitCalled { get { return Application.s_QuitCalled; } }
    }
}
