// Stand-in for the Unity Ads SDK: ready once initialised; Show reports the result the host set.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool m_Initialized;

        // Host side: the result every Show reports (a test sets Skipped or Failed).
        public static ShowResult HostResult { get; set; } = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            m_Initialized = true;
            Debug.Log("Advertisement initialized: " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return m_Initialized;
        }

        // No ad is played: the result is handed back at once.
        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(HostResult);
        }

        // Host side: not initialised, result Finished.
        internal static void HostReset()
        {
            m_Initialized = false;
            HostResult = ShowResult.Finished;
        }
    }
}
