/*
 * An IAdBase adapter whose ad methods are empty. The constructor publishes the new object in the
 * static instance, so the most recently constructed adapter wins. FinishInterstitial is the only
 * member that raises an event.
 */
using UnityEngine;

namespace PluginManager
{
    public class NormetixMobfox : IAdBase
    {
		private bool isInterstitialAvailable = false;
		private bool isVideoAvailable = false;
		private bool isBannerAvailable = false;

        public static NormetixMobfox instance;

		public  event OnAdDisplayed OnInterstitialAdDisplayed;
        public  event OnAdDisplayed OnVideoAdDismissed;
		public  event OnAdError OnInterstitialAdFailed;
        public  event OnAdError OnVideoAdFailed;


		public NormetixMobfox()
        {
            instance = this;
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

		public void RequestVideoAd()
        {
			
		}

		public void ShowVideoAd()
        {
		}

		public void FinishInterstitial()
        {
			// The event is invoked without a null check, so this throws a NullReferenceException
			// when nothing has subscribed.
			OnInterstitialAdDisplayed(this);
		}

		public void ShowInterstitial()
        {
			
		}

		public void RequestInterstitial()
        {
			
		}

		public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
		public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
		public bool IsVideoAvailable { get => isVideoAvailable; set => isVideoAvailable = value; }
	}
}
