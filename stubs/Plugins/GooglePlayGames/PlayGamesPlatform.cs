// Stand-in for the Google Play Games platform: Unity's social platform handing its calls to a Play Games client.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        internal readonly IPlayGamesClient client;
        private readonly PlayGamesLocalUser user;

        public static bool DebugLogEnabled
        {
            get;
            set;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
                }
                return instance;
            }
        }

        private PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            client = PlayGamesClientFactory.GetPlatformPlayGamesClient(config);
            user = new PlayGamesLocalUser(client);
        }

        /// <summary>
        /// Makes the one platform Unity's active social platform.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Drops the platform and its client, so the next Activate starts signed out.
        /// </summary>
        internal static void Reset()
        {
            instance = null;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// The report calls go straight to the client with no sign-in check here, whereas the real
        /// platform logs an error and calls back false when the user is not signed in.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            client.SubmitScore(board, score, callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            client.ReportProgress(achievementID, progress, callback);
        }

        public void ShowAchievementsUI()
        {
            client.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI()
        {
            client.ShowLeaderboardUI();
        }
    }

    internal class PlayGamesLocalUser : ILocalUser
    {
        private readonly IPlayGamesClient client;

        internal PlayGamesLocalUser(IPlayGamesClient client)
        {
            this.client = client;
        }

        public void Authenticate(Action<bool> callback)
        {
            client.Authenticate(callback);
        }

        public bool authenticated
        {
            get { return client.IsAuthenticated(); }
        }
    }
}
