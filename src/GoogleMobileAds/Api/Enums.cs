namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// OBSOLETE: Supported types of native ads.
    /// </summary>
    [Obsolete("Enum is deprecated, please only use NativeAdType.CustomTemplate")]
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad format that allows publishers to define their own image assets with rendering
        /// and events handled by the SDK.
        /// </summary>
        CustomTemplate
    }

    /// <summary>
    /// User gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female
    }
}
