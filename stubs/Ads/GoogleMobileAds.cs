// Stand-in for AdMob (GoogleMobileAds.Api): no ad ever loads.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// The failure fires at once inside LoadAd; the AdMob SDK reports a load's outcome later,
        /// asynchronously.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) =>
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });

        public bool IsLoaded() => false;
        internal static void Reset() { Instance.OnAdLoaded = null; Instance.OnAdFailedToLoad = null; Instance.OnAdRewarded = null; }
        public void Show() { }
    }
}
