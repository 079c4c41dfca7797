using PluginManager;

/// <summary>
/// StartApp adapter of the ad test screen, reached by its static instance; its SDK is not part
/// of this build.
/// </summary>
public class NormetixStartApp : SdklessAdNetwork
{
    public static NormetixStartApp instance;

    public NormetixStartApp()
    {
        instance = this;
    }
}
