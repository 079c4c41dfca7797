// Stand-in for RotaryHeart.Lib.SerializableDictionary: the scripts only import the namespace and call nothing in it.
namespace RotaryHeart.Lib.SerializableDictionary
{
    internal static class Marker
    {
    }
}
