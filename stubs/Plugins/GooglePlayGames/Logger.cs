// Stand-in for the Google Play Games plugin's logger.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    public class Logger
    {
        /// <summary>
        /// Writes a debug line when PlayGamesPlatform.DebugLogEnabled is on.
        /// </summary>
        public static void d(string msg)
        {
            if (PlayGamesPlatform.DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + msg);
            }
        }
    }
}
