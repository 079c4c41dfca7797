// PluginData imports this namespace and uses nothing from it.
namespace PridatoTools.Utility
{
}
