// Stand-in for Unity Ads: plays no video, logs the ad it would show and reports it watched to the end.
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
        // There is nothing to download, so every placement is ready.
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Unity Ads] would show the video ad of placement " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
