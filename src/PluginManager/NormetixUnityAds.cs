namespace PluginManager
{
    /// <summary>
    /// Unity Ads adapter; its SDK is not part of this build.
    /// </summary>
    public class NormetixUnityAds : SdklessAdNetwork
    {
    }
}
