/*
 * Keeps a profile's stats as an enum-keyed string map and persists it to PlayerPrefs as one string
 * stored under the profile name. Each entry is written as "Key_Value", and entries are joined by
 * '@'. Load replaces the whole in-memory map with what was last saved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Privador{
public class PlayerProfileSystem:SingleTon<PlayerProfileSystem>
{
    private string profilename;    
    private Dictionary<EnumData._Stats, string> _stringDict;

    private void Awake()
    {                
        // The profile name is fixed here, so every save and load uses the PlayerPrefs key
        // "DefaultUser".
        profilename = "DefaultUser";
        _stringDict = new Dictionary<EnumData._Stats, string>();
        DoNotDestroyOnLoad = true;
    }
         
    public void Save() {
        if (profilename != null) {
            string StringToSave = StringDictToString(_stringDict);
            PlayerPrefs.SetString(profilename, StringToSave);
            PlayerPrefs.Save();
        }
        else
            return;
    }

    public void Load() {
        if (profilename != null) {
            // A missing key yields an empty string, which parses to an empty map, so any unsaved
            // values are discarded.
            string SavedString = PlayerPrefs.GetString(profilename, string.Empty);
            _stringDict = StringToStringDict(SavedString);            
        }
        else
            return;
    }
        
    /// <summary>
    /// Adds the key or overwrites its existing value.
    /// </summary>
    public void SetString(EnumData._Stats key, string value) {
        if (_stringDict != null) {
            if (_stringDict.ContainsKey(key)) {
                _stringDict[key] = value;
            }
            else {
                _stringDict.Add(key, value);
            }            
        }
        else
            return;
    }

    /// <summary>
    /// Returns null for an unknown key.
    /// </summary>
    public string GetString(EnumData._Stats key) {
        if (_stringDict != null) {
            if (_stringDict.ContainsKey(key))
                return _stringDict[key];
            else
                return null;
        }
        else
            return null;
    }

    private string StringDictToString(Dictionary<EnumData._Stats, string> d) {        
        if (d != null) {
            string text = string.Empty;
            foreach (var e in d) {
                // For example, {TotalNoOfFours:"3", Coins:"10"} becomes
                // "TotalNoOfFours_3@Coins_10" after the trailing '@' is trimmed.
                text += e.Key + "_" + e.Value + "@";
            }
            text = text.TrimEnd('@');
            return text;
        }
        else
            return null;
    }

    private Dictionary<EnumData._Stats, string> StringToStringDict(string SavedString) {
        if (SavedString != null) {
            Dictionary<EnumData._Stats, string> d = new Dictionary<EnumData._Stats, string>();
            string[] myStringArray = SavedString.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
            string value;
            for (int i = 0; i < myStringArray.Length; i++) {
                // LastIndexOf is used because the enum names themselves contain underscores. For
                // example, "Challenge_1_Batting" splits into the key "Challenge_1" and the value
                // "Batting".
                int separator = myStringArray[i].LastIndexOf('_');
                if (separator < 0)
                    continue;
                // Enum.Parse throws on a name that is not in _Stats, and Add throws on a repeated
                // key.
                object enumValue = Enum.Parse(typeof(EnumData._Stats), myStringArray[i].Substring(0, separator));
                value = myStringArray[i].Substring(separator + 1);
                d.Add((EnumData._Stats)enumValue, value);
            }

            return d;
        }
        else
            return null;

    }
    }
}
