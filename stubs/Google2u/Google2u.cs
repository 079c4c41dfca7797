// Stand-in for Google2u: the scripts only import the namespace and call nothing in it.
namespace Google2u
{
    internal static class Marker
    {
    }
}
