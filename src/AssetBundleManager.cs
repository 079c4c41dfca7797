using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles and keeps them by name and version. A finished download reports
/// progress 1 with "<bundle>_<version>", the value callers save to find the bundle again.
/// </summary>
public static class AssetBundleManager
{
    private static readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

    public static IEnumerator downloadAssetBundle(string link, int version, string callBackKey, Action<string, string, float> onDownloading)
    {
        string bundleName = System.IO.Path.GetFileNameWithoutExtension(link.Split('?')[0]);
        string key = bundleName + "_" + version;
        if (!_bundles.ContainsKey(key))
        {
            WWW www = new WWW(link);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("Asset bundle download failed : " + link + " : " + www.error);
                yield break;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = bundleName;
            _bundles[key] = bundle;
        }
        if (onDownloading != null)
        {
            onDownloading(callBackKey, key, 1f);
        }
    }

    public static AssetBundle getAssetBundle(string bundleName, int version)
    {
        AssetBundle bundle;
        _bundles.TryGetValue(bundleName + "_" + version, out bundle);
        return bundle;
    }
}
