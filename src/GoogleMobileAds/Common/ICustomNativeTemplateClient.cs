using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Assets are read by string key. GetAvailableAssetNames lists the asset names this ad reports.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        // Return the template ID of the ad.
        string GetTemplateId();

        // Returns the image ByteArray of the ad for the given key.
        byte[] GetImageByteArray(string key);

        // Returns a list of available asset names.
        List<string> GetAvailableAssetNames();

        // Returns the text of the ad for the given key.
        string GetText(string key);

        // Performs the click on the ad for the given asset name.
        void PerformClick(string assetName);

        // Records an impression for the ad.
        void RecordImpression();
    }
}
