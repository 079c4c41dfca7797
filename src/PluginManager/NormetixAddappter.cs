/*
 * Implements IAdBase as a MonoBehaviour whose request and show calls are gated on a private
 * initialized flag. Awake calls Init, which schedules InitAATKitBinding half a second later. Until
 * initialized is true, RequestBanner only records that a banner was asked for, and the Show
 * methods return early. OnHaveAd and OnNoAd set the availability flags by comparing the placement
 * name with the adapter IDs in AdManager.Instance._adids. OnResumeAfterAd and
 * OnUserEarnedIncentive raise the interstitial-displayed and video-dismissed events.
 */
using UnityEngine;
namespace PluginManager
{
    public class NormetixAddappter : MonoBehaviour, IAdBase
    {
        private bool initialized;

        private bool isInterstitialAvailable, isVideoAvailable, isBannerAvailable;
        private bool isBannerCalled, isVideoCalled, isInterstitialCalled;

        /// <summary>
        /// Prepended to each callback log message.
        /// </summary>
        private string debugFilter = "PrivadorAddappter - ";

        public event OnAdDisplayed OnInterstitialAdDisplayed, OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed, OnVideoAdFailed;

      

        private void Awake()
        {
            Init();
        }

        public IAdBase GetBaseObj()
        {
            return this;
        }

        public void Init()
        {
            // Invoke finds the method by its name string, so renaming InitAATKitBinding breaks
            // this delayed call without a compile error. The method runs half a second after
            // Awake.
            Invoke("InitAATKitBinding", 0.5f);
        }

        private void InitAATKitBinding()
        {
        }

        public void EnableDebug()
        {
        }

        public void EnableDebugShake(bool vallue)
        {
        }


        public void RequestBanner()
        {
            // Before initialization, the request is only remembered in isBannerCalled.
            if (!initialized)
            {
                isBannerCalled = true;
                return;
            }

           
        }

        public void ShowBanner()
        {
            Debug.Log("NormetixAddappter>>before show banner : " + initialized);
            if (!initialized)
            {
               
                return;
            }

            if (AdManager.Instance != null)
            {
               
            }
            else
            {
                Debug.Log("normetixPM instance is null");
            }

        }

        public void HideBanner()
        {
           
        }

        void InitVideoAd()
        {
           
        }

        void InitInterstitialAd()
        {
           
        }
        public void RequestInterstitial()
        {
            // InitInterstitialAd runs only when this is the first request and initialized is
            // already true. The flag is set either way, so only a first call can trigger it.
            if (!isInterstitialCalled && initialized)
            {
                InitInterstitialAd();

            }
            isInterstitialCalled = true;
        }

        public void RequestVideoAd()
        {
            // Uses the same first-call-only rule as RequestInterstitial, tracked by isVideoCalled.
            if (!isVideoCalled && initialized)
            {
                InitVideoAd();

            }
            isVideoCalled = true;
        }



        public void ShowVideoAd()
        {
            Debug.Log("calling show video on Addapter before ");


            if (!initialized)
            {
               
                return;
            }
        
         
        }

        public void ShowInterstitial()
        {
            if (!initialized)
            {
                return;
            }
      
        }

     

        public bool IsInterstitialAvailable
        {
            get
            {
                return isInterstitialAvailable;
            }

            set
            {
                isInterstitialAvailable = value;
            }
        }

        public bool IsBannerAvailable
        {
            get
            {
                return isBannerAvailable;
            }

            set
            {
                isBannerAvailable = value;
            }
        }

        public bool IsVideoAvailable
        {
            get
            {
                return isVideoAvailable;
            }

            set
            {
                isVideoAvailable = value;
            }
        }


        public void OnHaveAd(string placementName)
        {
            Debug.Log(debugFilter + "onHaveAd event: " + placementName);
            // The interstitial ID is checked first, so if both configured IDs are equal only the
            // interstitial flag changes. A name that matches neither ID leaves both flags
            // untouched.
            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                this.IsInterstitialAvailable = true;
            }
            else if (placementName == AdManager.Instance._adids.adapterRewardVideoID)
            {
                this.IsVideoAvailable = true;
            }
            
            
        }

        public void OnHaveAdOnMultiSizeBanner(string placementName)
        {
            Debug.Log(debugFilter + "onHaveAdOnMultiSizeBanner event: " + placementName);
        }

        public void OnNoAd(string placementName)
        {
            Debug.Log(debugFilter + "onNoAd event: " + placementName);

            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                this.IsInterstitialAvailable = false;
            }
            else if (placementName == AdManager.Instance._adids.adapterRewardVideoID)
            {
                this.IsVideoAvailable = false;
            }
        }

        public void OnPauseForAd(string placementName)
        {
            Debug.Log(debugFilter + "onPauseForAd event: " + placementName);
        }

        public void OnResumeAfterAd(string placementName)
        {
            Debug.Log(debugFilter + "onResumeAfterAd event: " + placementName);
            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                // Fires only for the interstitial placement; a resume from any other placement is
                // just logged.
                this.OnInterstitialAdDisplayed(this);
            }
        }

        public void OnShowingEmpty(string placementName)
        {
            Debug.Log(debugFilter + "onShowingEmpty event: " + placementName);
        }

        public void OnUserEarnedIncentive(string placementName)
        {
            Debug.Log("Addappter video complete");
            // Every incentive callback counts as a video dismissal, whatever the placement name.
            this.OnVideoAdDismissed(this);
            Debug.Log(debugFilter + "onUserEarnedIncentive event: " + placementName);
        }

        public void OnObtainedAdRules(string fromTheServer)
        {
            // Only the exact lowercase string "true" yields true.
            bool didGetRulesFromTheServer = fromTheServer == "true";
            Debug.Log(debugFilter + "onObtainedAdRules event: " + fromTheServer);
        }
       
    }
}
