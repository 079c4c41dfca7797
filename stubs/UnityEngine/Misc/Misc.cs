// Stand-in for the Unity engine: asset bundles, analytics, assertions and social platform profiles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A bundle holds no assets here: every lookup answers nothing.
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public Object LoadAsset(string name, Type type)
        {
            return null;
        }

        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            return new T[0];
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static readonly List<string> recorded = new List<string>();

        public static void Custom(string customEventName)
        {
            // Unity sends the event and returns an AnalyticsResult; here the name is only added to
            // recorded.
            recorded.Add(customEventName);
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            if (!condition)
            {
                Debug.LogError("Assertion failed");
            }
        }
    }
}
