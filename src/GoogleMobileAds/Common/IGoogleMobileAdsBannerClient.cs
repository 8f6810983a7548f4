namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // A client that manages the Unity interface to the native Mobile Ads SDK
    // banner ad.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Frees the banner view and cleans up its resources.
        void DestroyBannerView();
    }
}
