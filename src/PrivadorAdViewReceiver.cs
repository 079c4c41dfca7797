/*
 * Receives ad callbacks through methods taking a single string, and keeps PrivadorAdView's
 * interstitial-ready flag in step with them.
 */
using GoogleMobileAds.Api;
using UnityEngine;

using Privador;

public class PrivadorAdViewReceiver : MonoBehaviour
{
    public PrivadorAdViewReceiver()
    {
    }

    // Use this for initialization
    void Start()
    {
        this.gameObject.name = "AdView";
        DontDestroyOnLoad(this.gameObject);
    }

    public void onReceivedAd(string msg)
    {
        Debug.Log("VROOVYADVIEW - Ad Received, " + msg);
        PrivadorAdView.Instance.IsInterstitialReady = true;
    }

    public void onReceivedAdFailed(string msg)
    {
        Debug.Log("VROOVYADVIEW - Ad Failed to receive, " + msg);
    }

    public void onDisplayAd(string msg)
    {
        
    }

    public void onAdClick(string msg)
    {
        
    }

    /// <summary>
    /// After a dismissal the ready flag is cleared and a new interstitial is requested at once, so
    /// the next one can load before it is shown.
    /// </summary>
    public void onAdDismiss(string msg)
    {
        PrivadorAdView.Instance.IsInterstitialReady = false;
        PrivadorAdView.Instance.RequestInterstitial(null);
        
    }
}
