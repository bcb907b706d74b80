// Stand-in for Unity Ads (UnityEngine.Advertisements): no network; every placement is ready, and a
// shown ad plays to the end at once, writes "[ad] video shown (placement)" to the console and reports
// ShowResult.Finished to the ShowOptions callback.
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
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] video shown (" + placementId + ")");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
