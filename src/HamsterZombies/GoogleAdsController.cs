/*
 * Sets up Google Mobile Ads and keeps one rewarded video loading. Start initializes the SDK,
 * subscribes handlers to the shared RewardBasedVideoAd and requests the first ad. Each close
 * triggers a new request so another ad gets ready, and OnDestroy removes the handlers.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System;

namespace HamsterZombies
{
    public class GoogleAdsController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake so other scripts can reach it from their own Start. If several
        /// instances exist, the one that woke last is kept.
        /// </summary>
        public static GoogleAdsController Instance;

        private RewardBasedVideoAd rewardBasedVideo;

        public RewardBasedVideoAd RewardedAd => rewardBasedVideo;
        public Action BonusAction { get; set; }

        void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        public void Start()
        {
            // The SDK is initialized before the first LoadAd request below.
            MobileAds.Initialize("YOUR_ADMOB_APP_ID");


            Instance = this;
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            // RewardBasedVideoAd.Instance is shared, so each extra subscription would run its
            // handler once more; OnDestroy lets go of them.
            rewardBasedVideo.OnAdClosed += HandleOnAdClosed;
            rewardBasedVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleOnAdOpened;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            RequestAds();
        }

        private void OnDestroy()
        {
            RewardBasedVideoAd.Instance.OnAdClosed -= HandleOnAdClosed;
            RewardBasedVideoAd.Instance.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
            RewardBasedVideoAd.Instance.OnAdOpening -= HandleOnAdOpened;
            RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        }

        public void RequestAds()
        {
            string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
            // Devices registered with AddTestDevice receive test ads instead of live ones.
            AdRequest request = new AdRequest.Builder()
                .AddTestDevice("TEST_DEVICE_ID_1")
                .AddTestDevice("TEST_DEVICE_ID_2")
                .AddTestDevice("TEST_DEVICE_ID_3")
                .Build();
            // Loading runs asynchronously and the outcome arrives through the subscribed events. A
            // failed load is only logged; the next request comes when an ad closes.
            rewardBasedVideo.LoadAd(request, adUnitId);
        }

        public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
        }

        public void HandleOnAdOpened(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdOpened event received");
        }

        public void HandleOnAdClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdClosed event received");
            // A loaded rewarded video can be shown once, so a new one is requested as soon as the
            // current one closes.
            RequestAds();
        }

        public void HandleOnAdLeavingApplication(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleAdLeavingApplication event received");
        }

        public void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            
        }
    }
}
