// Stand-in for the Google Play Games sign-in and leaderboard service: the local player is signed
// in at once, reported scores are kept per leaderboard, and showing a board prints its scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

        public ILocalUser localUser { get; } = new LocalUser();

        public static PlayGamesPlatform Activate()
        {
            Instance.Scores.Clear();
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.ContainsKey(board)) Scores[board] = new List<long>();
            Scores[board].Add(score);
            Engine.Report("leaderboard", string.Format("{0} reported to {1}", score, board));
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            var scores = Scores.TryGetValue(board, out var list) ? list.OrderByDescending(s => s) : Enumerable.Empty<long>();
            Engine.Report("leaderboard", string.Format("showing {0}: [{1}]", board, string.Join(", ", scores)));
        }

        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(true); }
        }
    }
}
