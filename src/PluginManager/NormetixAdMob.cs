namespace PluginManager
{
    /// <summary>
    /// AdMob adapter; its SDK is not part of this build.
    /// </summary>
    public class NormetixAdMob : SdklessAdNetwork
    {
    }
}
