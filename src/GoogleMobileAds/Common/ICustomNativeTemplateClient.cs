namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Platform side of a loaded custom native template ad. Image, text and click lookups take
    /// asset keys, such as the names from GetAvailableAssetNames. Each member mirrors the
    /// CustomNativeTemplateAd method named in its summary.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template ID for this ad.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.GetTemplateId"/>.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image byte array for the given key.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.GetImageByteArray(System.String)"/>.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the list of availble assets.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.GetAvailableAssetNames()"/>.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text for the given key.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.GetText(System.String)"/>.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs a click action on the view for the given asset.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.PerformClick"/>.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression on the ad.
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd.RecordImpression()"/>.
        /// </summary>
        void RecordImpression();
    }
}
