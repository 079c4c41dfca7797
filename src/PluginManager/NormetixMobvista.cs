/*
 * An IAdBase adapter for Mobvista whose banner, interstitial and video methods are empty. The
 * constructor runs Init and then stores itself in the static instance read by Instance, which is
 * null before any object is built. The public Displayed and Failed methods raise the IAdBase
 * events, with an empty error message for failures. VideoFinishedCallback forwards a reward result
 * to onRewardVideoAdFinishedEvent when one is assigned.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PluginManager
{
	public class NormetixMobvista : IAdBase
	{

		private bool isBannerAvailable;
		private bool isInterstitialAvailable = false;
		private bool isVideoAvailable = false;

		public UnityAction<bool> onRewardVideoAdFinishedEvent;

		public static NormetixMobvista instance;

		private GameObject mobvistaRewardVideoCallback;
		private GameObject mobvistaInterstitialAdCallback;

		public event OnAdDisplayed OnInterstitialAdDisplayed;
		public event OnAdDisplayed OnVideoAdDismissed;
		public event OnAdError OnInterstitialAdFailed;
		public event OnAdError OnVideoAdFailed;

		private string userId = "normetix";

		public static NormetixMobvista Instance
		{
			get
			{
				return instance;
			}
		}

		public NormetixMobvista()
        {
			Init();
			// The assignment comes after Init, so Init cannot find this object through Instance.
			instance = this;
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

		private void preLoadAdData()
        {
		}

		public bool IsBannerAvailable { get; set; }

		private void Log(string s)
        {
			s = "Mobvista:  " + s;
			Debug.Log(s);
		}

		private void InitVideoAds()
        {
		}

		public void RequestVideoAd()
        {
			// Nothing in the class assigns this field, so InitVideoAds runs on every request.
			if (mobvistaRewardVideoCallback == null)
            {
				InitVideoAds();
			}
		}

		public void ShowVideoAd()
        {
		}

		public void VideoFinishedCallback(bool valuee)
        {
			{
				// The null check lets callers leave the reward callback unassigned.
				if (onRewardVideoAdFinishedEvent != null)
				{
					onRewardVideoAdFinishedEvent(valuee);
				}
			}
		}

		private void InitInterstitialAds()
        {
		}

		public void RequestInterstitial()
        {
		}

		public void ShowInterstitial()
        {
		}

		private void onAdShow(string message)
        {
		}

		public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
		public bool IsVideoAvailable { get => isVideoAvailable; set => isVideoAvailable = value; }

		public void InterstitialDisplayed()
        {
			// These four raise their events without null checks and throw when no subscriber is
			// attached.
			OnInterstitialAdDisplayed(this);
		}

		public void VideoDisplayed()
        {
			OnVideoAdDismissed(this);
		}

		public void VideoFailed()
        {
			OnVideoAdFailed(this, string.Empty);
		}

		public void InterstitialFailed()
        {
			OnInterstitialAdFailed(this, string.Empty);
		}
	}
}
