/*
 * Keeps one persistent ads object that loads Google Mobile Ads banner, interstitial and
 * rewarded-video ads and offers show and hide methods for them. Awake first decides which instance
 * survives, and only the kept one builds the rewarded video, the interstitial and the bottom
 * banner. Each of these attaches its event handlers before it calls LoadAd. The banner and
 * interstitial handlers only log events. The rewarded-video handlers request a new video after a
 * failed load or after the video closes, and ShowInterstitial starts a fresh interstitial request
 * on every call.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Single AdsManager that survives scene loads and owns the banner, interstitial and rewarded-video
/// ads. All three are requested from the kept instance's Awake.
/// </summary>
public class AdsManager: MonoBehaviour {

    /// <summary>
    /// Set by MakeSingleton to the first instance that wakes; this class never clears it.
    /// </summary>
    public static AdsManager instance;
    private BannerView bannerView;
    /// <summary>
    /// Replaced by a new InterstitialAd on every RequestInterstitial call, so a reference read
    /// earlier can point at an older ad object.
    /// </summary>
    public InterstitialAd interstitial;
    /// <summary>
    /// Holds RewardBasedVideoAd.Instance, which is fetched rather than constructed here; only the
    /// kept manager attaches handlers to it, so each handler is attached once.
    /// </summary>
    public RewardBasedVideoAd rewardBasedVideo;

    private void Awake() {

        MakeSingleton();
        // A duplicate has already called Destroy in MakeSingleton, but Destroy only takes effect
        // at the end of the frame, so this return is what stops the duplicate from requesting a
        // second set of ads.
        if (instance != this) {
            return;
        }
        CreatRewardVideo();
        RequestInterstitial();
        RequestBanner();

    }
  /// <summary>
  /// The first instance is kept across scene loads. Any later copy destroys its own GameObject and
  /// requests no ads, so one manager serves all scenes.
  /// </summary>
  private void MakeSingleton() {

        if (instance != null) {

            Destroy(gameObject);

        }
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

    }

    private void Update() { }
    //-------------------------------------------------------------ADS BANNER  
    public void RequestBanner() {

        // SmartBanner sizes the ad to the screen width, anchored at the bottom of the screen.
        bannerView = new BannerView(string.Empty, AdSize.SmartBanner, AdPosition.Bottom);

        bannerView.OnAdLoaded += HandleAdLoaded;

        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;

        bannerView.OnAdOpening += HandleAdOpened;

        bannerView.OnAdClosed += HandleAdClosed;

        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);

    }

    public void ShowBanner() {

        // The field is null until RequestBanner has run, for example on a duplicate instance, so
        // the guard turns early calls into no-ops.
        if (bannerView != null) {
            bannerView.Show();
        }

    }

    public void HideBanner() {

        if (bannerView != null) {
            bannerView.Hide();
        }
    }

    //---------------------------------------------Video Reward Ads  

    private void CreatRewardVideo() {

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;

        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        this.RequestRewardedVideo(); 
    }

    /// <summary>
    /// Builds a new, empty AdRequest each time; it runs at startup, after a failed load, after the
    /// video closes, and when ShowVideoReward finds nothing ready.
    /// </summary>
    private void RequestRewardedVideo() {

        string adUnitId = string.Empty;

        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(request, adUnitId);



    }

    #region Banner callback handlers  

    public void HandleAdLoaded(object sender, EventArgs args) {

        MonoBehaviour.print("HandleAdLoaded event received.");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {

        // args.Message carries the failure text supplied by the SDK.
        MonoBehaviour.print(

            "HandleFailedToReceiveAd event received with message: " + args.Message);

    }



    public void HandleAdOpened(object sender, EventArgs args) {

        MonoBehaviour.print("HandleAdOpened event received");

    }

    public void HandleAdClosed(object sender, EventArgs args) {

        MonoBehaviour.print("HandleAdClosed event received");

    }

    public void HandleAdLeftApplication(object sender, EventArgs args) {

        MonoBehaviour.print("HandleAdLeftApplication event received");

    }

    #endregion

    #region Reward Video Ads  

    /// <summary>
    /// If no video is ready, this call shows nothing and only starts a new load, so the caller must
    /// try again later to get an ad.
    /// </summary>
    public void ShowVideoReward() {

        // Ads  

        if (rewardBasedVideo.IsLoaded()) {

            rewardBasedVideo.Show();

        }
        else {

            this.RequestRewardedVideo();

        }



    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {


    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {


        // Requests again straight away, so every failed load is followed by a new request.
        this.RequestRewardedVideo();

    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {

     

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {


    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {

        // Loads the next video as soon as one is dismissed, so a later ShowVideoReward can find it
        // ready.
        RequestRewardedVideo();

    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {

       



    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {



    }
    #endregion


    //--------------------------------------------------------Ads Intertestial  


    private void RequestInterstitial() {

        // Each call constructs a new InterstitialAd and attaches handlers to that new object; the
        // previous object is dropped from the field.
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";



        // Initialize an InterstitialAd.  

        this.interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();

        // Called when an ad request has successfully loaded.  

        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.  

        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;


        // Called when the ad is closed.  

        interstitial.OnAdClosed += HandleInterstitialClosed;

        // Load the interstitial with the request.  

        interstitial.LoadAd(request);

    }



    /// <summary>
    /// Relies on Awake having created the interstitial; if the field were null, IsLoaded would
    /// throw a NullReferenceException.
    /// </summary>
    public void ShowInterstitial() {

        // Ads  

        if (this.interstitial.IsLoaded()) {

            this.interstitial.Show();

            // Starts loading the next interstitial right after Show and replaces the field, so the
            // next call has a new ad to check.
            RequestInterstitial();

        }
        else {

            // When nothing is loaded, the call shows nothing and only starts a fresh request.
            this.RequestInterstitial();

        }



    }



    #region Interstitial callback handlers  

    public void HandleInterstitialLoaded(object sender, EventArgs args) {

        MonoBehaviour.print("HandleInterstitialLoaded event received.");

    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {

        MonoBehaviour.print(

            "HandleInterstitialFailedToLoad event received with message: " + args.Message);

    }

    public void HandleInterstitialOpened(object sender, EventArgs args) {

        MonoBehaviour.print("HandleInterstitialOpened event received");

    }

    void HandleInterstitialClosing(object sender, EventArgs args) {

        MonoBehaviour.print("HandleInterstitialClosing event received");

    }

    public void HandleInterstitialClosed(object sender, EventArgs args) {

        MonoBehaviour.print("HandleInterstitialClosed event received");

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {

        MonoBehaviour.print("HandleInterstitialLeftApplication event received");

    }

    #endregion


}
