// Stand-in for the AdMob ads plugin: banners and interstitials kept as state and written to the log, no network.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AdPosition
    {
        public const int BOTTOM_CENTER = 8;

        internal static string Name(int position)
        {
            return position == BOTTOM_CENTER ? "BOTTOM_CENTER" : position.ToString();
        }
    }

    public class Admob
    {
        private static Admob instance;

        /// <summary>
        /// Banners showing: instance name -> "size position marginY", e.g. "Banner BOTTOM_CENTER -15".
        /// </summary>
        internal readonly Dictionary<string, string> banners = new Dictionary<string, string>();
        internal bool interstitialLoaded;
        internal int interstitialsShown;

        public static Admob Instance()
        {
            if (instance == null)
            {
                instance = new Admob();
            }
            return instance;
        }

        /// <summary>
        /// Drops the instance with its banners and interstitial.
        /// </summary>
        internal static void Reset()
        {
            instance = null;
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            string where = size + " " + AdPosition.Name(position) + " " + marginY;
            banners[instanceName] = where;
            Debug.Log("AdMob banner " + instanceName + " shown: " + where);
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName))
            {
                Debug.Log("AdMob banner " + instanceName + " removed");
            }
        }

        public bool isInterstitialReady()
        {
            return interstitialLoaded;
        }

        public void loadInterstitial()
        {
            // The ad is ready at once; the real plugin requests one over the network and reports
            // it ready only later, if one loads.
            interstitialLoaded = true;
        }

        public void showInterstitial()
        {
            if (!interstitialLoaded)
            {
                Debug.Log("AdMob interstitial not loaded");
                return;
            }
            interstitialLoaded = false;
            interstitialsShown++;
            Debug.Log("AdMob interstitial shown");
        }
    }
}
