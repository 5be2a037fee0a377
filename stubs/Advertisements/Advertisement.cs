// Stand-in for Unity Ads (an ad service): Advertisement, ShowOptions, ShowResult; ready once initialised.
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
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        /// <summary>
        /// Reports a result at once and shows nothing. Unity Ads reports the result when its ad
        /// closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (options.resultCallback != null)
                options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
