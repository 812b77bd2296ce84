using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// IGoogleMobileAdsBannerClient defines methods used to communicate with a Native 
    /// (in terms of the lower level operating system) Ad.
    /// </summary>
    interface IGoogleMobileAdsBannerClient 
    {
        /// <summary>
        /// Create a banner to be placed in the specified position with the specified size.
        /// </summary>
        /// <param name="adUnitId">Your Ads unit ID.</param>
        /// <param name="adSize">Size of the ad.</param>
        /// <param name="position">Position to place the ad.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
 
        /// <summary>
        /// Load an ad into the banner view.
        /// </summary>
        /// <param name="request">Ad request for loading.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Show the banner.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hide the banner. 
        /// This may affect performance. If you can, destroy instead.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view.
        /// </summary>
        void DestroyBannerView();

    }

    /// <summary>
    /// IGoogleMobileAdsInterstitialClient defines methods used to communicate with a Native 
    /// (in terms of the lower level operating system) Ad.
    /// </summary>
    interface IGoogleMobileAdsInterstitialClient 
    {
        /// <summary>
        /// Loads an ad into the interstitial.
        /// </summary>
        /// <param name="adUnitId">Your Ads unit ID.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an ad into the native interstitial being managed.
        /// </summary>
        /// <param name="request">Ad request for loading.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Returns whether an interstitial is loaded in the native interstitial being managed.
        /// </summary>
        /// <returns>Whether an ad is loaded?</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroyes the interstitial.
        /// </summary>
        void DestroyInterstitial();
    }

    /// <summary>
    /// IAdListener handles the actions sent to the C# ad client from the native ad interface.
    /// </summary>
    interface IAdListener 
    {        
        /// <summary>
        /// Indicates that an ad was received and is now loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Indicates that an ad with the specified message failed to load.
        /// </summary>
        /// <param name="message">Failure message that occured while loading the ad.</param>
        void FireAdFailedToLoad(String message);

        /// <summary>
        /// Indicates that the user clicked on the ad and the default browser will
        /// be opened.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Indicates that the ad is about to close.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Indicates that the ad is closed and has returned to the application.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Indicates that the user clicked on a link in an ad that took it
        /// out of the application performing the operation. 
        /// </summary>
        void FireAdLeftApplication();
    }

}
