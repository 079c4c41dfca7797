/*
 * Stores three lists of integer indices (unlocked categories, completed Dominator challenges and
 * completed IPL challenges) as underscore-separated strings, each under its own SaveManager key,
 * plus one integer IPL challenge id. LoadDominatorMode reads each key into its list and makes an
 * empty list when a key is absent. The getters return those same list objects. SaveDominatorMode
 * prepends a new category and/or challenge index to the stored string for the given mode. It
 * checks the in-memory lists to skip indices already present, so LoadDominatorMode has to run
 * first for those checks to add anything.
 */
using System.Collections.Generic;

using UnityEngine;
using Privador;

public class CustomChallengeSaveSystem
{
    /// <summary>
    /// Each constant is the SaveManager key for one stored value.
    /// </summary>
    const string dominatorSavedCategory = "D0min@t0rC@t3g0ryList";
    const string dominatorCompletedChallenges = "D0min@t0rCh@ll3ng3sList";
    const string iplCompletedChallenges = "IPLCh@ll3ng3sList";
    const string iplLiveChallengeID = "IPLCh@ll3ng3ID";

    /// <summary>
    /// With none, SaveDominatorMode does nothing. Dominator and IPL choose which
    /// completed-challenge key is read and written.
    /// </summary>
    public enum Mode
    {
        none,
        Dominator,
        IPL
    }

    private static CustomChallengeSaveSystem _instance;

