namespace PluginManager
{
    /// <summary>
    /// An ad network adapter whose SDK is not part of this build: a request loads nothing, so an ad
    /// is there only once the availability flag is set. Showing a ready ad uses it up and reports it
    /// closed (interstitial) or watched to the end (rewarded video); with none it reports a failure.
    /// </summary>
    public class SdklessAdNetwork : IAdBase
    {
        private bool isBannerAvailable = false;
        private bool isInterstitialAvailable = false;
        private bool isVideoAvailable = false;

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdError OnVideoAdFailed;

        public SdklessAdNetwork()
        {
            Init();
        }

        public void Init()
        {
        }

        public void RequestBanner()
        {
        }

        public void ShowBanner()
        {
        }

        public void HideBanner()
        {
        }

        public void RequestInterstitial()
        {
        }

        public void ShowInterstitial()
        {
            if (!isInterstitialAvailable)
            {
                if (OnInterstitialAdFailed != null)
                {
                    OnInterstitialAdFailed(this, "No interstitial loaded");
                }
                return;
            }
            isInterstitialAvailable = false;
            if (OnInterstitialAdDisplayed != null)
            {
                OnInterstitialAdDisplayed(this);
            }
        }

        public void RequestVideoAd()
        {
        }

        public void ShowVideoAd()
        {
            if (!isVideoAvailable)
            {
                if (OnVideoAdFailed != null)
                {
                    OnVideoAdFailed(this, "No rewarded video loaded");
                }
                return;
            }
            isVideoAvailable = false;
            if (OnVideoAdDismissed != null)
            {
                OnVideoAdDismissed(this);
            }
        }

        public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
        public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
        public bool IsVideoAvailable { get => isVideoAvailable; set => isVideoAvailable = value; }
    }
}
