// Stand-in for GooglePlayGames.PlayGamesPlatform: the local social platform plus saved games in files; the leaderboard UI only logs.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static bool DebugLogEnabled { get; set; }

        public ISavedGameClient SavedGame { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) =>
            Instance = new PlayGamesPlatform { SavedGame = configuration.EnableSavedGames ? new SavedGameClient() : null };

        /// <summary>
        /// Called before InitializeInstance, this sets Social.Active to null, while Play Games'
        /// Activate creates an instance first.
        /// </summary>
        public static void Activate() => Social.Active = Instance;

        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("PlayGames: leaderboard UI " + leaderboardId);
    }
}
