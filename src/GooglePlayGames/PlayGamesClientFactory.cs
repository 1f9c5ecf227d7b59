/*
 * Picks the Play Games client for the current run: a DummyClient inside the Unity editor, and
 * otherwise a NativeClient built from the given configuration and a new AndroidClient, the only
 * case that uses the configuration.
 */
namespace GooglePlayGames
{
    using UnityEngine;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config)
        {
            if (Application.isEditor)
            {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }

            Logger.d("Creating Android IPlayGamesClient Client");
            return new GooglePlayGames.Native.NativeClient(config,
                new GooglePlayGames.Android.AndroidClient());
        }
    }
}
