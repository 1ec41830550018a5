// Stand-in for the UnityEngine.Advertisements ad service: no ads are fetched or shown. A placement is
// ready once the service is initialized, and Show with options reports a finished ad.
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
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(ShowResult.Finished);
        public static void Show(string placementId) { }
    }
}
