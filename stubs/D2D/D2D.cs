// Stand-in for D2D: the scripts only import the namespace and call nothing in it.
namespace D2D
{
    internal static class Marker
    {
    }
}