    public static CustomChallengeSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CustomChallengeSaveSystem();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Either index may be null or empty to skip that part. Indices arrive as strings and must
    /// parse as integers.
    /// </summary>
    public void SaveDominatorMode(string categoryIndex = null, string challengeIndex = null, Mode mode = Mode.none)
    {
        if (!mode.Equals(Mode.none))
        {
            // The category string is shared: it is read from the same key whatever the mode is.
            string savedCategory = SaveManager.GetString(dominatorSavedCategory, string.Empty);
            string savedChallenge = string.Empty;
            switch (mode)
            {
                case Mode.Dominator: savedChallenge = SaveManager.GetString(dominatorCompletedChallenges, string.Empty); break;
                case Mode.IPL: savedChallenge = SaveManager.GetString(iplCompletedChallenges, string.Empty); break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(categoryIndex))
            { 
                string serializedSavingInfoCategory = string.Empty;
                if (savedCategory.Length > 0)
                {
                    string[] serializedData = savedCategory.Split('_');
                    // The index is added at most once, because after the first add Contains is
                    // true for every later piece. If unlockedCategory is null, nothing is
                    // prepended and the old string is written back unchanged.
                    for (int i = 0; i < serializedData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(serializedData[i].ToString()))
                        {
                            if (unlockedCategory != null && !unlockedCategory.Contains(int.Parse(categoryIndex.ToString())))
                            {
                                unlockedCategory.Add(int.Parse(categoryIndex.ToString()));
                                serializedSavingInfoCategory = serializedSavingInfoCategory + categoryIndex.ToString() + "_";
                            }
                        }
                    }
                }
                else
                {
                    // An empty stored string replaces the list with a new one that holds only this
                    // index.
                    unlockedCategory = new List<int>();
                    unlockedCategory.Add(int.Parse(categoryIndex.ToString()));
                    savedCategory = (categoryIndex.ToString());
                }
                // Example: stored "1_2" and new index "3" become "3_1_2". From empty, "3" is
                // stored with no trailing underscore.
                serializedSavingInfoCategory += savedCategory;
                Debug.Log("DOMINATORM SAVE SYSTEM (save_category):" + serializedSavingInfoCategory);
                SaveManager.SetString(dominatorSavedCategory, serializedSavingInfoCategory);
            }
            if (!string.IsNullOrEmpty(challengeIndex))
            {
                string serializedSavingInfoChallenge = string.Empty;
                if (!string.IsNullOrEmpty(savedChallenge))
                {
                    string[] serializedData = savedChallenge.Split('_');
                    // Same rule as for categories: the index is prepended once, only if the mode's
                    // list exists and lacks it.
                    for (int i = 0; i < serializedData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(serializedData[i].ToString()))
                        {
                            switch (mode)
                            {
                                case Mode.Dominator:
                                    if (dominatedChallenge != null && !dominatedChallenge.Contains(int.Parse(challengeIndex)))
                                    {
                                        dominatedChallenge.Add(int.Parse(challengeIndex.ToString()));
                                        serializedSavingInfoChallenge = serializedSavingInfoChallenge + challengeIndex.ToString() + "_";
                                    }
                                    break;
                                case Mode.IPL:
                                    if (iplChallenges != null && !iplChallenges.Contains(int.Parse(challengeIndex)))
                                    {
                                        iplChallenges.Add(int.Parse(challengeIndex.ToString()));
                                        serializedSavingInfoChallenge = serializedSavingInfoChallenge + challengeIndex.ToString() + "_";
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Here the mode's list is replaced by a new list that holds only this index.
                    switch (mode)
                    {
                        case Mode.Dominator:
                            dominatedChallenge = new List<int>();
                            dominatedChallenge.Add(int.Parse(challengeIndex.ToString()));
                            break;
                        case Mode.IPL:
                            iplChallenges = new List<int>();
                            iplChallenges.Add(int.Parse(challengeIndex.ToString()));
                            break;
                        default:
                            break;
                    }
                    // Unlike the category path, this one keeps a trailing underscore.
                    savedChallenge = (challengeIndex.ToString()) + "_";
                }
                // Example: from empty, "4" stores "4_"; a later "6" stores "6_4_".
                serializedSavingInfoChallenge += savedChallenge;
                Debug.Log("DOMINATORM SAVE SYSTEM (save_challenges):" + serializedSavingInfoChallenge);
                switch (mode)
                {
                    case Mode.Dominator:
                        SaveManager.SetString(dominatorCompletedChallenges, serializedSavingInfoChallenge);
                        break;
                    case Mode.IPL:
                        SaveManager.SetString(iplCompletedChallenges, serializedSavingInfoChallenge);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each list is cleared or created before it is filled, so repeated loads do not duplicate
    /// entries. An absent key leaves an empty list, never null.
    /// </summary>
    public void LoadDominatorMode()
    {
        if (SaveManager.HasKey(dominatorSavedCategory))
        {
            string serializedData = SaveManager.GetString(dominatorSavedCategory, string.Empty);
            if(unlockedCategory != null)
            {
                unlockedCategory.Clear();
            }
            else
            {
                unlockedCategory = new List<int>();
            }
            // Empty pieces, such as the one after a trailing underscore, are skipped. Any other
            // text that is not a number makes int.Parse throw.
            string[] _data = serializedData.Split('_');
            for (int i = 0; i < _data.Length; i++)
            {
                if (!string.IsNullOrEmpty(_data[i].ToString()))
                {
                    unlockedCategory.Add(int.Parse(_data[i].ToString()));
                }
            }
            Debug.Log("DOMINATORM LOAD SYSTEM (load_category):" + unlockedCategory.Count);
        }
        else
        {
            unlockedCategory = new List<int>();
        }

        if (SaveManager.HasKey(dominatorCompletedChallenges))
        {
            string serializedData = SaveManager.GetString(dominatorCompletedChallenges, string.Empty);
            if(dominatedChallenge != null)
            {
                dominatedChallenge.Clear();
            }
            else
            {
                dominatedChallenge = new List<int>();
            }
            string[] _data = serializedData.Split('_');
            for (int i = 0; i < _data.Length; i++)
            {
                if (!string.IsNullOrEmpty(_data[i].ToString()))
                {
                    dominatedChallenge.Add(int.Parse(_data[i].ToString()));
                }
            }
            Debug.Log("DOMINATORM LOAD SYSTEM (load_category):" + dominatedChallenge.Count);
        }
        else
        {
            dominatedChallenge = new List<int>();
        }

        if (SaveManager.HasKey(iplCompletedChallenges))
        {
            string serializedData = SaveManager.GetString(iplCompletedChallenges, string.Empty);
            if(iplChallenges != null)
            {
                iplChallenges.Clear();
            }
            else
            {
                iplChallenges = new List<int>();
            }
            string[] _data = serializedData.Split('_');
            for (int i = 0; i < _data.Length; i++)
            {
                if (!string.IsNullOrEmpty(_data[i].ToString()))
                {
                    iplChallenges.Add(int.Parse(_data[i].ToString()));
                }
            }
            Debug.Log("DOMINATORM LOAD SYSTEM (IPL_load_category):" + iplChallenges.Count);
        }
        else
        {
            iplChallenges = new List<int>();
        }
    }


    /// <summary>
    /// Each list stays null until LoadDominatorMode or a save path creates it. Callers get the live
    /// list, so changing it changes the duplicate checks SaveDominatorMode uses.
    /// </summary>
    List<int> unlockedCategory;
    public List<int> GetUnlockedCategoryIndex()
    {
        return unlockedCategory;
    }

    List<int> dominatedChallenge;
    public List<int> GetDominatedChallengeIndex()
    {
        return dominatedChallenge;
    }

    List<int> iplChallenges;
    public List<int> GetIPLChallengeIndex()
    {
        return iplChallenges;
    }

    /// <summary>
    /// Returns -1 when no id has ever been set; the 0 default is never reached, because the key is
    /// checked first.
    /// </summary>
    public int GetIPLLatestChallengeID()
    {
        if (SaveManager.HasKey(iplLiveChallengeID))
        {
            return SaveManager.GetInt(iplLiveChallengeID, 0);
        }
        else
            return -1;
    }
    public void SetIPLLatestChallengeID(int id)
    {
        SaveManager.SetInt(iplLiveChallengeID, id);
    }
}
