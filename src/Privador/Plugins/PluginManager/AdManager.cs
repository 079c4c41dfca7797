namespace Privador.Plugins.PluginManager
{
    /// <summary>
    /// MainMenu reaches the ad manager under this name; Instance is the one PluginManager.AdManager.
    /// </summary>
    public static class AdManager
    {
        public static global::PluginManager.AdManager Instance
        {
            get { return global::PluginManager.AdManager.Instance; }
        }
    }
}
