using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // A client that manages the Unity interface to the native Mobile Ads SDK
    // interstitial ad.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Indicates whether the ad has loaded.
        bool IsLoaded();

        // Shows the ad on the screen.
        void ShowInterstitial();

        // Frees the interstitial ad and cleans up its resources.
        void DestroyInterstitial();
    }
}
