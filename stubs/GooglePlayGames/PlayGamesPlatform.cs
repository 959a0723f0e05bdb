// Stand-in for the Google Play Games plugin (sign-in service, not rebuilt): a local player in memory, as the Social platform.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform s_instance;

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

        // Steps added to each incremental achievement.
        public readonly Dictionary<string, int> increments = new Dictionary<string, int>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_instance == null) s_instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void Reset()
        {
            s_instance = null;
            DebugLogEnabled = false;
        }

        /// <summary>
        /// Only adds the steps to an in-memory count per achievement, unlike the plugin, which
        /// sends the increment to Google Play Games.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Report(callback, () =>
            {
                int old;
                increments.TryGetValue(achievementID, out old);
                increments[achievementID] = old + steps;
            });
        }

        /// <summary>
        /// Logs the stored score instead of opening the plugin's leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            long score;
            Debug.Log("Leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out score) ? score.ToString() : "no score"));
        }

        public override void ShowAchievementsUI()
        {
            base.ShowAchievementsUI();
            Debug.Log("Achievement steps: " + string.Join(", ", increments.Select(a => a.Key + " = " + a.Value)));
        }
    }
}
