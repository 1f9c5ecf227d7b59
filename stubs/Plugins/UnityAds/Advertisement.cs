// Stand-in for the Unity Ads SDK: ready once initialized, every show plays through, no network.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static int showCount;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized
        {
            get;
            private set;
        }

        /// <summary>
        /// Back to not initialized, nothing shown.
        /// </summary>
        internal static void Reset()
        {
            isInitialized = false;
            showCount = 0;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads initialized: " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            // Ready as soon as Initialize has run, for any placement, whereas the Unity Ads SDK
            // reports each placement ready only once an ad for it has loaded.
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                showCount++;
                result = ShowResult.Finished;
                Debug.Log("Unity Ads video shown: " + placementId);
            }
            else
            {
                Debug.Log("Unity Ads not ready: " + placementId);
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
