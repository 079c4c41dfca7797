/*
 * Loads each configured series' challenges once at Awake and keeps them in a dictionary keyed by
 * series name. SetSeriesMode must run first: it picks the active series and its challenge list,
 * and the index property and StartSeriesMode both read that series without a null check.
 * StartSeriesMode then takes the challenge at the current index, sets the two teams on GameManager
 * and restarts or loads a level. While the game is in Series mode, Update forwards each frame to
 * that challenge. AddChallenge can replace a series' list with a single challenge at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Privador;
using Privador.GameConsts.Enums;

public class SeriesModeManager : SingleTon<SeriesModeManager>
{
    public SeriesModeConfig.SeriesClass[] seriesArray;
    /// <summary>
    /// One challenge list per series name. An entry can be null when its JSON could not be read.
    /// </summary>
    private Dictionary<SeriesModeConfig.SeriesName, List<Challenge>> seriesDictionary = new Dictionary<SeriesModeConfig.SeriesName, List<Challenge>>(); 

    private List<Challenge> seriesModeChallenges = new List<Challenge>();
    private string seriesModeJsonPath = "JSONData/IndiaVsNewZealand";
    //NOTE: this`currentSeriesChallenges` is just a reference of `seriesModeChallenges[SeriesModeCurrentIndex]` 
    //This has been done, to pass the reference to gamestage , where we want to access the other info related to challenge, its easier to get access to those field. So that this field will alwasy be update accoring to `SeriesModeCurrentIndex` 
    public Challenge currentSeriesChallenges;
    /// <summary>
    /// Stays null until SetSeriesMode runs.
    /// </summary>
    SeriesModeConfig.SeriesClass currentSeries;
    /// <summary>
    /// Starts at -1. For series the getter does not handle, such as IPLChallenge, this cached value
    /// is what is returned until the setter runs.
    /// </summary>
    private int _seriesModeCurrentIndex = -1;
    public SeriesModeConfig.SeriesClass CurrentSeries
    {
        get
        {
            return currentSeries;
        }
    }

    public int SeriesModeCurrentIndex
    {
        get
        {
            // The two India series read their own saved key, defaulting to 0. ChallengeFriend and
            // ContestTask always use index 0.
            switch (CurrentSeries.seriesName)
            {
                case SeriesModeConfig.SeriesName.IndVsAus:
                    _seriesModeCurrentIndex = SaveManager.GetInt("Se@Index", 0);
                    break;
                case SeriesModeConfig.SeriesName.IndVsNZ:
                    _seriesModeCurrentIndex = SaveManager.GetInt("Se_IndVsNZ@Index", 0);
                    break;
                case SeriesModeConfig.SeriesName.ChallengeFriend:
                    _seriesModeCurrentIndex = 0;
                    break;
                case SeriesModeConfig.SeriesName.ContestTask:
                    _seriesModeCurrentIndex = 0;
                    break;
            }
            return _seriesModeCurrentIndex;
        }
        set
        {
            _seriesModeCurrentIndex = value;
            // Only the two India series persist the index. Other series keep it in memory only.
            switch (CurrentSeries.seriesName)
            {
                case SeriesModeConfig.SeriesName.IndVsAus:
                    SaveManager.SetInt("Se@Index", _seriesModeCurrentIndex);
                    break;
                case SeriesModeConfig.SeriesName.IndVsNZ:
                    SaveManager.SetInt("Se_IndVsNZ@Index", _seriesModeCurrentIndex);
                    break;
            }
        }
    }

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        // The dictionary is filled here, so SetSeriesMode cannot find challenges before Awake has
        // run.
        InitSeriesModeDictionary();
    }
    void InitSeriesModeDictionary()
    {
        SeriesModeConfig seriesModeConfig = Resources.Load("SeriesModeConfig") as SeriesModeConfig;
        if (seriesModeConfig == null)
        {
            Debug.LogWarning("SeriesModeManager>>Unable to load from SeriesModeConfig");
        }
        else
        {
            // If the config is missing, seriesArray keeps whatever value it already holds.
            seriesArray = seriesModeConfig.series;
        }
        if (seriesArray != null && seriesArray.Length > 0)
        {
            for (int i = 0; i < seriesArray.Length; i++)
            {
                // Dictionary.Add throws if two entries share a series name.
                seriesDictionary.Add(seriesArray[i].seriesName, ReadSeriesModeChallenges(seriesArray[i].jsonPath, seriesArray[i].seriesName));
            }
        }
        else
        {
            Debug.Log("Cannot InitSeriesModeDictionary, seriesArray is null");
        }
    }

    void Update()
    {
        //when game is in series mode, we will update the challenge
        if(GameManager.Instance.GameMode == GameMode.Series && currentSeriesChallenges!=null)
        {
            // Runs only while the mode is Series and a challenge has been chosen.
            currentSeriesChallenges.Update();            
        }
    }

    public Privador.GameConsts.Enums.StoryModeNations GetOpponentNation_BeforeStartSeriesModeStart()
    {
        // Clamps a stale index to the last challenge: with 5 challenges and a saved index of 7,
        // challenge 4 is used.
        return seriesModeChallenges[SeriesModeCurrentIndex >= seriesModeChallenges.Count ? seriesModeChallenges.Count - 1 : SeriesModeCurrentIndex].opponentNation;
    }

    public Privador.GameConsts.Enums.StoryModeNations GetPlayerNation_BeforeStartSeriesModeStart()
    {
        return seriesModeChallenges[SeriesModeCurrentIndex >= seriesModeChallenges.Count ? seriesModeChallenges.Count - 1 : SeriesModeCurrentIndex].playerNation;
    }

    public void StartSeriesMode(bool isInGame = false)
    {
        GameManager.Instance.GameMode = GameMode.Series;
        // None means no challenge was active before this call, which rules out a restart below.
        Privador.GameConsts.Enums.ChallengeType _previousChallengeType = Privador.GameConsts.Enums.ChallengeType.None;
        if (currentSeriesChallenges != null)
        {
            _previousChallengeType = currentSeriesChallenges.challengeType;
        }

        if (CurrentSeries.seriesName != SeriesModeConfig.SeriesName.IPLChallenge)
        {
            //NOTE: whenever a series is restarted, the seriesModeCurrentIndex will still be pointing to last/pervious series play, that is why we checking if index is greater the series challenge count then we simply clamp it to last element
            currentSeriesChallenges = seriesModeChallenges[SeriesModeCurrentIndex >= seriesModeChallenges.Count ? seriesModeChallenges.Count - 1 : SeriesModeCurrentIndex];
        }
        else
        {
            // IPL challenges are indexed without the clamp, so the index must already be in range.
            currentSeriesChallenges = seriesModeChallenges[SeriesModeCurrentIndex];
        }
        // Converts the story-mode nation values to Nation by their underlying numbers.
        GameManager.Instance.TeamA = (Nation)currentSeriesChallenges.playerNation;
        GameManager.Instance.TeamB = (Nation)currentSeriesChallenges.opponentNation;
        //if already challenge is played and in game
        if (_previousChallengeType == currentSeriesChallenges.challengeType && isInGame && _previousChallengeType != Privador.GameConsts.Enums.ChallengeType.None)
        {
            GameManager.Instance.RestartLevel();
        }
        else if (currentSeriesChallenges.challengeType != Privador.GameConsts.Enums.ChallengeType.Keeping)
        {
            GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
        }
        else
        {
            GameManager.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.KeeperMode);
        }
    }

    /// <summary>
    /// Returns null when the resource text is missing or empty, and that null is then stored in the
    /// dictionary.
    /// </summary>
    private List<Challenge> ReadSeriesModeChallenges(string _path, SeriesModeConfig.SeriesName seriesName)
    {

        //NOTE: challenges are not singleton, challenge are initated within the seriesModeManager. So its easier to make it a list
        List<Challenge> _challengeList = new List<Challenge>();
        JSONNode data;
        if (seriesName != SeriesModeConfig.SeriesName.IPLChallenge)
        {
            TextAsset ta = Resources.Load(_path) as TextAsset;
            if (ta == null || string.IsNullOrEmpty(ta.text))
            {
                Debug.Log(">>>>>>>>>>>>>>>>>> SERIES CHALLENGES CANNOT BE READ AS THE TEXT IS NULL/NOT FOUND <<<<<<<<<<<<<<<<<<<<<<<");
                return null;
            }
            data = JSON.Parse(ta.text);
        }
        else
        {
            // IPL challenges prefer the JSON already held by DataManager and fall back to the
            // resource file.
            if (DataManager.Instance.iplChallenges != null)
            {
                data = DataManager.Instance.iplChallenges;
            }
            else
            {
                TextAsset ta1 = Resources.Load(_path) as TextAsset;
                if (ta1 == null || string.IsNullOrEmpty(ta1.text))
                {
                    Debug.Log(">>> IPL CHALLENGES CANNOT BE READ AS THE TEXT IS NULL/NOT FOUND <<<");
                    return null;
                }
                data = JSON.Parse(ta1.text);
            }
        }
        for (int i = 0; i < data.Count; i++)
        {
            Challenge challenge = new Challenge(false, false, true, false);
            JSONNode node = data[i];
            challenge.challengeID = node["ID"].AsInt;
            challenge.SetChallengeType(node["ChallengeType"]);                       
            challenge.InitMatchData(node["M_DATA"]);
            //For Score type challenge, add player`s last match score
            challenge.primaryConditions.targetScore = node["TS"].AsInt;
            //if challege is score type, add previos match score
            if (challenge.primaryConditions.targetScore > 0)
            {
                // A score target is relative to the match data: TS 50 with a teamScore of 120
                // becomes 170. A TS of 0 or less is left unchanged.
                challenge.primaryConditions.targetScore += challenge.matchData != null ? challenge.matchData.teamScore : 0; 
            }
            challenge.primaryConditions.oversLimit = node["OL"].AsInt;
            // The overs limit always adds the overs already bowled: OL 5 with 10 oversBowled
            // becomes 15.
            challenge.primaryConditions.oversLimit += challenge.matchData != null ? challenge.matchData.oversBowled : 0;
           
            challenge.primaryConditions.playerScore = node["PS"].AsInt;
            challenge.primaryConditions.fours = node["F"].AsInt;
            challenge.primaryConditions.sixes = node["SX"].AsInt;
            //NOTE : Another Boundary Data, when we need to check both 4`s and 6`s counter
            challenge.primaryConditions.boundaries = node["B"].AsInt;
            challenge.primaryConditions.keeperCatches = node["KC"].AsInt;
            challenge.storyTitle = node["Title"];
            challenge.storyTitleHindi = node["Title_Hindi"];
            challenge.story = node["Story"];
            challenge.storyGameplay = node["Gameplay"];

            challenge.storyHindi = node["Story_Hindi"];
            challenge.storyGameplayHindi = node["Gameplay_Hindi"];
            challenge.SetStoryModeTeams(node["Team1"], node["Team2"]);
            challenge.primaryConditions.wickets = node["W"].AsInt;

            string _orderString = (string)node["BattingOrder"];
            // BattingOrder is a list of underscore-separated numbers, e.g. "3_1_2" becomes [3, 1,
            // 2]. A part that is not a number makes int.Parse throw.
            string[] _orderList = _orderString.Split('_');
            challenge.playerOrderList = new List<int>();
            for (int j = 0; j < _orderList.Length; j++)
            {
                challenge.playerOrderList.Add(int.Parse(_orderList[j]));
            }

            //For Series IPL Challenge
            if (seriesName == SeriesModeConfig.SeriesName.IPLChallenge)
            {
                challenge.rewardType = (string)node["RewardType"];
                challenge.rewardItem = (string)node["RewardItem"];
                challenge.challengeDate = (string)node["ChallengeDate"];
            }

            // Called after all fields are set, so Init sees the complete challenge.
            challenge.Init();
            _challengeList.Add(challenge);
        }

        return _challengeList;
    }
    #region SeriesModeManager
    public void SetSeriesMode(SeriesModeConfig.SeriesName mode)
    {
        currentSeries = null;
        // If several entries match, the last match wins. With no match, currentSeries stays null.
        for (int i = 0; i < seriesArray.Length; i++)
        {
            if (mode == seriesArray[i].seriesName)
            {
                currentSeries = seriesArray[i];
            }
        }

        if (seriesModeChallenges != null && seriesModeChallenges.Count > 0)
        {
            // The list is dropped here and reassigned by TryGetValue below, which leaves it null
            // when the series has no entry.
            seriesModeChallenges = null;
        }

        if (mode == SeriesModeConfig.SeriesName.ChallengeFriend)
        {
            // ChallengeFriend and ContestTask get a fresh series object without an image, even if
            // the config lists them.
            currentSeries = new SeriesModeConfig.SeriesClass();
            currentSeries.seriesName = SeriesModeConfig.SeriesName.ChallengeFriend;
            currentSeries.seriesImage = null;
        }
        else if (mode == SeriesModeConfig.SeriesName.ContestTask)
        {
            currentSeries = new SeriesModeConfig.SeriesClass();
            currentSeries.seriesName = SeriesModeConfig.SeriesName.ContestTask;
            currentSeries.seriesImage = null;
        }

        // seriesModeChallenges becomes the dictionary's own list, so later changes made through
        // AddChallenge show up here too.
        if (seriesDictionary.TryGetValue(CurrentSeries.seriesName, out seriesModeChallenges))
        {            
            Debug.Log("SetSeriesMode>>seriesDictionary:" + seriesModeChallenges.Count);            
        }
        else
        {
            Debug.Log("SetSeriesMode>>Not Present");
        }
    }

    public void AddChallenge(SeriesModeConfig.SeriesName mode, Challenge challenge)
    {
        if (seriesDictionary.ContainsKey(mode))
        {
            // Clears the existing list in place rather than replacing it, so any reference taken
            // earlier now sees only the new challenge.
            seriesDictionary[mode].Clear();
            seriesDictionary[mode].Add(challenge);
        }
        else
        {
            seriesDictionary.Add(mode, new List<Challenge>());
            seriesDictionary[mode].Add(challenge);
        }
    }

    public int TotalSeriesChallanges()
    {
        // Counts the list chosen by the last SetSeriesMode call.
        return seriesModeChallenges.Count;
    }
    #endregion
    public List<Challenge> GetSeriesChallengeList(SeriesModeConfig.SeriesName seriesName)
    {
        List<Challenge> challengeList = new List<Challenge>();
        if (seriesDictionary.ContainsKey(seriesName))
        {
            // Returns the stored list itself, not a copy, so changes made by the caller affect the
            // dictionary. An unknown name gets a new empty list.
            challengeList = seriesDictionary[seriesName];
        }
        return challengeList;
    }
   
}
