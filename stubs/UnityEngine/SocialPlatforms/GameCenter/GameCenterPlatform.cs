// Stand-in for UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform: Game Center is not on this platform; the reset only logs.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback) => Debug.Log("GameCenter: reset all achievements");
    }
}
