// Stand-in for the Google Play Games device client: signs in the local player and keeps boards and achievements.
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
    /// <summary>
    /// The Android side the device client talks through; nothing to hold here.
    /// </summary>
    public class AndroidClient
    {
    }
}

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient
    {
        internal readonly PlayGamesClientConfiguration config;
        internal readonly GooglePlayGames.Android.AndroidClient androidClient;
        internal bool authenticated;
        /// <summary>
        /// Each board's best reported score.
        /// </summary>
        internal readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        /// <summary>
        /// Each achievement reported at progress 100 or more.
        /// </summary>
        internal readonly HashSet<string> unlockedAchievements = new HashSet<string>();

        public NativeClient(PlayGamesClientConfiguration config, GooglePlayGames.Android.AndroidClient androidClient)
        {
            this.config = config;
            this.androidClient = androidClient;
        }

        /// <summary>
        /// Signs in the device's local player (the machine's user).
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here, at once and without any service; the real client signs
            // in through Google Play services and can fail or be cancelled.
            authenticated = true;
            Debug.Log("Play Games: signed in " + Environment.UserName);
            Answer(callback, true);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (!authenticated)
            {
                Debug.Log("Play Games: score not reported, not signed in");
                Answer(callback, false);
                return;
            }
            long best;
            if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
            {
                bestScores[leaderboardId] = score;
            }
            Answer(callback, true);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!authenticated)
            {
                Debug.Log("Play Games: progress not reported, not signed in");
                Answer(callback, false);
                return;
            }
            if (progress >= 100 && unlockedAchievements.Add(achievementId))
            {
                Debug.Log("Play Games: achievement unlocked " + achievementId);
            }
            Answer(callback, true);
        }

        public void ShowLeaderboardUI()
        {
            if (!authenticated)
            {
                Debug.Log("Play Games: boards not shown, not signed in");
                return;
            }
            // Writes the boards to the log instead of opening the Google Play leaderboard screen
            // as the real client does.
            Debug.Log("Play Games leaderboards:");
            foreach (KeyValuePair<string, long> board in bestScores)
            {
                Debug.Log("  " + board.Key + ": " + board.Value);
            }
        }

        public void ShowAchievementsUI()
        {
            if (!authenticated)
            {
                Debug.Log("Play Games: achievements not shown, not signed in");
                return;
            }
            Debug.Log("Play Games achievements unlocked:");
            foreach (string achievement in unlockedAchievements)
            {
                Debug.Log("  " + achievement);
            }
        }

        private static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                callback(success);
            }
        }
    }
}
