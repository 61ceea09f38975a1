// Stand-in for the AdMob SDK (GoogleMobileAds.Api), not the SDK: no network. An interstitial loads
// at once, and showing it writes its ad unit id to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        public readonly List<string> TestDevices;

        private AdRequest(List<string> testDevices) { TestDevices = testDevices; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(testDevices); }
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        public event EventHandler<EventArgs> AdLoaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { AdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() { Debug.Log("AdMob interstitial shown: " + adUnitId); }
    }
}
