/*
 * Keeps a single shared table, in memory, of challenge ids mapped to the best star result for
 * each, plus a counter for the most recently unlocked challenge. Both are stored together as one
 * string under one SaveManager key. The first read of Instance builds the object, and its
 * constructor loads that string. SaveChallenge changes the table, may move the counter forward
 * through UnlockNextChallenge, and then writes the whole string again. The string holds the
 * counter and a comma, then "id_star@" for each entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Privador.GameConsts.Enums;
using Privador;
public class ChallengeSaveSystem  {

    /// <summary>
    /// Zero means the counter has not been set yet; GetRecentUnlockedChallenge reports 3 in that
    /// case.
    /// </summary>
    private int lastUnlockedChallengeIndex;

    private Dictionary<int, ChallengeInfo> _challengesList;

    private const string STATS_LIST_KEY = "Ch@llengeInf0List";

    private class ChallengeInfo
    {
        public int id;
        public ChallengeStarType stars;

        public ChallengeInfo(int id , ChallengeStarType starType)
        {
            this.id = id;
            stars = starType;
        }
    }

    private static ChallengeSaveSystem _instance;

    /// <summary>
    /// The dictionary has to exist before Load runs, because Load clears it and adds to it.
    /// </summary>
    private ChallengeSaveSystem()
    {
        _challengesList = new Dictionary<int, ChallengeInfo>();

        Load();
    }

    public static ChallengeSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChallengeSaveSystem();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns null rather than an empty array when nothing is saved; ids come out in the
    /// dictionary's enumeration order.
    /// </summary>
    public int[] GetSavedChallengeIDS()
    {
        if(_challengesList.Keys.Count == 0)
        {
            return null;
        }

        int[] ids = new int[_challengesList.Keys.Count];
        int index = 0;
        foreach (KeyValuePair<int,ChallengeInfo> item in _challengesList)
        {
            ids[index++] = item.Key;
        }
        return ids;
    }

    /// <summary>
    /// Ids below 4 are ignored. The first accepted call seeds the counter from the id, so id 7
    /// gives 6 and then 7. Later calls only add one whatever the id is: a following call with id 5
    /// gives 8.
    /// </summary>
    public void UnlockNextChallenge(int currentChallengeID)
    {
        if(currentChallengeID < 4)
        {
            return;
        }

        if(lastUnlockedChallengeIndex == 0)
        {
            lastUnlockedChallengeIndex = currentChallengeID - 1;
        }
        lastUnlockedChallengeIndex++;
    }
    public int GetRecentUnlockedChallenge()
    {
        if (lastUnlockedChallengeIndex == 0)
        {
            return 3;
        }
        return lastUnlockedChallengeIndex;
    }
    /// <summary>
    /// An id that was never saved counts as not completed.
    /// </summary>
    public bool IsChallengeCompleted(int challengeId)
    {
        if(_challengesList.ContainsKey(challengeId))
        {
            return _challengesList[challengeId].stars != ChallengeStarType.NotCompleted;
        }
        return false;
    }

    public ChallengeStarType GetStarsAchievedByChallengeId(int challengeId)
    {
        if (_challengesList.ContainsKey(challengeId))
        {
            return _challengesList[challengeId].stars;
        }
        return ChallengeStarType.NotCompleted;
    }

    /// <summary>
    /// A known id is only upgraded when the new star's integer value is higher, so a worse result
    /// never replaces a better one. A new id moves the counter forward and is then added. Both
    /// paths end by saving.
    /// </summary>
    public void SaveChallenge(int challengeId, ChallengeStarType star)
    {
        if (_challengesList.ContainsKey(challengeId))
        {
            int currentStar = (int)_challengesList[challengeId].stars;
            int newStar = (int)star;
            if (currentStar < newStar)
            {
                _challengesList[challengeId].stars = star;
            }
        }
        else
        {
            UnlockNextChallenge(challengeId);
            ChallengeInfo info = new ChallengeInfo(challengeId, star);
            _challengesList.Add(challengeId, info);
        }
        Save();
    }

    private void Save()
    {
        // Example: a counter of 7 and one entry with id 5 and star value 2 serialize to "7,5_2@".
        string serializedData = string.Empty+lastUnlockedChallengeIndex+",";
        foreach (KeyValuePair<int,ChallengeInfo> item in _challengesList)
        {
            int star = (int)item.Value.stars;
            serializedData += item.Value.id + "_" + star + "@";
        }

        SaveManager.SetString(STATS_LIST_KEY, serializedData);
    }

    /// <summary>
    /// Expects a comma in the stored string, and int.Parse throws on text that is not a number. The
    /// trailing '@' leaves an empty last piece, which the Length &gt; 1 check skips. Add throws if
    /// an id appears twice.
    /// </summary>
    private void Load()
    {
        _challengesList.Clear();
        if (SaveManager.HasKey(STATS_LIST_KEY))
        {
            string serializedData = SaveManager.GetString(STATS_LIST_KEY, string.Empty);
            int firstIndex = serializedData.IndexOf(',');
            string lastLockedChallengeIndex = serializedData.Substring(0,firstIndex);
            lastUnlockedChallengeIndex = int.Parse(lastLockedChallengeIndex);
            serializedData = serializedData.Remove(0, firstIndex+1);
            string[] serializedList = serializedData.Split('@');
            for(int i= 0;i<serializedList.Length; i++)
            {
                string[] data = serializedList[i].Split('_');
                if (data.Length > 1)
                {
                    int key = int.Parse(data[0]);
                    ChallengeStarType value = (ChallengeStarType)int.Parse(data[1]);
                    ChallengeInfo info = new ChallengeInfo(key,value);
                    _challengesList.Add(key, info);
                }
            }
        }
    }
    
}
