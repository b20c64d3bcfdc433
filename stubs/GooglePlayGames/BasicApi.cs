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

    public struct PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled;

        public class Builder
        {
            private bool m_SavedGamesEnabled;

            public Builder EnableSavedGames()
            {
                m_SavedGamesEnabled = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = m_SavedGamesEnabled };
            }
        }
    }
}
