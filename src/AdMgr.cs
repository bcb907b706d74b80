/*
 * Manages mobile ads for the game as a singleton. On Start it initializes the Google Mobile Ads
 * SDK, then loads a hidden bottom banner, an interstitial and a rewarded video, each with the
 * request built by tCreateAdmobAdRequest. The ad handlers reload ads: a closed or failed
 * interstitial is destroyed and rebuilt, a closed video is requested again, and a failed video
 * load is retried on a timer. Each rewarded video that completes is published through
 * OnVideoRewarded. A separate Unity Ads path starts through showVideoAd and reports back through
 * HandleUnityAdsResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System;
using DG.Tweening;
using GoogleMobileAds.Api;
using UniRx;

public class AdMgr : SingletonMonoBehaviour<AdMgr>
{
    /// <summary>
    /// Created once in AdmobRequestBanner; showAdmobBanner returns early while this is still null.
    /// </summary>
    private BannerView bannerView;
    
    /// <summary>
    /// Replaced by a new instance on each AdmobRequestInterstitial call, after the handlers destroy
    /// the previous one.
    /// </summary>
    private InterstitialAd interstitialAd;
    /// <summary>
    /// Shared SDK instance taken in Start; its handlers are attached there once, so later reloads
    /// only call LoadAd.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
     
    private string Admob_AND_AppID = "YOUR_ADMOB_ANDROID_APP_ID";
    private string Admob_iOS_AppID = "YOUR_ADMOB_IOS_APP_ID";

    private string Admob_AND_Banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
    private string Admob_AND_Interstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    private string Admob_AND_Video = "YOUR_ADMOB_ANDROID_VIDEO_ID";
    
    private string Admob_iOS_Banner = "YOUR_ADMOB_IOS_BANNER_ID";
    private string Admob_iOS_Interstitial = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
    private string Admob_iOS_Video = "YOUR_ADMOB_IOS_VIDEO_ID";
    
    
    private String INTEGRATION_ID = "rewardedVideo";
    private string Maio_Android_MEDIA_ID = "", Maio_iOS_MEDIA_ID = "";

    /// <summary>
    /// Emits once per OnAdRewarded callback; the Unit value carries no data, the event itself is
    /// the signal.
    /// </summary>
    Subject<Unit> videoRewardedSbj = new Subject<Unit>();
    public IObservable<Unit> OnVideoRewarded => videoRewardedSbj;

    /// <summary>
    /// Reads rewardBasedVideo, which is assigned only in Start, so this must not be queried before
    /// Start has run.
    /// </summary>
    public bool VideoAdIsReady => rewardBasedVideo.IsLoaded();

    private readonly System.Collections.Generic.Queue<Action>
        _mainQueue = new System.Collections.Generic.Queue<Action>();

    // Use this for initialization
    void Start () 
    {
        string appId =  Admob_AND_AppID;
        // Initialization comes before any of the ad requests below.
        GoogleMobileAds.Api.MobileAds.Initialize(appId);
        
        AdmobRequestBanner();
        AdmobRequestInterstitial();
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Handlers are attached before the first LoadAd so a failure on that first load still
        // reaches the retry path.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        AdmobRequestVideo();
    }
    private void AdmobRequestVideo()
    {
        string unitId = Admob_AND_Video;
        // Each load gets a fresh AdRequest with the same test devices.
        rewardBasedVideo.LoadAd(tCreateAdmobAdRequest(), unitId);
    }

    /// <summary>
    /// When offline, the handler calls itself and schedules another timer, so checks repeat every
    /// 30 seconds until a reload is requested; a reload that fails again raises this handler anew
    /// from the SDK.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retry 30 seconds after a failed load if a network is reachable; with no network, wait
        // another 30 seconds and check again.
        Observable.Timer(System.TimeSpan.FromSeconds(30)).Subscribe(_ =>
        {
            if (tCheckInternet())
            {
                AdmobRequestVideo();
            }
            else
            {
                HandleRewardBasedVideoFailedToLoad(sender, args);
            }
        });
    }
    public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        videoRewardedSbj.OnNext(Unit.Default);
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Requests the next video as soon as one is dismissed, so VideoAdIsReady turns true again
        // once that load completes.
        AdmobRequestVideo();
    }
    /// <summary>
    /// Does nothing when no video is loaded; callers can check VideoAdIsReady to handle that case
    /// themselves.
    /// </summary>
    public void showAdmobVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
    private void AdmobRequestBanner()
    {
        string unitId = Admob_AND_Banner; 
        bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(tCreateAdmobAdRequest());
        // The banner loads hidden and appears only when showAdmobBanner(true) is called.
        bannerView.Hide();
    }
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleOnAdLoaded");
    }
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleOnAdFailedToLoad");
    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleOnAdClosed");
    }
    /// <summary>
    /// True shows the banner and false hides it; calls made before the banner exists are ignored.
    /// </summary>
    public void showAdmobBanner(bool isActive = true)
    {
        if (bannerView == null)
        {
            return;
        }
        
        if (isActive)
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }
    public void AdmobRequestInterstitial()
    {
        string unitId = Admob_AND_Interstitial;
        // A new InterstitialAd is built per load, with handlers attached before LoadAd so an
        // immediate failure is still caught.
        interstitialAd = new InterstitialAd(unitId);
        interstitialAd.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitialAd.OnAdClosed += HandleInterstitialClosed;
        interstitialAd.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitialAd.LoadAd(tCreateAdmobAdRequest());
    }
    /// <summary>
    /// Destroys the shown ad and loads a replacement, so another interstitial is prepared for the
    /// next showAdmobInterstitial call.
    /// </summary>
    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
        AdmobRequestInterstitial();
    }
    /// <summary>
    /// A failed load is rebuilt and reloaded at once, with no delay, unlike the video retry.
    /// </summary>
    void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
        AdmobRequestInterstitial();
    }
    /// <summary>
    /// Destroys the ad when the user leaves the app from it; no new request is made here.
    /// </summary>
    void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
    }
    public void showAdmobInterstitial() {
        // Shows only when an interstitial exists and has finished loading; otherwise an alert is
        // displayed through ViewMgr.
        if (interstitialAd != null && interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("interstitial is not ready");
        }
    }
    
    //完全な広告リクエストの作成
    private AdRequest tCreateAdmobAdRequest() {
        // Registered test devices receive test ads from this request.
        return new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID_1") // My test device.
            .AddTestDevice("TEST_DEVICE_ID_2")  
            .Build();
    }
    #region 広告の展示
    /// <summary>
    /// Returns whether a Unity ad was started; how it ended arrives later through
    /// HandleUnityAdsResult.
    /// </summary>
    public bool showVideoAd() {
        bool isVideoAd = false;
        if (!isVideoAd)
        {
            isVideoAd = showUnityAds();
        }
            return isVideoAd;
    }

    private bool showUnityAds()
    {
        // Returns false without showing anything when the placement named by INTEGRATION_ID has no
        // ad ready.
        if (!Advertisement.IsReady(INTEGRATION_ID)) 
        {
            Debug.Log(string.Format("Ads not ready for zone '{0}'", INTEGRATION_ID));
            return false;
        }
 
        // The callback receives Finished, Skipped or Failed once the ad closes.
        var options = new ShowOptions { resultCallback = HandleUnityAdsResult };
        Advertisement.Show(INTEGRATION_ID, options);
        return true;
    }
    private void HandleUnityAdsResult(ShowResult result) 
    {		
        // Only Finished leads to unityAdSuccess; Skipped and Failed just log.
        switch (result) 
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                unityAdSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                adSkipped();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                adFailed();
                break;
        }	
    }
    private void unityAdSuccess()
    {
    }
    private void maioSuccess()
    {
        unityAdSuccess();
    }
    private void adSkipped()
    {
        Debug.Log("ad skipped");
    }
    private void adFailed()
    {
        Debug.Log("ad failed");
    }
    #endregion
    private bool tCheckInternet()
    {
        bool isReachable = false;
        // Carrier data and local network both count as reachable; NotReachable and any other value
        // leave the result false.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable: isReachable = false; break;
            case NetworkReachability.ReachableViaCarrierDataNetwork: isReachable = true; break;
            case NetworkReachability.ReachableViaLocalAreaNetwork: isReachable = true; break;
        }
        return isReachable;
    }
}
