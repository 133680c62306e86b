namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
	/// This interface is required for any that loaders that want to share loader
	/// implementations between Android and iOS.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when LoadAd fails, carrying AdFailedToLoadEventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised with CustomNativeEventArgs when a custom native template ad loads.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad using a custom native lookup template.
        /// See <see cref="GoogleMobileAds.Api.AdLoader.LoadAd(AdRequest)"/>.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
