// Stand-in for MiniJSON (the plain one and OneSignal's copy): JSON text to dictionaries, lists and values.
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double;
        // blank or malformed text gives null.
        public static object Deserialize(string json)
        {
            try
            {
                return ToObject(JSON.Parse(json));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static object ToObject(JSONNode node)
        {
            switch (node.kind)
            {
                case JSONNode.Kind.String:
                    return node.text;
                case JSONNode.Kind.Bool:
                    return node.text == "true";
                case JSONNode.Kind.Number:
                    long l;
                    if (long.TryParse(node.text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    {
                        return l;
                    }
                    return double.Parse(node.text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case JSONNode.Kind.Array:
                    List<object> list = new List<object>();
                    foreach (JSONNode item in node.items)
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JSONNode.Kind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    for (int i = 0; i < node.items.Count; i++)
                    {
                        dict[node.keys[i]] = ToObject(node.items[i]);
                    }
                    return dict;
                default:
                    return null;
            }
        }
    }
}

namespace OneSignalPush.MiniJSON
{
    // The scripts only import this namespace; they call nothing in it.
    internal static class Marker
    {
    }
}
