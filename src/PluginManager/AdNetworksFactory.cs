/*
 * Builds ad-network objects from a JSON config and sorts them into banner, interstitial and video
 * lists. InitAdNetworks resets every collection, parses the string, then walks the "Banner",
 * "Interstitial" and "VideoAds" arrays in that order. Each known name gets one shared IAdBase
 * instance, which is kept in allAdNetworks, wired once to AdManager.Instance's handlers and asked
 * to preload its ad type. The Get methods return the live lists, so they return null until
 * InitAdNetworks has run.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System;

namespace PluginManager
{
    public class AdNetworksFactory
    {

        /// <summary>
        /// Keyed by lowercased network name, so a network listed under several ad types is created
        /// and wired only once.
        /// </summary>
        private Dictionary<string, IAdBase> allAdNetworks;
        private List<IAdBase> bannerAdNetworks;
        private List<IAdBase> interstitialAdNetworks;
        private List<IAdBase> videoAdNetworks;

        public AdNetworksFactory()
        {
        }

        public void InitAdNetworks(string jsonString)
        {
            // Each call starts from new collections. Lists taken from the getters before a re-init
            // keep their old contents and are not updated afterwards.
            allAdNetworks = new Dictionary<string, IAdBase>();
            bannerAdNetworks = new List<IAdBase>();
            interstitialAdNetworks = new List<IAdBase>();
            videoAdNetworks = new List<IAdBase>();

            JSONNode adLists = JSON.Parse(jsonString);
            Debug.Log("jsonString string :  " + jsonString);

            // The call order sets the request order. With admob under both Banner and VideoAds,
            // the single admob object gets RequestBanner before RequestVideoAd.
            InstantiateAdNetworks(adLists, "Banner");
            InstantiateAdNetworks(adLists, "Interstitial");
            InstantiateAdNetworks(adLists, "VideoAds");
        }

        private void InstantiateAdNetworks(JSONNode node, string adType)
        {
            for (int i = 0; i < node[adType].Count; i++)
            {
                IAdBase nw = null;
                string nwName = node[adType][i];

                // Lowercasing makes the match case-insensitive: "AdMob" and "ADMOB" both hit the
                // "admob" case and share one dictionary key.
                nwName = nwName.ToLower();
                Debug.Log("Initialising ad network :  " + nwName);

                switch (nwName)
                {
                    case "admob":
                        if (!allAdNetworks.TryGetValue(nwName, out nw))
                        {
                            nw = new NormetixAdMob();
                        }

                        break;

                    case "unityads":
                        if (!allAdNetworks.TryGetValue(nwName, out nw))
                        {
                            nw = new NormetixUnityAds();
                        }

                        break;

                    case "zedo":
                        if (!allAdNetworks.TryGetValue(nwName, out nw))
                        {
                            nw = new NormetixZedo();
                        }

                        break;

                    default:

                        Debug.LogError("Given Network is not available  :" + nwName);
                        break;
                }

                // Unknown names leave nw null, so they are skipped after the error log.
                if (nw == null)
                {
                    continue;
                }

                if (!allAdNetworks.ContainsKey(nwName))
                {
                    // The key check stops a reused instance from getting the same handlers again.
                    // AdManager.Instance must already exist when this runs.
                    nw.OnInterstitialAdDisplayed += AdManager.Instance.OnInterstitialAdDisplayed;
                    nw.OnInterstitialAdFailed += AdManager.Instance.OnInterstitialAdFailed;
                    nw.OnVideoAdDismissed += AdManager.Instance.OnVideoAdDismissed;
                    nw.OnVideoAdFailed += AdManager.Instance.OnVideoAdFailed;
                }

                if (!allAdNetworks.ContainsKey(nwName))
                {
                    allAdNetworks.Add(nwName, nw);
                }

                // A name repeated inside one array is added to that list twice, and its request
                // method is called twice.
                if (string.Equals(adType, "Banner"))
                {
                    bannerAdNetworks.Add(allAdNetworks[nwName]);
                }

                else if (string.Equals(adType, "Interstitial"))
                {
                    interstitialAdNetworks.Add(allAdNetworks[nwName]);
                }
                else if (string.Equals(adType, "VideoAds"))
                {
                    videoAdNetworks.Add(allAdNetworks[nwName]);
                }

                if (string.Equals(adType, "Banner"))
                {
                    nw.RequestBanner();
                }
                else if (string.Equals(adType, "Interstitial"))
                {
                    nw.RequestInterstitial();
                }
                else if (string.Equals(adType, "VideoAds"))
                {
                    nw.RequestVideoAd();
                }
            }
        }

        public List<IAdBase> GetAdNetworksForBanner()
        {
            return bannerAdNetworks;
        }

        public List<IAdBase> GetAdNetworksForInterstitial()
        {
            return interstitialAdNetworks;
        }

        public List<IAdBase> GetAdNetworksForVideo()
        {
            return videoAdNetworks;
        }



    }
}
