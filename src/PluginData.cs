/*
 * Asset that keeps a list of PData entries, each pairing a name with a list of paths.
 */
using System.Collections.Generic;
using UnityEngine;
using PridatoTools.Utility;

public class PluginData : ScriptableObject
{
    public List<PData> pData = new List<PData>();

    /// <summary>
    /// Looks for an entry with exactly this name, and only the first match is changed: its paths
    /// field is set to the passed list reference. With no match, a new entry is appended.
    /// </summary>
    public void CreateNewPluginInfo(string name, List<string> data)
    {
        foreach(var p in pData)
        {
            if(p.name == name)
            {
                Debug.Log("Data already exists, modifying only paths...");
                p.paths = data;
                return;
            }
        }
        PData newData = new PData(name, data);
        this.pData.Add(newData);
    }

    public void ClearPluginData(string name)
    {

    }
}

/// <summary>
/// Serializable so Unity stores these entries inside the PluginData asset.
/// </summary>
[System.Serializable]
public class PData
{
    public string name = string.Empty;
    public List<string> paths = new List<string>();

    public PData(string nameOfPlugin, List<string> pluginPaths)
    {
        name = nameOfPlugin;
        paths = pluginPaths;
    }
}
