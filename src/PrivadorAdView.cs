using System;
using UnityEngine;

/// <summary>
/// The AdView interstitial network. Its device plugin answers by messages to the "AdView" object
/// (PrivadorAdViewReceiver), which keeps IsInterstitialReady up to date; no plugin is part of this
/// build, so an ad is ready only once onReceivedAd has been called.
/// </summary>
public class PrivadorAdView
{
    private static PrivadorAdView _instance = null;

    public static PrivadorAdView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PrivadorAdView();
            }
            return _instance;
        }
    }

    public bool IsInterstitialReady { get; set; }

    /// <summary>
    /// Asks for the next interstitial; the callback, when given, hears whether one is ready.
    /// </summary>
    public void RequestInterstitial(Action<bool> callback)
    {
        Debug.Log("VROOVYADVIEW - Requesting interstitial");
        if (callback != null)
        {
            callback(IsInterstitialReady);
        }
    }
}
