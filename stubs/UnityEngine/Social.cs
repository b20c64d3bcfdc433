// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms (a local platform whose user never signs in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    internal sealed class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public string id { get { return "0"; } }
        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_Active = new LocalPlatform();

        public static ISocialPlatform Active
        {
            get { return s_Active; }
            set { s_Active = value ?? new LocalPlatform(); }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        internal static void Reset()
        {
            s_Active = new LocalPlatform();
        }
    }
}
