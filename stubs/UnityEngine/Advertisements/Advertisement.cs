// Stand-in for Unity Ads (UnityEngine.Advertisements); an ad service, not rebuilt.
// Every placement is ready and its video plays to the end.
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
        public static bool IsReady(string placementId = null) => true;

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Advertisement: shown " + (placementId ?? "defaultVideo"));
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
