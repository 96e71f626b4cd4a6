// Stand-in for UnityEngine.SocialPlatforms.Local: a local player that signs in at once; progress and scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; init; }
            public double percentCompleted { get; init; }
            public bool completed => percentCompleted >= 100;
            public bool hidden => false;
        }

        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public ILocalUser localUser { get; } = new LocalUser();

        /// <summary>
        /// Any id is accepted and only the highest progress is kept, whereas Unity's Local reports
        /// false for an id that has no achievement description.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            this.progress[achievementID] = Math.Max(progress, this.progress.GetValueOrDefault(achievementID));
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board, long.MinValue));
            callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) =>
            callback(progress.Select(p => new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray<IAchievement>());

        public void ShowAchievementsUI() => Debug.Log("Social: achievements UI");
    }
}
