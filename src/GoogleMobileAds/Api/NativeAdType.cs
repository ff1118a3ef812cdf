namespace GoogleMobileAds.Api
{
    // Enumerates all NativeAds types.
    public enum NativeAdType
    {
        // Ad format for custom native ads built via the DFP console.
        CustomTemplate,
    }
}
