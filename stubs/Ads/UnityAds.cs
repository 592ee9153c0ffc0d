// Stand-in for Unity Ads (UnityEngine.Advertisements) and Unity Monetization: one rewarded video is
// always ready, and it is watched to the end (ShowResult.Finished).
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;
    }
}

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }
    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdFinishCallback finishCallback)
        {
            Debug.Log("Ads: rewarded video shown to the end");
            finishCallback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        public static void Initialize(string gameId, bool testMode) { }
        public static bool IsReady(string placementId) => true;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent();
    }
}
