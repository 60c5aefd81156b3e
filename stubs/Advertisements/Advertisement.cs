// Stand-in for Unity Ads, legacy API (UnityEngine.Advertisements): an ad is always ready, and
// showing one finishes (ShowResult.Finished) on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) { }

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.NextFrame(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
