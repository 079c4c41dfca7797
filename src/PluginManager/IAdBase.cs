/*
 * Defines an ad provider contract: banner, interstitial and rewarded video each split into a
 * request call and a show call, with events that pass back the provider that raised them.
 */
namespace PluginManager
{
    public delegate void OnAdDisplayed(IAdBase adBase);
    public delegate void OnAdError(IAdBase adBase,string error);

    public interface IAdBase
    {
        event OnAdDisplayed OnInterstitialAdDisplayed;
        event OnAdDisplayed OnVideoAdDismissed;
        event OnAdError OnInterstitialAdFailed;
        event OnAdError OnVideoAdFailed;

        void Init();

        //Banner
        void RequestBanner();
        void ShowBanner();
        void HideBanner();

        //Interstitaial
        void RequestInterstitial();
        void ShowInterstitial();

        //Rewarded Video
        void RequestVideoAd();
        void ShowVideoAd();

        /// <summary>
        /// Each availability flag has a public setter, so code outside the provider can change it.
        /// </summary>
        bool IsBannerAvailable { get; set; }
        bool IsInterstitialAvailable { get; set; }
        bool IsVideoAvailable { get; set; }
    }
}
