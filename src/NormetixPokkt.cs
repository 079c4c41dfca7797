using PluginManager;

/// <summary>
/// Pokkt adapter of the ad test screen; its SDK is not part of this build.
/// </summary>
public class NormetixPokkt : SdklessAdNetwork
{
}
