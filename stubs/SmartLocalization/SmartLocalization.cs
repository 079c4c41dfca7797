// Stand-in for SmartLocalization: the scripts only import the namespace and call nothing in it.
namespace SmartLocalization
{
    internal static class Marker
    {
    }
}
