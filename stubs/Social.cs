// Stand-in for the engine's (Unity) Social sign-in service and the Play Games activation: signs in,
// keeps the best reported scores in memory and prints scores and achievement progress.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Sign-in and leaderboards in memory; achievements are printed.
    /// </summary>
    public static class Social
    {
        /// <summary>
        /// The player on this device.
        /// </summary>
        public class LocalUser
        {
            public bool authenticated { get; internal set; }

            /// <summary>
            /// Always signs in and calls back true.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[social] signed in");
                callback?.Invoke(true);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static LocalUser localUser { get { return user; } }

        /// <summary>
        /// The board keeps the best score reported to it.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best)
            {
                scores[board] = score;
            }
            Console.WriteLine("[social] score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[social] achievement " + achievementID + " at " + progress + "%");
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[social] leaderboards:" + (scores.Count == 0 ? " no scores" : ""));
            foreach (KeyValuePair<string, long> board in scores)
            {
                Console.WriteLine("[social]   " + board.Key + ": " + board.Value);
            }
        }

        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>
    /// Makes Play Games the Social platform; nothing to do here.
    /// </summary>
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
        }
    }
}
