/*
 * Thin static wrappers over Unity's PlayerPrefs. Booleans are stored as ints and read back by
 * converting the stored int.
 */
using UnityEngine;

namespace Privador
{
    public static class SaveManager
    {
        public static void ClearSaveData()
        {
            //Clear Local Save Data
            PlayerPrefs.DeleteAll();
            Debug.Log("Cleared");
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void SetInt(string key, int val)
        {
            PlayerPrefs.SetInt(key, val);
        }

        public static void SetFloat(string key, float val)
        {
            PlayerPrefs.SetFloat(key, val);
        }

        public static void SetString(string key, string val)
        {
            PlayerPrefs.SetString(key, val);
        }

        public static void SetBool(string key, bool val) // : 1 = true. : 0 = false
        {
            // Convert.ToInt32 turns true into 1 and false into 0.
            int IntVal = System.Convert.ToInt32(val);
            SetInt(key, IntVal);
        }

        public static int GetInt(string key, int defaultVal = 0)
        {
            return PlayerPrefs.GetInt(key, defaultVal);
        }

        public static float GetFloat(string key)
        {
            // There is no default parameter, so a missing key reads as 0.
            return PlayerPrefs.GetFloat(key);
        }

        public static string GetString(string key, string defaultVal = "")
        {
            return PlayerPrefs.GetString(key, defaultVal);
        }

        public static bool GetBool(string key, int val = 0)
        {
            // The default is an int, and any nonzero stored value reads as true. For example, a
            // stored 5 gives true, and a missing key with val = 1 also gives true.
            return System.Convert.ToBoolean(GetInt(key, val));
        }
    }
}
