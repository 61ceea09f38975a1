// Stand-in for the Chartboost ad SDK, not the SDK: no network. Interstitials fill at once unless
// the start says there are none; what it shows is written to the log and stays open until Close.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        private readonly string name;
        private CBLocation(string name) { this.name = name; }

        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() { return name; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didCloseInterstitial, didCacheMoreApps, didCloseMoreApps;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        private static bool fills, moreApps;
        private static Action close;

        /// <summary>A new session: nothing cached or open; fills says whether interstitials are to be had.</summary>
        public static void Init(bool fillsInterstitials)
        {
            fills = fillsInterstitials;
            moreApps = false;
            close = null;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (fills) didCacheInterstitial?.Invoke(location);
            else didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost interstitial shown at " + location);
            close = () => didCloseInterstitial?.Invoke(location);
            didDisplayInterstitial?.Invoke(location);
        }

        public static void cacheMoreApps(CBLocation location)
        {
            moreApps = true;
            didCacheMoreApps?.Invoke(location);
        }

        public static bool hasMoreApps(CBLocation location) { return moreApps; }

        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("Chartboost more apps shown at " + location);
            close = () => didCloseMoreApps?.Invoke(location);
        }

        /// <summary>The player closes the open interstitial or more-apps page.</summary>
        public static void Close()
        {
            Action closing = close;
            close = null;
            if (closing != null) closing();
        }
    }
}
