// Stand-in for the Google Play Games basic API: the client contract, its configuration and the editor's dummy client.
using System;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void ReportProgress(string achievementId, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
    }

    /// <summary>
    /// The editor's client: refuses sign-in and reports nothing.
    /// </summary>
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            Logger.d("DummyClient: sign-in is not available in the editor");
            Answer(callback, false);
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            Answer(callback, false);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Answer(callback, false);
        }

        public void ShowLeaderboardUI()
        {
        }

        public void ShowAchievementsUI()
        {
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
