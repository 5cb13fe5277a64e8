// Stand-in for the engine's (Unity) ad service: an ad is always ready, and showing it prints and
// reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>
        /// The video plays to its end at once.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ads] rewarded video " + placementId + " plays to the end");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
