using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // The client interface for loading ads.
    public interface IAdLoaderClient
    {
        // Called when the adLoader fails to load an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a [custom native](https://developers.google.com/mobile-ads-sdk/docs/admanager/native-custom-templates) asset is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
