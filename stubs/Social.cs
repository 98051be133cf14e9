// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the Google Play
// Games plug-in (GooglePlayGames.PlayGamesPlatform). No server: Authenticate signs in a local player,
// scores and achievement progress are kept in memory, and the UI calls print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowAchievementsUI();
    }

    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        IUserProfile[] friends { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null until PlayGamesPlatform.Activate, so any Social call before that throws; Unity
        /// starts with a built-in platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        readonly LocalPlayer player = new LocalPlayer();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        internal static void Reset() { Instance = new PlayGamesPlatform(); }

        /// <summary>Makes Play Games the platform that Social talks to.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return player; } }

        public void SignOut() { player.authenticated = false; }

        /// <summary>Keeps the best score per leaderboard.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = player.authenticated;
            if (ok && (!best.TryGetValue(board, out long old) || score > old)) best[board] = score;
            callback?.Invoke(ok);
        }

        public void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            bool ok = player.authenticated;
            if (ok) progress[achievementID] = Math.Max(value, progress.TryGetValue(achievementID, out double old) ? old : 0);
            callback?.Invoke(ok);
        }

        public void ShowLeaderboardUI(string board)
        {
            Debug.Log("[Play Games] leaderboard " + board + ": " + (best.TryGetValue(board, out long score) ? player.userName + " " + score : "no scores"));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements: " + (progress.Count == 0 ? "none" : string.Join(", ", progress.Select(p => p.Key + " " + p.Value + "%"))));
        }

        sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; set; }

            public string userName { get { return authenticated ? Environment.UserName : string.Empty; } }

            public IUserProfile[] friends { get { return new IUserProfile[0]; } }

            /// <summary>
            /// Sign-in always succeeds at once, naming the player after the current user account.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
    }
}
