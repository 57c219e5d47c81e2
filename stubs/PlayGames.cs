// Stand-in for Unity's Social API and the Google Play Games plug-in: no sign-in service. Sign-in
// succeeds unless the example or a test makes it refuse; achievements and scores are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    /// <summary>Hands every call to the active platform.</summary>
    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace GooglePlayGames
{
    /// <summary>The platform is its own local user.</summary>
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool refuseSignIn;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        private readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        private bool _signedIn;

        public static void Activate() => Social.Active = Instance;
        public ILocalUser localUser => this;
        public bool IsAuthenticated() => _signedIn;

        public void Authenticate(Action<bool> callback)
        {
            // The callback runs here before Authenticate returns, with the outcome taken from
            // refuseSignIn; the Play Games plug-in answers later, once its sign-in flow ends.
            _signedIn = !refuseSignIn;
            Console.WriteLine("Play Games: sign-in " + (_signedIn ? "succeeded" : "refused"));
            callback(_signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            _achievements.TryGetValue(achievementID, out double before);
            _achievements[achievementID] = Math.Max(before, progress);
            Console.WriteLine("Play Games: achievement " + achievementID + " at " + progress + (progress >= 100 ? ", unlocked" : ""));
            // Every report succeeds here and is only printed and kept in memory, whereas the
            // plug-in sends it to the Play Games service.
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            _scores.TryGetValue(board, out long best);
            _scores[board] = Math.Max(best, score);
            Console.WriteLine("Play Games: score " + score + " posted to " + board);
            callback(true);
        }

        public void ShowAchievementsUI() =>
            Console.WriteLine("Play Games: achievements unlocked: " + string.Join(", ", _achievements.Where(a => a.Value >= 100).Select(a => a.Key)));

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("Play Games: leaderboard " + board + ", best " + (_scores.TryGetValue(board, out long best) ? best.ToString() : "none"));
    }
}
