/*
 * An IAdBase adapter for Inmobi whose request and show methods are empty or only log. The
 * interstitial and video availability getters return false whatever was set, so callers that check
 * them never reach ShowInterstitial or ShowVideoAd. The Handle methods have the (object,
 * EventArgs) shape of event handlers; they log, and some pass through SetAdAvailable, whose empty
 * body leaves every flag unchanged.
 */
using System;
using UnityEngine;

namespace PluginManager
{
	public class NormetixInmobi : IAdBase
	{
		private bool isBannerAvailable = false;
		private bool isInterstitialAvailable = false;
		private bool isVideoAvailable = false;
		private bool isBannerDestroyed = false;
		/// <summary>
		/// Starts true and nothing in the class changes it, so each RequestVideoAd call logs both
		/// messages.
		/// </summary>
		private bool isRequestFailed=true;

		public  event OnAdDisplayed OnInterstitialAdDisplayed;
        public  event OnAdDisplayed OnVideoAdDismissed;
		public  event OnAdError OnInterstitialAdFailed;
        public  event OnAdError OnVideoAdFailed;


        public NormetixInmobi()
		{
			Init();
		}

		public void Init()
		{
		}

		private void InitInterstitial()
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
			Debug.Log ("Interstitial ShowInterstitial called -- inmobi");
		}

		void InitVideoAd()
		{
		
		}

		public void RequestVideoAd()
		{
			Debug.Log ("Reqesting INMOBI video called ... >>>>>>>>>>>>>"+isRequestFailed);
			if(isRequestFailed)
			{
				Debug.Log ("Reqesting INMOBI Video ad");
			}
		}

		public void ShowVideoAd()
		{
			
		}


		public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
		/// <summary>
		/// The setter stores into the field, but the getter ignores it; the same holds for
		/// IsVideoAvailable below.
		/// </summary>
		public bool IsInterstitialAvailable { get => false; set => isInterstitialAvailable = value; }
		public bool IsVideoAvailable { get => false; set => isVideoAvailable = value; }

		void SetAdAvailable(System.Object sender, bool isAvailable)
		{

        }

		public void HandleOnAdLoadSucceeded(object sender, System.EventArgs args)
		{
			// args must be non-null, because ToString is called on it before anything else.
			UnityEngine.Debug.Log("Inmobi HandleOnAdLoadSucceded event received "+args.ToString()+"      sender  "+sender);
			SetAdAvailable(sender, true);
		}

		public void HandleAdDisplayed(object sender, System.EventArgs args)
		{
			UnityEngine.Debug.Log("inmobi HandleAdDisplayed event received");
		}
		public void HandleAdDismissed(object sender, System.EventArgs args)
		{
			UnityEngine.Debug.Log("inmobi HandleAdDismissed event received");
			// Dismissal and display failure both report the ad as unavailable, while a successful
			// load reports it as available.
			SetAdAvailable(sender,  false);
		}
		public void HandleUserLeftApplication(object sender, System.EventArgs args)
		{
			UnityEngine.Debug.Log("inmobi HandleUserLeftApplication event received");
		}
		public void HandleAdReceived(object sender, System.EventArgs args)
		{
			UnityEngine.Debug.Log("Inmobi HandleAdReceived event received");
			}
		public void HandleAdWillDisplay(object sender, System.EventArgs args)
		{
			UnityEngine.Debug.Log("Inmobi HandleAdWillDisplay event received with message: ");

		}
		public void HandleAdDisplayFailed(object sender, System.EventArgs args)
		{
			SetAdAvailable(sender, false);
			UnityEngine.Debug.Log("inmobi HandleAdDisplayFailed event received");
		}

    }
}
