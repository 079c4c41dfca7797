/*
 * Plays Zedo rewarded videos through WnEPlugin. Construction stores the static instance and starts
 * the SDK with the config URL from AdManager's ad ids, or an empty string when those ids are not
 * loaded. RequestVideoAd loads only while no video is marked available. ShowVideoAd plays only a
 * marked one, clearing the mark and the reward flag first. The SDK callbacks then set isRewarded
 * and raise OnVideoAdDismissed or OnVideoAdFailed; banner and interstitial calls do nothing.
 */
using PluginManager;
using UnityEngine;
using WnE.Plugins;

/// <summary>
/// Zedo Watch-and-Engage rewarded videos through WnEPlugin; the SDK answers through WnEReward,
/// which reaches this adapter by its static instance. Zedo serves no banners or interstitials.
/// </summary>
public class NormetixZedo : IAdBase
{
    public static NormetixZedo instance;

    private bool isBannerAvailable = false;
    private bool isInterstitialAvailable = false;
    private bool isVideoAvailable = false;
    private bool isRewarded = false;

    public event OnAdDisplayed OnInterstitialAdDisplayed;
    public event OnAdDisplayed OnVideoAdDismissed;
    public event OnAdError OnInterstitialAdFailed;
    public event OnAdError OnVideoAdFailed;

    public NormetixZedo()
    {
        // Callbacks reach the adapter through this static, so a later construction redirects them
        // to the newer object.
        instance = this;
        Init();
    }

    public void Init()
    {
        string adConfigURL = string.Empty;
        if (AdManager.Instance._adids != null)
        {
            adConfigURL = AdManager.Instance._adids.zedoAdConfigURL;
        }
        WnEPlugin.runSDK(adConfigURL);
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
    }

    public void RequestVideoAd()
    {
        if (!isVideoAvailable)
        {
            WnEPlugin.loadAd();
        }
    }

    public void ShowVideoAd()
    {
        if (!isVideoAvailable)
        {
            return;
        }
        // Clearing the mark first makes a second ShowVideoAd during playback return early.
        // Resetting isRewarded keeps a reward from an earlier video from counting for this one.
        isVideoAvailable = false;
        isRewarded = false;
        WnEPlugin.showAd();
    }

    public void onError()
    {
        // With the mark cleared, the next RequestVideoAd asks the SDK to load again.
        isVideoAvailable = false;
        if (OnVideoAdFailed != null)
        {
            OnVideoAdFailed(this, "Zedo ad error");
        }
    }

    public void OnVideoAdSkipped()
    {
        isRewarded = false;
    }

    public void onRewarded()
    {
        isRewarded = true;
    }

    // The video counts as watched only when the SDK rewarded it before closing.
    public void onAdClosed()
    {
        // For example, onRewarded then onAdClosed raises OnVideoAdDismissed once; a repeated close
        // finds the flag cleared and reports failure instead.
        if (isRewarded)
        {
            isRewarded = false;
            if (OnVideoAdDismissed != null)
            {
                OnVideoAdDismissed(this);
            }
        }
        else if (OnVideoAdFailed != null)
        {
            OnVideoAdFailed(this, "Zedo video closed before its reward");
        }
    }

    /// <summary>
    /// These setters let other code mark an ad available, which ShowVideoAd requires before it
    /// shows anything.
    /// </summary>
    public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
    public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
    public bool IsVideoAvailable { get => isVideoAvailable; set => isVideoAvailable = value; }
}
