/*
 * Keeps one persistent object that starts the Facebook, Google Play Games, Unity Ads and AdMob
 * SDKs and plays rewarded videos. Awake keeps the first instance and initializes Facebook and Play
 * Games. Start then initializes both ad SDKs, and InitFullAds loads the AdMob rewarded video and
 * hooks its events. ShowRewardedVideo prefers a ready Unity Ads placement, falls back to a loaded
 * AdMob video, or else shows a localized error popup, and then asks AdMob for another video. A
 * granted reward shows a localized popup and uses the static typeAds, which callers set
 * beforehand, to pick which scene object is told of success.
 */
using UnityEngine;
using UnityEngine.Monetization;
using GoogleMobileAds.Api;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AdsVideoController : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake; any later instance destroys its own GameObject.
    /// </summary>
    static AdsVideoController singleton;
    /// <summary>
    /// Unity Ads game ID handed to Monetization.Initialize in Start.
    /// </summary>
    private string gameId = "YOUR_UNITY_GAME_ID";
    public static InterstitialAd interstitial;
    public static AssetBundle _loadingAssetBundle;
    /// <summary>
    /// Reward target read by every reward path: 1 calls
    /// UIGamePlayController.WatchVideoDoubleSuccess, 0 calls WatchVideoDialog.WatchVideoSuccess,
    /// and any other value only shows the popup.
    /// </summary>
    public static int typeAds;
    /// <summary>
    /// Set from RewardBasedVideoAd.Instance in InitFullAds and stays null until Start has run.
    /// </summary>
    public static RewardBasedVideoAd rewardBasedVideo;

    void Awake()
    {
        // Returning here stops a duplicate from initializing the SDKs a second time.
        if (singleton != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            singleton = this;
        }

        // Keeps the ad controller alive across scene loads so its registered AdMob handlers remain
        // attached.
        DontDestroyOnLoad(this.gameObject);

        // FB.Init is called only when the SDK is not yet initialized; otherwise only the app
        // activation event is sent.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
        // Default Play Games configuration, passed to InitializeInstance before Activate is
        // called.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    /// <summary>
    /// Completion handler for FB.Init: it activates the app on success and otherwise only logs.
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            // Continue with Facebook SDK
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Unity Ads starts with test mode off, and AdMob is initialized before InitFullAds loads the
    /// first rewarded video.
    /// </summary>
    void Start()
    {
        // Cho Advertisment
        Monetization.Initialize(gameId, false);
        //Cho admob
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        InitFullAds();
    }

    private void InitFullAds()
    {
        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

        RequestRewardBasedVideo();
    }

    public static void RequestInterstitial()
    {
    }

    /// <summary>
    /// Builds an empty AdRequest and loads the rewarded unit into rewardBasedVideo, so InitFullAds
    /// must have run first; load results arrive on the handlers registered there.
    /// </summary>
    public static void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public static void ShowAdFull()
    {
    }

    /// <summary>
    /// Example: if the Unity Ads placement is not ready but AdMob has a loaded video, the AdMob
    /// video plays and its reward arrives later in HandleRewardBasedVideoRewarded.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        if (Monetization.IsReady("rewardedVideo"))
        {
            ShowAdPlacementContent ad = null;
            // The cast yields null when the placement content is not show content, and then
            // nothing is shown.
            ad = Monetization.GetPlacementContent("rewardedVideo") as ShowAdPlacementContent;

            if (ad != null)
            {
                ad.Show(AdCallbackhandler);
            }
        }
        else
        {
            if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Lỗi", "Không thể nhận video. Xin quay lại sau!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Opps", "Faild to load ads! Please try again later!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
            }
        }

        // Runs on every path, including after a Unity Ads show or the error popup, so an AdMob
        // video is requested again on each call.
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// A Unity Ads completion that shows the gift popup and grants the reward for any ShowResult;
    /// ShowRewardedVideo uses AdCallbackhandler, which grants only on Finished.
    /// </summary>
    public static void AdFinished(ShowResult result)
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            MNPopup popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }
        else
        {
            MNPopup popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }

        // Same typeAds dispatch as the other reward handlers; the null checks skip the call when
        // the target object is not in the scene.
        if (typeAds == 1)
        {
            if (FindObjectOfType<UIGamePlayController>() != null)
            {
                FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
            }
        }
        else if (typeAds == 0)
        {
            if (FindObjectOfType<WatchVideoDialog>() != null)
            {
                FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
            }
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    /// <summary>
    /// Only logs the failure message; the next load request comes from the next ShowRewardedVideo
    /// call.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
                    "HandleRewardBasedVideoFailedToLoad event received with message: "
                                     + args.Message);
    }

    /// <summary>
    /// AdMob reward event: it repeats the Finished branch of AdCallbackhandler, showing the popup
    /// and then doing the typeAds dispatch.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            MNPopup popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }
        else
        {
            MNPopup popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
            popup.AddAction("Ok", () => { });
            popup.AddDismissListener(() => { });
            popup.Show();
        }

        if (typeAds == 1)
        {
            if (FindObjectOfType<UIGamePlayController>() != null)
            {
                FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
            }
        }
        else if (typeAds == 0)
        {
            if (FindObjectOfType<WatchVideoDialog>() != null)
            {
                FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
            }
        }
    }

    /// <summary>
    /// Unity Ads completion for ShowRewardedVideo. Grants only on Finished. Skipped only logs, and
    /// Failed does nothing.
    /// </summary>
    public static void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }

                if (typeAds == 1)
                {
                    if (FindObjectOfType<UIGamePlayController>() != null)
                    {
                        FindObjectOfType<UIGamePlayController>().WatchVideoDoubleSuccess();
                    }
                }
                else if (typeAds == 0)
                {
                    if (FindObjectOfType<WatchVideoDialog>() != null)
                    {
                        FindObjectOfType<WatchVideoDialog>().WatchVideoSuccess();
                    }
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
