using PluginManager;

/// <summary>
/// Pokkt adapter of the ad test screen. The Pokkt SDK is not part of this build, so no ad ever
/// loads and the request and show calls do nothing.
/// </summary>
public class NormetixPokkt : IAdBase
{
    private bool isBannerAvailable = false;
    private bool isInterstitialAvailable = false;
    private bool isVideoAvailable = false;

    public event OnAdDisplayed OnInterstitialAdDisplayed;
    public event OnAdDisplayed OnVideoAdDismissed;
    public event OnAdError OnInterstitialAdFailed;
    public event OnAdError OnVideoAdFailed;

    public NormetixPokkt()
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

    public void RequestInterstitial()
    {
    }

    public void ShowInterstitial()
    {
    }

    public void RequestVideoAd()
    {
    }

    public void ShowVideoAd()
    {
    }

    public bool IsBannerAvailable { get => isBannerAvailable; set => isBannerAvailable = value; }
    public bool IsInterstitialAvailable { get => isInterstitialAvailable; set => isInterstitialAvailable = value; }
    public bool IsVideoAvailable { get => isVideoAvailable; set => isVideoAvailable = value; }
}
