// Stand-in for the mobile ad SDK (GoogleMobileAds.Api): logs; its events fire only when the host or a test raises them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds.Initialize " + appId);
    }

    public class AdRequest
    {
        private readonly List<string> testDevices;
        private AdRequest(List<string> testDevices) { this.testDevices = testDevices; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() => new AdRequest(new List<string>(testDevices));
        }

        public override string ToString() => "AdRequest(test devices: " + string.Join(", ", testDevices) + ")";
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// Loads nothing and raises no event, whereas the SDK requests an ad and reports the
        /// outcome through its events.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) => Debug.Log("RewardBasedVideoAd.LoadAd " + adUnitId + " " + request);

        // Host/test hooks: raise each event as the SDK would.
        public void RaiseAdOpening() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        public void RaiseAdRewarded() => OnAdRewarded?.Invoke(this, new Reward());
        public void RaiseAdClosed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
        public void RaiseAdFailedToLoad(string message) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
    }
}
