/*
 * Declares the contracts between the ads API and per-platform clients. Banner and interstitial
 * clients create, load, show and destroy ads, and the listener raises ad lifecycle callbacks.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  interface IAdListener
  {
    void FireAdLoaded();
    void FireAdFailedToLoad(string message);
    void FireAdOpened();
    void FireAdClosing();
    void FireAdClosed();
    void FireAdLeftApplication();
  }

  interface IGoogleMobileAdsBannerClient
  {
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
    void LoadAd(AdRequest request);
    void ShowBannerView();
    void HideBannerView();
    void DestroyBannerView();
  }

  interface IGoogleMobileAdsInterstitialClient
  {
    void CreateInterstitialAd(string adUnitId);
    void LoadAd(AdRequest request);
    bool IsLoaded();
    void ShowInterstitial();
    void DestroyInterstitial();
  }
}
