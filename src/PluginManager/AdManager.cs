/*
 * Routes banner, interstitial and rewarded video calls from game code to the ad network objects
 * that AdNetworksFactory builds from a JSON string, and passes their results back through two
 * public callbacks. One lazily created instance holds the factory and a stop flag. Init must run
 * first, because every show and query method returns early while the factory is null. The
 * interstitial and video queries ask each network without a loaded ad to request one as they scan,
 * unless the matching StopRequesting flag is set.
 */
using System;
using UnityEngine;
using PluginManager.Ads;

namespace PluginManager
{
    public class AdManager
    {
        /// <summary>
        /// Invoked once with true when a video is dismissed or false when it fails, then cleared,
        /// so callers must set it again before each ShowVideoAd.
        /// </summary>
        public Action<bool> OnVideoComplete; // bool for ad has been displayed
        public Action OnInterstitialClosed;

        /// <summary>
        /// Private so that Instance is the only way to obtain an AdManager.
        /// </summary>
        private AdManager()
        {
        }

        public bool StopRequestingVideo { get; set; }
        public bool StopRequestingInterstitial { get; set; }

        private AdNetworksFactory adNetworksHolder = null;
        private static AdManager instance = null;
        private bool stopShowingAds = false;

        public static AdManager Instance
        {
            get
            {
                // Created on first access and then kept in the static field for the rest of the
                // process.
                if (instance == null)
                {
                    instance = new AdManager();
                }
                return instance;
            }
        }


        // Scriptable object containing all the adIds needed to initialize add networks
        public ADIDS _adids;

        public void Init(string adNetworksJsonString)
        {
            // If ads are stopped here, the factory is never built, so every later show or query
            // does nothing until Init runs again with the flag cleared.
            if (StopShowingAds)
                return;

            // Loads the ADIDS asset named PluginManagerSettings from a Resources folder;
            // Resources.Load returns null if no such asset exists.
            _adids = Resources.Load<ADIDS>("PluginManagerSettings");
            adNetworksHolder = new AdNetworksFactory();
            adNetworksHolder.InitAdNetworks(adNetworksJsonString);
        }

        public void ShowBanner()
        {
            if (StopShowingAds || adNetworksHolder == null)
                return;

            var adNetworks = adNetworksHolder.GetAdNetworksForBanner();
            for (int i = 0; i < adNetworks.Count; i++)
            {
                adNetworks[i].ShowBanner();
            }
        }

        public void HideBanner()
        {
            // Ignores StopShowingAds, so a banner that is already visible can still be removed
            // after ads are turned off.
            if (adNetworksHolder == null)
                return;

            var adNetworks = adNetworksHolder.GetAdNetworksForBanner();
            for (int i = 0; i < adNetworks.Count; i++)
            {
                adNetworks[i].HideBanner();
            }
        }

        public bool StopShowingAds
        {
            get
            {
                return stopShowingAds;
            }
            set
            {
                stopShowingAds = value;
            }
        }

        public void ShowInterstitial()
        {
            if (StopShowingAds || adNetworksHolder == null)
                return;

            var adNetworks = adNetworksHolder.GetAdNetworksForInterstitial();
            // Networks are tried in list order. The first one with a loaded interstitial shows it
            // and ends the loop, and each network before it is asked to load one. This ignores
            // StopRequestingInterstitial.
            for (int i = 0; i < adNetworks.Count; i++)
            {
                if (adNetworks[i].IsInterstitialAvailable)
                {
                    adNetworks[i].ShowInterstitial();
                    break;
                }
                else
                {
                    adNetworks[i].RequestInterstitial();
                }
            }
        }

        public void ShowVideoAd()
        {
            if (StopShowingAds || adNetworksHolder == null)
                return;

            bool isShown = false;
            var adNetworks = adNetworksHolder.GetAdNetworksForVideo();
            for (int i = 0; i < adNetworks.Count; i++)
            {
                // Every network is still visited after one shows, but isShown blocks a second
                // show. Networks that are not ready are not asked to load here.
                if (adNetworks[i].IsVideoAvailable && !isShown)
                {
                    adNetworks[i].ShowVideoAd();
                    isShown = true;
                }
            }
        }

        public bool IsInterstitialAvailable()
        {
            if (StopShowingAds || adNetworksHolder == null)
                return false;

            var adNetworks = adNetworksHolder.GetAdNetworksForInterstitial();
            // Example: with A not loaded and B loaded, A gets a RequestInterstitial and the method
            // returns true at B, so networks after B are never checked.
            for (int i = 0; i < adNetworks.Count; i++)
            {
                if (adNetworks[i].IsInterstitialAvailable)
                {
                    return true;
                }
                else if (!StopRequestingInterstitial)
                {
                    adNetworks[i].RequestInterstitial();
                }
            }

            return false;
        }

        public bool IsVideoAdAvailable()
        {
            // Video availability also requires internet reachability, which the interstitial check
            // does not.
            if (!IsNetworkAvailable())
                return false;

            if (StopShowingAds || adNetworksHolder == null)
                return false;

            var adNetworks = adNetworksHolder.GetAdNetworksForVideo();
            for (int i = 0; i < adNetworks.Count; i++)
            {
                if (adNetworks[i].IsVideoAvailable)
                {
                    return true;
                }
                else if (!adNetworks[i].IsVideoAvailable && !StopRequestingVideo)
                {
                    adNetworks[i].RequestVideoAd();
                }
            }

            return false;
        }

        public void OnInterstitialAdDisplayed(IAdBase adBase)
        {
            // Starts loading the next interstitial on the same network right after one closes,
            // then notifies listeners.
            adBase.RequestInterstitial();
            OnInterstitialClosed?.Invoke();
        }

        public void OnVideoAdDismissed(IAdBase adBase)
        {
            adBase.RequestVideoAd();
            if (OnVideoComplete != null)
            {
                OnVideoComplete.Invoke(true);
                // Cleared after invoking so that one video cannot grant its reward twice.
                OnVideoComplete = null;
            }
        }

        public void OnInterstitialAdFailed(IAdBase adBase, String error)
        {
        }

        public void OnVideoAdFailed(IAdBase adBase, String error)
        {
            if (OnVideoComplete != null)
            {
                OnVideoComplete.Invoke(false);
                OnVideoComplete = null;
            }
        }

        //check if network is available
        public bool IsNetworkAvailable()
        {
            // Only NotReachable counts as offline. Carrier or local network reachability counts as
            // available, even though it does not prove that an ad server responds.
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return false;

            return true;
        }
    }
}
