/*
 * An IAdBase adapter for Vungle whose ad methods are empty. IsVideoAvailable reads
 * IsAdvertAvailable, which returns false, so assigning the property never changes what callers
 * read. ShowVideoAd only builds a local parameter dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PluginManager
{
	public class NormetixVungle : IAdBase
	{
		UnityAction<bool> videoCallback;
		System.Action<string> callback;
		private string[] placementIds = new string[] { "YOUR_PLACEMENT_ID" };

		private bool isBannerAvailable = false;
		private bool isInterstitialAvailable = false;
		private bool isVideoAvailable;

		public event OnAdDisplayed OnInterstitialAdDisplayed;
		public event OnAdDisplayed OnVideoAdDismissed;
		public event OnAdError OnInterstitialAdFailed;
		public event OnAdError OnVideoAdFailed;

        public NormetixVungle()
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

		public void ShowInterstitial()
		{

		}

		public void RequestInterstitial()
		{
		}



		public void RequestVideoAd()
		{
			
		}

		void RegisterVideoCallback()
		{
		}

		bool IsAdvertAvailable()
		{
			return false;
		}

		public void ShowVideoAd()
		{
			// The dictionary marks the ad as incentivized, but it is local and is discarded when
			// the method returns.
			var _localParams = new Dictionary<string, object>();
			_localParams["incentivized"] = true;

			
		}

		public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
		public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
		/// <summary>
		/// The setter writes isVideoAvailable, which this getter never reads.
		/// </summary>
		public bool IsVideoAvailable { get => IsAdvertAvailable(); set => isVideoAvailable = value; }

		public void SetLogEnable(bool val, System.Action<String> callback)
        {
		}

	}
}
