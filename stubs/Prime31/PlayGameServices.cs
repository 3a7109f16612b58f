// Stand-in for the Prime31 Play Game Services plug-in (sign-in and leaderboard service): a local
// player signs in, submitted scores are kept, and the leaderboard prints a board's scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action<string, string> submitScoreFailedEvent;

        internal static void Authenticated(string playerName)
        {
            authenticationSucceededEvent?.Invoke(playerName);
        }
    }

    public static class PlayGameServices
    {
        public static bool signedIn;
        public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        public static bool isSignedIn()
        {
            return signedIn;
        }

        /// <summary>
        /// Signs in at once and raises the success event inside the call; the real sign-in answers
        /// later and can fail.
        /// </summary>
        public static void authenticate()
        {
            signedIn = true;
            GPGManager.Authenticated("local player");
        }

        public static void submitScore(string leaderboardId, long score)
        {
            scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
        }

        public static void showLeaderboard(string leaderboardId)
        {
            var board = scores.Where(s => s.Key == leaderboardId).Select(s => s.Value).OrderByDescending(s => s);
            Debug.Log("[leaderboard] " + leaderboardId + ": " + string.Join(", ", board));
        }
    }
}
