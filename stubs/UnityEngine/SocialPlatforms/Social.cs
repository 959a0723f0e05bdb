// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (sign-in service, not rebuilt): calls go to the active platform; the default one is a local player kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform s_active;

        public static ISocialPlatform Active
        {
            get { return s_active ?? (s_active = new Local()); }
            set { s_active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only the sign-in state and one Authenticate are declared; Unity's ILocalUser also carries
    /// the IUserProfile members, friends, underage and LoadFriends.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    // The local player: Authenticate succeeds; every report needs it first, as on a real platform.
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }
    }

    // Best score per board and achievement progress (percent), kept in memory; the "UIs" print them.
    public class Local : ISocialPlatform
    {
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        private readonly LocalUser m_user = new LocalUser();

        public ILocalUser localUser { get { return m_user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Report(callback, () =>
            {
                long best;
                if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report(callback, () =>
            {
                double old;
                achievements.TryGetValue(achievementID, out old);
                achievements[achievementID] = Math.Max(old, Math.Min(progress, 100.0));
            });
        }

        public void ShowLeaderboardUI() { Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " = " + s.Value))); }

        public virtual void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + string.Join(", ", achievements.Select(a => a.Key + " = " + a.Value + "%")));
        }

        // Signed in: keeps the report and answers true; else answers false.
        protected void Report(Action<bool> callback, Action keep)
        {
            bool signed = m_user.authenticated;
            if (signed) keep();
            else Debug.Log("Social: authenticate before reporting");
            if (callback != null) callback(signed);
        }
    }
}
