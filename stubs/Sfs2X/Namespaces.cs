// Stand-in for the SmartFox client APIs: namespaces that scripts import without using any of their types.
namespace SmartFoxClientAPI.Data
{
    // MainMenu imports this namespace (the older SmartFox client) and uses nothing from it.
    internal static class NamespaceMarker
    {
    }
}
