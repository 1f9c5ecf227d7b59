// Stand-in for the Chartboost ads SDK: interstitials and rewarded videos cached and shown at once, no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        InternetUnavailable,
        NoAdFound
    }

    public static class Chartboost
    {
        /// <summary>
        /// The reward a watched video pays, as set for the app on the ad network.
        /// </summary>
        internal static int reward = 30;
        internal static readonly HashSet<string> cachedInterstitials = new HashSet<string>();
        internal static readonly HashSet<string> cachedRewardedVideos = new HashSet<string>();
        internal static int interstitialsShown;
        internal static int rewardedVideosShown;

        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        /// <summary>
        /// Nobody clicks a video here, so no handler is kept.
        /// </summary>
        public static event Action<CBLocation> didClickRewardedVideo
        {
            // Handlers added here are dropped and never called; the real SDK keeps them and raises
            // the event when the player clicks.
            add { }
            remove { }
        }
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        /// <summary>
        /// Empties the caches and counts and drops every event handler.
        /// </summary>
        internal static void Reset()
        {
            cachedInterstitials.Clear();
            cachedRewardedVideos.Clear();
            interstitialsShown = 0;
            rewardedVideosShown = 0;
            didDisplayRewardedVideo = null;
            didCompleteRewardedVideo = null;
            didCloseRewardedVideo = null;
            didCacheRewardedVideo = null;
            didDismissRewardedVideo = null;
            didFailToLoadRewardedVideo = null;
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cachedInterstitials.Contains(location.ToString());
        }

        public static void cacheInterstitial(CBLocation location)
        {
            cachedInterstitials.Add(location.ToString());
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cachedInterstitials.Remove(location.ToString()))
            {
                Debug.Log("Chartboost interstitial not cached at " + location);
                return;
            }
            interstitialsShown++;
            Debug.Log("Chartboost interstitial shown at " + location);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return cachedRewardedVideos.Contains(location.ToString());
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            cachedRewardedVideos.Add(location.ToString());
            // The event fires inside this call; the real SDK raises it later, once a video has
            // been downloaded.
            if (didCacheRewardedVideo != null)
            {
                didCacheRewardedVideo(location);
            }
        }

        /// <summary>
        /// Plays a cached video through: display, complete with the reward, close, dismiss.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            if (!cachedRewardedVideos.Remove(location.ToString()))
            {
                Debug.Log("Chartboost rewarded video not cached at " + location);
                if (didFailToLoadRewardedVideo != null)
                {
                    didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
                }
                return;
            }
            rewardedVideosShown++;
            Debug.Log("Chartboost rewarded video shown at " + location);
            // All four events fire in order inside this call, before it returns, and the reward is
            // always the reward field; the real SDK raises them later as the video plays and
            // closes.
            if (didDisplayRewardedVideo != null)
            {
                didDisplayRewardedVideo(location);
            }
            if (didCompleteRewardedVideo != null)
            {
                didCompleteRewardedVideo(location, reward);
            }
            if (didCloseRewardedVideo != null)
            {
                didCloseRewardedVideo(location);
            }
            if (didDismissRewardedVideo != null)
            {
                didDismissRewardedVideo(location);
            }
        }
    }
}
