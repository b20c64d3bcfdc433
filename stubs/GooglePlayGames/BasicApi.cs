// Stand-in for the Google Play Games plugin's BasicApi: achievement state, data source and client configuration.
namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public bool IsUnlocked { get; internal set; }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    // Saved games are always on here.
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
