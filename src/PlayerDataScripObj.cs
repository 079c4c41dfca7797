/*
 * Asset that stores an array of DataManager.PlayerData entries.
 */
using UnityEngine;


    public class PlayerDataScripObj : ScriptableObject
    {
        public DataManager.PlayerData[] playerData_Array;
    }
