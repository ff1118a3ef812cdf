using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // The client interface for a custom native ad.
    // https://developers.google.com/mobile-ads-sdk/docs/admanager/native-custom-templates
    public interface ICustomNativeTemplateClient
    {
        // Gets the template id for the custom native ad.
        string GetTemplateId();

        // Gets the image asset asoociated with the key.
        byte[] GetImageByteArray(string key);

        // Gets the list of available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text associated with the key.
        string GetText(string key);

        // Performs the click action for the asset associated with this key.
        void PerformClick(string assetName);

        // Records an impression for the ad.
        void RecordImpression();
    }
}
