/*
 * Loads daily challenge definitions from JSON into lists grouped by series, keeps the IDs of
 * completed challenges in PlayerPrefs, and starts a chosen challenge by setting up GameManager and
 * loading or restarting a scene. Awake first restores the completed IDs, then waits for
 * DataManager before parsing challengesInfo_JSON. GetLiveChallenges can later fetch remote JSON
 * that replaces tasksList through the same parser. currentTask is the state the methods share:
 * StartDailyChallenge sets it, Update ticks it, and the finish and next-challenge methods read its
 * ID and series, so it must be set before they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;

public class DailyTaskManager : SingleTon<DailyTaskManager> {
    /// <summary>
    /// A fixed 100 on every read; it is neither stored nor loaded from data.
    /// </summary>
    public int rewardsPerTask { get { return 100;} }

    // TASK CURRENT INDEX KEY
    private int taskIndex = -1;
    /// <summary>
    /// taskIndex starts at -1 to mean "not read yet", so the first get reads the saved value
    /// (default 0) and later gets use the cache. The setter writes through to SaveManager at once.
    /// A negative value that was saved never fills the cache, so each get reads it again.
    /// </summary>
    public int TaskCurrentIndex {
        get {
            if (taskIndex < 0)
            {
                taskIndex = SaveManager.GetInt("T@skIndex", 0);
            }
            return taskIndex;
        }
        set {
            taskIndex = value;
            SaveManager.SetInt("T@skIndex", taskIndex);
        }
    }

    /// <summary>
    /// Stays null until StartDailyChallenge runs. Until then Update and OnFinishChallenge do
    /// nothing.
    /// </summary>
    public Challenge currentTask;
    // Raw JSon data
    public JSONNode challengesInfo_JSON;

    // This is populated after reading JSon data from DailyChallenge.json or
    // while loading from remote server
    [NonSerialized]
    public Dictionary<string, List<Challenge>> tasksList = new Dictionary<string, List<Challenge>>();

    string _dailyTaskPath = "JSONData/DailyChallenge";
    private bool isLoaded;

    #region CHALLENGE COMPLETE CHECK
    /// <summary>
    /// The PlayerPrefs string holds completed IDs joined by underscores; for example IDs 4, 9 and
    /// 12 are stored as "4_9_12".
    /// </summary>
    private string completedTasksKey = "D@ilyCh@llenge5List";
    private List<int> completedChallengesList = new List<int>();
    #endregion

    public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
    /// <summary>
    /// The completed list is restored before the coroutine starts, so IsChallengeComplete gives
    /// correct answers even before the challenge data has loaded.
    /// </summary>
    void Awake()
    {
        DoNotDestroyOnLoad = true;
        GetCompletedChallengeList();
        StartCoroutine(LoadDataAfter_DataManager());
    }

    /// <summary>
    /// Polls once per frame with no timeout, so parsing waits for as long as DataManager is still
    /// loading.
    /// </summary>
    IEnumerator LoadDataAfter_DataManager() {
        // wait till DataManaget completes loading JSon data and creates DataCache
        while (!DataManager.Instance.IsLoadingDataCompleted)
        {
            yield return null;
        }
        // challengesInfo_JSON is not assigned in this class. If it is null or empty,
        // ReadDailyyTasks logs an error and IsLoaded stays false.
        ReadDailyyTasks(challengesInfo_JSON);
	}


    public void GetLiveChallenges() {
        StartCoroutine(LoadFromServer());
    }
    /// <summary>
    /// The request counts as a success only when the text is non-empty, there is no error and the
    /// request is done. On failure it only logs, and the challenge data loaded before is kept.
    /// </summary>
    IEnumerator LoadFromServer() {
        string url = "http://static.games.example/cricket/DailyChallenge.json";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.text) == false && string.IsNullOrEmpty(www.error) && www.isDone)
        {
            ReadTextIntoJSon(www.text);
        }
        else{
            Debug.Log ("Could not able to retrieve Daily Challenges from remote server");
        }
    }

    #region AFTER CHALLENGE COMPLETED
    /// <summary>
    /// The current task is ticked only while the game is in DailyChallenge mode, so a leftover
    /// currentTask does nothing in other modes.
    /// </summary>
    void Update() {
        if (GameManager.Instance.GameMode == GameMode.DailyChallenge)
        {
            if (currentTask != null)
            {
                currentTask.Update();
            }
        }
    }
    /// <summary>
    /// Is called when challenge successfully completed when keeper mode
    /// </summary>
    /// 
    public void OnFinishChallenge() {
        if (currentTask != null)
        {
            AddToCompletedChallengeList (currentTask.challengeID);
        }
    }

    /// <summary>
    /// A duplicate ID is not added again, but the whole list is still written out again on every
    /// call. For example, [4, 9] becomes "4_9", with no leading or trailing underscore.
    /// </summary>
    private void AddToCompletedChallengeList(int challengeID) {
        if (!completedChallengesList.Contains(challengeID))
        {
            completedChallengesList.Add(challengeID);
        }
        string challengesString = string.Empty;
        for (int i = 0; i < completedChallengesList.Count; i++)
        {
            if (i == 0)
            {
                challengesString += completedChallengesList [i];
            }
            else{
                challengesString +=  "_" + completedChallengesList [i];
            }
        }
        PlayerPrefs.SetString(completedTasksKey, challengesString);
    }

    /// <summary>
    /// Reverses the underscore format. An empty stored string gives an empty list. int.Parse throws
    /// if any piece is not a number. It returns the shared field itself, not a copy.
    /// </summary>
    private List<int> GetCompletedChallengeList() {
        string listString = PlayerPrefs.GetString(completedTasksKey, string.Empty);

        completedChallengesList.Clear();
        if (listString.Equals(string.Empty))
        {
            return completedChallengesList;
        }
        string[] results = listString.Split('_');
        for (int i = 0; i < results.Length; ++i)
        {
            completedChallengesList.Add(int.Parse(results [i]));
        }
        return completedChallengesList;
    }

    public bool IsChallengeComplete(int challenge) {
        return completedChallengesList.Contains(challenge);
    }

    /// <summary>
    /// The ID comes from ChallengeManager's currentChallenge, while the check below reads
    /// currentTask. StartDailyChallenge sets both to the same challenge. "Next" means ID + 1 in the
    /// same series: after ID 5 in a series, ID 6 in that series is started.
    /// </summary>
    public void StartNextChallenge(bool isInGame) {
        int currentChallengeID = ChallengeManager.Instance.currentChallenge.challengeID;
        string seriesName = ChallengeManager.Instance.currentChallenge.storyTitle;
        if (IsNextChallengeAvilable_InCurrentSeries())
        {
            List<Challenge> currentSeriesChallenges = GetChallengesBySeries(seriesName);
            foreach (Challenge challenge in currentSeriesChallenges)
            {
                if (challenge.challengeID == currentChallengeID + 1)
                {
                    StartDailyChallenge (challenge, isInGame);
                }
            }
        }
        else{
            Debug.Log("DailyTaskManager - Next Challenge is not avilable");
        }
    }

    /// <summary>
    /// Needs currentTask to be set and its series to be present in tasksList. The loop returns true
    /// on the first challenge whose ID is one more than the current one.
    /// </summary>
    public bool IsNextChallengeAvilable_InCurrentSeries() {
        int currentChallengeID = currentTask.challengeID;
        string seriesName = currentTask.storyTitle;
        List<Challenge> currentSeriesChallenges = GetChallengesBySeries(seriesName);
        for (int i = 0; i < currentSeriesChallenges.Count; i++)
        {
            Challenge challenge = currentSeriesChallenges [i];
            if (challenge.challengeID == currentChallengeID + 1)
            {
                return true;
            }
        }
        return	false;
    }

    #endregion
    #region DAILY CHALLENGE PROIRITY

    /// <summary>
    /// Is called from secion Item when user click on challenge but not when game starts
    /// for starting challenge from game, please use <see cref="Privador.GameManager.RestartLevel"/>
    /// </summary>
    /// <param name="challenge">Challenge.</param>
    public void StartDailyChallenge(Challenge challenge, bool isInGame = false) {

        // The previous task's type is saved before currentTask is replaced, because the
        // restart-or-load choice below compares the old type with the new one. None marks the case
        // where no task has run before.
        GameManager.Instance.GameMode = GameMode.DailyChallenge;
        ChallengeType tempChallengeType = ChallengeType.None;
        if (currentTask != null)
        {
            tempChallengeType = currentTask.challengeType;
        }
        currentTask = challenge;
        ChallengeManager.Instance.currentChallenge = challenge;
		GameManager.Instance.TeamA = GameManager.Instance.ConvertToNationEnums(currentTask.playerNation);
		GameManager.Instance.TeamB = GameManager.Instance.ConvertToNationEnums(currentTask.opponentNation);
        // A running level is restarted only when the call comes from inside a game and the
        // previous task had the same type. Otherwise a new scene is loaded: the keeper scene for Keeping
        // challenges, and a random stadium for every other type.
        if (tempChallengeType == currentTask.challengeType && isInGame== true && tempChallengeType != ChallengeType.None)
        {
            GameManager.Instance.RestartLevel();
        }
        else{
            if (currentTask.challengeType != ChallengeType.Keeping)
            {
                GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
            }
            else{
                GameManager.Instance.LoadLevel(Scenes.KeeperMode);
            }
        }
    }
    #endregion

    #region Getter Methods

    /// <summary>
    /// Builds a new list from the dictionary keys, so changing it does not change tasksList.
    /// </summary>
    public List<string> GetSeriesList() {
        List<string> seriesList = new List<string>(tasksList.Keys);
        return seriesList;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller show up in tasksList. An unknown
    /// series gives null, not an empty list.
    /// </summary>
    public List<Challenge> GetChallengesBySeries(string seriesName) {

        if (tasksList.ContainsKey(seriesName))
        {
            return tasksList [seriesName];
        }
        else{
            return null;
        }
    }
    #endregion
    #region READ TEXT DATA

    /// <summary>
    /// Loads the local json file.
    /// </summary>
    void LoadLocalJSonFile() {

        TextAsset jSON_File = Resources.Load("GameData/ChallengeModePlayers") as TextAsset;
        // If the asset text is empty, this logs and returns without touching tasksList.
        if (string.IsNullOrEmpty(jSON_File.text))
        {
            Debug.Log(">>>>>>>>>>>>>>>>>> Player CHALLENGES CANNOT BE READ AS THE TEXT IS NULL <<<<<<<<<<<<<<<<<<<<<<<");
            return;
        }
        ReadTextIntoJSon(jSON_File.text);
    }

    /// <summary>
    /// Reads the text into json from local file as well as from remote server
    /// </summary>
    /// <param name="rawJSonText">Raw json text.</param>
    void ReadTextIntoJSon(string rawJSonText) {
        // Local and remote text both go through this same parse, so both sources must use the same
        // array-of-objects layout.
        JSONNode challengeNodes = JSON.Parse(rawJSonText);
        ReadDailyyTasks(challengeNodes);
    }

    /// <summary>
    /// Reads the dailyy tasks.
    /// </summary>
    void ReadDailyyTasks(JSONNode node) {
        // This guard comes before Clear, so bad or empty input leaves the challenges loaded before
        // in place.
        if (node == null || node.Count == 0)
        {
            Debug.LogError("DailyTaskManager - Daily CHALLENGES CANNOT BE READ AS PASSED JSON Node IS EITHER EMPTY OR NULL");
            return;
        }
        JSONNode tasks = node;
        // Each successful parse replaces all series instead of merging, so a remote load fully
        // replaces the data loaded at start.
        tasksList.Clear();
        for (int i = 0; i < tasks.Count; i++) {
            Challenge task = new Challenge(false, true, false, false);
            task.playerOrderList.Clear();
            JSONNode taskInfo = tasks[i];
            task.challengeID = taskInfo["ID"].AsInt;
            task.SetChallengeType((string)taskInfo["ChallengeType"]);
            task.challengeDate = (string)taskInfo["Date"];
            task.InitMatchData((string)taskInfo["M_DATA"]);
            task.primaryConditions.targetScore = taskInfo["TS"].AsInt;
            // A positive target is taken as runs beyond the saved match state: TS 30 with a
            // matchData teamScore of 120 gives 150. A TS of 0 stays 0 and is not offset.
            if (task.primaryConditions.targetScore > 0){
                task.primaryConditions.targetScore += task.matchData != null? task.matchData.teamScore: 0;
            }
            task.primaryConditions.oversLimit = taskInfo["OL"].AsInt;
            // Unlike the target, the overs limit is always offset when matchData exists: OL 5 with
            // 15 overs already bowled gives 20.
            task.primaryConditions.oversLimit += task.matchData != null? task.matchData.oversBowled: 0;
            task.primaryConditions.playerScore = taskInfo["PS"].AsInt;
            task.primaryConditions.fours = taskInfo["F"].AsInt;
            task.primaryConditions.sixes = taskInfo["SX"].AsInt;
            task.primaryConditions.boundaries = taskInfo["B"].AsInt;
            task.primaryConditions.keeperCatches = taskInfo["KC"].AsInt;
            task.primaryConditions.wickets = taskInfo["W"].AsInt;
            task.storyTitle = (string)taskInfo["Series"];
            task.story = (string)taskInfo["Story"];
            task.storyGameplay = (string)taskInfo["Gameplay"];
            task.storyHindi = (string)taskInfo["Story_Hindi"];
            task.storyGameplayHindi = (string)taskInfo["Gameplay_Hindi"];
            // Only "no", in any letter case, unlocks a task. A missing value or any other text
            // leaves it locked.
            string locked = (string)taskInfo["LOCKED"];
            locked = locked != null ? locked.ToLower() : string.Empty;
            task.locked = locked.Equals("no") ? false : true;
            // "3_1_0" gives the order [3, 1, 0]. Pieces that are not numbers are skipped, not
            // treated as errors.
            string battingOrder = (string)taskInfo["BattingOrder"];
            if (battingOrder != null)
            {
                string[] jsonBattingOrderString = battingOrder.Split('_');
                for (int j = 0; j < jsonBattingOrderString.Length; j++)
                {
                    int playerIndex;
                    if (int.TryParse(jsonBattingOrderString [j], out playerIndex))
                    {
                        task.playerOrderList.Add(playerIndex);
                    }
                }
            }
            task.description = (string)taskInfo["Desc"];
            task.SetStoryModeTeams ((string)taskInfo["Team1"], (string)taskInfo ["Team2"]);
            task.Init();

            // This check comes after Init, so a task without a series is fully built but then
            // dropped and never stored.
            string tempSeries = (string)taskInfo["Series"];
            if (tempSeries == null)
            {
                Debug.LogError("DailyTaskManager - Challenge " + task.challengeID + " has no series and is skipped");
                continue;
            }
            if (tasksList.ContainsKey(tempSeries))
            {
                tasksList [tempSeries].Add(task);
            }
            else{
                tasksList.Add(tempSeries, new List<Challenge>());
                tasksList [tempSeries].Add(task);
            }
        }
        // Set even when every entry was skipped, so IsLoaded means that parsing finished, not that
        // any series exists.
        IsLoaded = true;
    }
    #endregion	
}
