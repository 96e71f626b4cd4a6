// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration: whether saved games are enabled.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                configuration.EnableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => configuration;
        }
    }
}
