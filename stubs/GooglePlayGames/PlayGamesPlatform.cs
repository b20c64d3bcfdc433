// Stand-in for the Google Play Games plugin's platform: local-player sign-in, achievements, leaderboard scores and saved games kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    /// <summary>
    /// InitializeInstance ignores the configuration, unlike the plugin, which builds its client
    /// from it; in this stub the call only replaces any instance.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform m_Instance;

        // The service's side, shared by every instance: achievements by id, best score by board.
        private static readonly Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>();
        private static readonly Dictionary<string, long> m_BestScores = new Dictionary<string, long>();

        private readonly LocalPlayer m_LocalUser = new LocalPlayer();
        private readonly ISavedGameClient m_SavedGameClient;

        private PlayGamesPlatform()
        {
            m_SavedGameClient = new MemorySavedGameClient(m_LocalUser);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new PlayGamesPlatform();
                return m_Instance;
            }
        }

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            m_Instance = new PlayGamesPlatform();
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public ISavedGameClient SavedGame
        {
            get { return m_SavedGameClient; }
        }

        public void SignOut()
        {
            m_LocalUser.SignOut();
        }

        public Achievement GetAchievement(string achievementId)
        {
            Achievement achievement;
            if (!m_Achievements.TryGetValue(achievementId, out achievement))
            {
                achievement = new Achievement();
                m_Achievements[achievementId] = achievement;
            }
            return achievement;
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!m_LocalUser.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            // Progress under 100 leaves nothing behind in this stub, while the plugin turns it
            // into steps of an incremental achievement.
            if (progress >= 100.0)
                GetAchievement(achievementId).IsUnlocked = true;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!m_LocalUser.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            long best;
            if (!m_BestScores.TryGetValue(board, out best) || score > best)
                m_BestScores[board] = score;
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            // This only logs and raises a host flag, while the plugin opens the game's
            // achievements screen.
            Debug.Log("PlayGamesPlatform: achievements UI shown");
            HostAchievementsUIShown = true;
        }

        public void ShowLeaderboardUI()
        {
            // As above, no leaderboard screen opens here.
            Debug.Log("PlayGamesPlatform: leaderboard UI shown");
            HostLeaderboardUIShown = true;
        }

        // Host side: makes the next sign-ins fail.
        public static bool HostSignInFails { get; set; }

        // Host side: whether the achievements or leaderboard UI was asked for.
        public static bool HostAchievementsUIShown { get; private set; }
        public static bool HostLeaderboardUIShown { get; private set; }

        // Host side: the unlocked achievement ids, the best score per board, the saved files by name.
        public static string[] HostUnlockedAchievements
        {
            get { return m_Achievements.Where(pair => pair.Value.IsUnlocked).Select(pair => pair.Key).ToArray(); }
        }

        public static IReadOnlyDictionary<string, long> HostBestScores
        {
            get { return m_BestScores; }
        }

        public static IReadOnlyDictionary<string, byte[]> HostSavedFiles
        {
            get { return MemorySavedGameClient.Files; }
        }

        // Host side: no instance, nothing unlocked, scored or saved, sign-in succeeds.
        internal static void HostReset()
        {
            m_Instance = null;
            m_Achievements.Clear();
            m_BestScores.Clear();
            MemorySavedGameClient.Files.Clear();
            HostSignInFails = false;
            HostAchievementsUIShown = false;
            HostLeaderboardUIShown = false;
        }

        // The device's player: signing in always succeeds unless the host made it fail.
        private class LocalPlayer : ILocalUser
        {
            public string id { get; private set; } = string.Empty;

            public bool authenticated { get; private set; }

            /// <summary>
            /// This answers at once, with no sign-in screen or network call, while the plugin calls
            /// back only after its sign-in flow.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !HostSignInFails;
                id = authenticated ? "local-player" : string.Empty;
                callback?.Invoke(authenticated);
            }

            public void SignOut()
            {
                authenticated = false;
                id = string.Empty;
            }
        }
    }
}
