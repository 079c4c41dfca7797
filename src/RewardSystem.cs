/*
 * Keeps the player's list of rewards, each with a type and an ordered set of sub-tasks. Every
 * sub-task carries a numeric target, a coin payout and a completion status. On Awake a coroutine
 * chooses the reward JSON. LoadRewardsData parses it into rewardsList, merges saved statuses from
 * PlayerPrefs, and checks each item against PlayerStats totals. Reaching a target marks a sub-task
 * completed-but-unclaimed and raises unClaimCount. ClaimBtnCallback pays coins through
 * StoreManager, marks the sub-task collected and moves the item to its next stage.
 * SaveDataToPlayerPrefs writes every status back as one string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.IO;
using System;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using Privador.UI.UIEnums;

public class RewardSystem : SingleTon<RewardSystem>{
    /// <summary>
    /// currentSubTaskIndex is the sub-task the claim button pays out: the number of collected
    /// sub-tasks, capped at the last index.
    /// </summary>
    public class RewardItemTemplate{
        public int rewardID;
        public Enums.RewardType rewardType;
        public string title;
        public List<RewardSubTask> subTasks;
        public int currentSubTaskIndex;

        /// <summary>
        /// Matches by substring in a fixed order, so the first enum name found in the text wins.
        /// HalfCenturies is tested before Centuries because "HalfCenturies" also contains
        /// "Centuries". On empty or unmatched text, rewardType keeps its current value.
        /// </summary>
        public void SetRewardType(string str){
            if(string.IsNullOrEmpty(str)){
                Debug.LogError("[REWARD SYSTEM] - Reward Type is Empty !!");
                return;
            }

            if(str.Contains(Enums.RewardType.Login.ToString()))
                rewardType = Enums.RewardType.Login;
            else if(str.Contains(Enums.RewardType.Sharing.ToString()))
                rewardType = Enums.RewardType.Sharing;
            else if(str.Contains(Enums.RewardType.Invite.ToString()))
                rewardType = Enums.RewardType.Invite;

            else if(str.Contains(Enums.RewardType.WinTestMatches.ToString()))
                rewardType = Enums.RewardType.WinTestMatches;
            else if(str.Contains(Enums.RewardType.OversBowled.ToString()))
                rewardType = Enums.RewardType.OversBowled;
            else if(str.Contains(Enums.RewardType.WicketsTaken.ToString()))
                rewardType = Enums.RewardType.WicketsTaken;
            else if(str.Contains(Enums.RewardType.RunsScored.ToString()))
                rewardType = Enums.RewardType.RunsScored;
            else if(str.Contains(Enums.RewardType.WinsCount.ToString()))
                rewardType = Enums.RewardType.WinsCount;
            else if(str.Contains(Enums.RewardType.HalfCenturies.ToString()))
                rewardType = Enums.RewardType.HalfCenturies;
            else if(str.Contains(Enums.RewardType.Centuries.ToString()))
                rewardType = Enums.RewardType.Centuries;
            else if(str.Contains(Enums.RewardType.FoursCount.ToString()))
                rewardType = Enums.RewardType.FoursCount;
            else if(str.Contains(Enums.RewardType.SixesCount.ToString()))
                rewardType = Enums.RewardType.SixesCount;
            
            else
                Debug.LogError("[REWARD SYSTEM] - Unknown Reward Type found !!");
        }
    }
    /// <summary>
    /// One stage of a reward. Target is compared with a progress count in CheckRewardCompletion,
    /// and Reward_OnComplete is the coin amount added on claim.
    /// </summary>
    public class RewardSubTask{
        public int Target;
        public string TargetDesc;
        public int Reward_OnComplete;
        public int XP_OnComplete;

        public RewardCompletionStatus status_Completion;
    }

    /// <summary>
    /// These numeric values are what the PlayerPrefs string stores and what is cast back on load,
    /// so reordering them would misread existing saves.
    /// </summary>
    public enum RewardCompletionStatus{
        NotCompleted = 0,
        CompletedAndUnclaimed,
        RewardCollected
    }
    /// <summary>
    /// Returns the live list, which is null until LoadRewardsData parses some data.
    /// </summary>
    public List<RewardItemTemplate> GetRewardsList{ get{ return rewardsList; } private set{ } }
    public int GetUnClaimCount{ get{ return unClaimCount; } private set{ } }

    /// <summary>
    /// Becomes true only after a parse and status merge have finished.
    /// </summary>
    public bool IsInitialized { get; private set; }
    

    List<RewardItemTemplate> rewardsList;

    public const string rewardsDataURL = "";
    int unClaimCount;
    /// <summary>
    /// PlayerPrefs key. The value has comma-separated items, each an ID followed by one status
    /// digit per sub-task. For example, "3_2_1_0" is reward 3 with stages collected, unclaimed and
    /// not completed.
    /// </summary>
    string _prefString = "RewarrdsStatus";
    string _filePath;
    
    /// <summary>
    /// Parsed root, read as an array of reward objects by position.
    /// </summary>
    JSONNode _rewardsData;
    private void Awake() {
        // On the fallback path the coroutine never yields, so LoadRewardsData runs to completion
        // inside this call, before the two flags below are set.
        StartCoroutine(GetRewards());

        CheckForAppQuitting = false;
        DoNotDestroyOnLoad = true;
    }

    /// <summary>
    /// Chooses the reward JSON text (server, local file or empty) and passes it to LoadRewardsData.
    /// Empty text there means the bundled Resources data is used.
    /// </summary>
    IEnumerator GetRewards(){
        WWW www = null;
        bool canFetchServerData = true;
        string rewardDataText = string.Empty;
        
        // Server fetching is off, so www is never created and the server-copy branches are not
        // taken.
        canFetchServerData = false;

        string localURL = string.Empty;
        // File.Exists returns false for an empty path, so with localURL empty this branch is
        // taken.
        if(!File.Exists(localURL)){
            if(!canFetchServerData){
                Debug.Log("[REWARD SYSTEM] - There is no file in streaming assets folder and there is no data fetched from Server, Hence going with Default list in Resources....");
                LoadRewardsData(rewardDataText);
                yield break;
            }
            else{
                File.WriteAllText(localURL, www.text);
                rewardDataText = www.text;
                RefreshFileSystem();
            }
        }
        else{
            WWW localData = new WWW("file:///" + localURL);
            yield return localData;
            // The file is not used if loading has not finished, reported an error, or returned no
            // text.
            if(!localData.isDone || !string.IsNullOrEmpty(localData.error) || string.IsNullOrEmpty(localData.text)){
                Debug.Log("[REWARD SYSTEM] - Could not load data from streaming assets folder, hence display default Rewards.");
                LoadRewardsData(rewardDataText);
                yield break;
            }
            else{
                // The local file is replaced only when server data is allowed and differs from it;
                // otherwise the local text is used.
                if(!string.Equals(www.text, localData.text) && canFetchServerData){
                    Debug.Log("[REWARD SYSTEM] - Server data and Local data is not same, hence deleting local and creating new");
                    File.Delete(localURL);
                    RefreshFileSystem();

                    File.WriteAllText(localURL, www.text);
                    RefreshFileSystem();

                    rewardDataText = www.text;
                }
                else{
                    Debug.Log("[REWARD SYSTEM] - Everything went well OR server data cannot be fetched and local data available, so proceeding with local data");
                    rewardDataText = localData.text;
                }
            }
        }
        LoadRewardsData(rewardDataText);
    }

    /// <summary>
    /// With empty text, loads RewardsPro when TotalNoOfWins is above 100 (101 wins → Pro, 100 →
    /// Beginner) and RewardsBeginner otherwise.
    /// </summary>
    void LoadRewardsData(string dataText){
        if(string.IsNullOrEmpty(dataText)){
            TextAsset rewardsText = null;
            if(PlayerStats.TotalNoOfWins > 100)
                rewardsText = (Resources.Load("JSONData/RewardsPro") as TextAsset);
            else
                rewardsText = (Resources.Load("JSONData/RewardsBeginner") as TextAsset);
                
            if(rewardsText != null)
                dataText = rewardsText.text;
        }


        // If no text is found at all, rewardsList and IsInitialized are left as they were.
        if(string.IsNullOrEmpty(dataText)){
            Debug.Log("RewardSystem - LoadRewardsData, data is null");
            return;
        }

        // The list is rebuilt from scratch on each call.
        rewardsList = new List<RewardItemTemplate>();
        _rewardsData = JSON.Parse(dataText);

        for(int i=0; i<_rewardsData.Count; i++){
            RewardItemTemplate _temp = new RewardItemTemplate();
            JSONNode _node = _rewardsData[i];
            _temp.rewardID = _node["ID"].AsInt;
            _temp.SetRewardType(_node["RewardType"]);
            _temp.title = _node["Title"];

            _temp.subTasks = new List<RewardSubTask>();
            // A reward with Total_Targets n reads keys Target_1 to Target_n. For n = 2 the second
            // stage reads "Target_2", "Target_2_Desc", "Target_2_Reward" and "Target_2_XP".
            for(int count = 1; count <= _node["Total_Targets"].AsInt; count++){
                RewardSubTask _task = new RewardSubTask();
                
                string missingData = string.Empty;

                string NodeName;
                NodeName = "Target" + "_" + count;
                // An absent or empty value counts as missing and is noted in missingData.
                if(!string.IsNullOrEmpty(_node[NodeName]))
                    _task.Target = _node[NodeName].AsInt;
                else
                    missingData = NodeName;

                NodeName = "Target" + "_" + count + "_Desc";
                if(!string.IsNullOrEmpty(_node[NodeName]))
                    _task.TargetDesc = _node[NodeName];
                else
                    missingData = missingData + ", " + NodeName;

                NodeName = "Target" + "_" + count + "_Reward";
                if(!string.IsNullOrEmpty(_node[NodeName]))
                    _task.Reward_OnComplete = _node[NodeName].AsInt;
                else
                    missingData = missingData + ", " + NodeName;
                
                NodeName = "Target" + "_" + count + "_XP";
                if(!string.IsNullOrEmpty(_node[NodeName]))
                    _task.XP_OnComplete = _node[NodeName].AsInt;
                else
                    missingData = missingData + ", " + NodeName;

                // Any missing key makes missingData longer than one character. The whole sub-task
                // is then dropped, so later stages shift down one slot and saved status positions
                // follow this list, not the JSON numbering.
                if(missingData.Length > 1)
                    Debug.LogError("[REWARD SYSTEM] - Empty nodes found : " + missingData);
                else{
                    _temp.subTasks.Add(_task);
                }
            }

            rewardsList.Add(_temp);
        }

        // Must run after the list is built, since LoadSavedPrefs makes its default string from
        // rewardsList.
        AssignSavedRewardStatus();

        IsInitialized = true;

        // If the main menu is showing, it is asked to check for claimable rewards now that the
        // data exists.
        if(UIScreenManager.Instance.currentScreen == UIScreenID.MainMenu){
            UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().CheckForClaimableRewards();
        }
    }

    /// <summary>
    /// Saved entries are matched to rewards by position: entry i goes to rewardsList[i], and the ID
    /// at the start of each entry is not read back.
    /// </summary>
    void AssignSavedRewardStatus(){
        string _str = LoadSavedPrefs();
        
        string[] allRewards = _str.Split(',');
        List<string> listData = new List<string>();
        for(int i=0; i<allRewards.Length; i++){
            listData.Add(allRewards[i]);
        }


        for(int i=0; i<rewardsList.Count; i++){
            // A reward with no saved entry is seeded as "ID_0" and padded below.
            if(i >= listData.Count){
                string str = rewardsList[i].rewardID.ToString();
                
                str = str + "_" + (uint)RewardCompletionStatus.NotCompleted;

                listData.Add(str);
            }
                

            string[] individualCompletionData = listData[i].Split('_');

            // Pads missing statuses with NotCompleted. For example, saved "5_2" for 3 sub-tasks
            // becomes "5_2_0_0". Extra saved statuses are left in place and ignored by the loop
            // below.
            if(individualCompletionData.Length - 1 != rewardsList[i].subTasks.Count){
                string value = string.Empty;
                for(int count = individualCompletionData.Length - 1; count < rewardsList[i].subTasks.Count; count++){
                    value = value + "_" + (uint)RewardCompletionStatus.NotCompleted;
                }
                listData[i] = listData[i] + value;


                individualCompletionData = listData[i].Split('_');
            }

            // Counts collected stages, capped at the last index so currentSubTaskIndex stays
            // valid: 3 of 3 collected gives 2.
            int stagesCompleted = 0;
            
            for(int j=0; j<rewardsList[i].subTasks.Count; j++){
                rewardsList[i].subTasks[j].status_Completion = (RewardCompletionStatus)Convert.ToInt32(individualCompletionData[j+1]);

                if(rewardsList[i].subTasks[j].status_Completion == RewardCompletionStatus.CompletedAndUnclaimed){
                    // Unclaimed stages from the save are added to unClaimCount.
                    unClaimCount++;
                }
                else if(rewardsList[i].subTasks[j].status_Completion == RewardCompletionStatus.RewardCollected){
                    stagesCompleted++;
                    if(stagesCompleted >= rewardsList[i].subTasks.Count){
                        stagesCompleted = rewardsList[i].subTasks.Count - 1;
                    }
                }
            }

            rewardsList[i].currentSubTaskIndex = stagesCompleted;

            // Current stats may complete further stages on top of the saved ones.
            SetCurrentProgress(rewardsList[i].rewardType);
        }

        // Writes back the seeded or padded entries and any new completions.
        SaveDataToPlayerPrefs();
    }

    /// <summary>
    /// Only five reward types map to a PlayerStats total. The rest report 0, which completes only
    /// sub-tasks with a target of 0 or less.
    /// </summary>
    void SetCurrentProgress(Enums.RewardType type){
        int currentProgress = 0;
        switch (type){
            case Enums.RewardType.WinsCount:
                currentProgress = PlayerStats.TotalNoOfWins;
                break;
            case Enums.RewardType.RunsScored:
                currentProgress = PlayerStats.TotalNoOfRuns;
                break;
            case Enums.RewardType.WicketsTaken:
                currentProgress = PlayerStats.TotalNoOfWickets;
                break;
            case Enums.RewardType.FoursCount:
                currentProgress = PlayerStats.TotalNoOfFours;
                break;
            case Enums.RewardType.SixesCount:
                currentProgress = PlayerStats.TotalNoOfSixes;
                break;
        }
        ReportActionCompleted(type, currentProgress);
    }
    /// <summary>
    /// Without a break, the loop keeps the last item of the matching type, so only that item is
    /// checked. count is compared with each target as it stands and is not accumulated here.
    /// </summary>
    public void ReportActionCompleted(Enums.RewardType type, int count = 1){
        int incomingIndex = -1;
        for(int i=0; i<rewardsList.Count; i++){
            if(rewardsList[i].rewardType == type){
                incomingIndex = i;
            }
        }

        if(incomingIndex == -1){
            Debug.LogError("[REWARD SYSTEM] - Sent RewardType is not found. If intentional, can ignore this");
            return;
        }

        CheckRewardCompletion(type, count, incomingIndex);
    }

    /// <summary>
    /// Every NotCompleted sub-task with Target ≤ count becomes CompletedAndUnclaimed. With targets
    /// 10, 50 and 100 and a count of 60, two stages flip and unClaimCount rises by 2. Stages
    /// already completed are untouched, so repeated reports do not double-count. Nothing is saved
    /// here.
    /// </summary>
    void CheckRewardCompletion(Enums.RewardType type, int count, int index){
        for(int j=0; j<rewardsList[index].subTasks.Count; j++){
            if(rewardsList[index].subTasks[j].status_Completion == RewardCompletionStatus.NotCompleted){
                if(count >= rewardsList[index].subTasks[j].Target){
                    rewardsList[index].subTasks[j].status_Completion = RewardCompletionStatus.CompletedAndUnclaimed;
                    unClaimCount++;
                }
            }
        }
    }

    /// <summary>
    /// Same check as above, applied to each item index in the given array.
    /// </summary>
    void CheckRewardCompletion(int[] indexes, Enums.RewardType type, int count){
        for(int i=0; i<indexes.Length; i++){
            int index = indexes[i];
            for(int j=0; j<rewardsList[index].subTasks.Count; j++){
                if(rewardsList[index].subTasks[j].status_Completion == RewardCompletionStatus.NotCompleted){
                    if(count >= rewardsList[index].subTasks[j].Target){
                        rewardsList[index].subTasks[j].status_Completion = RewardCompletionStatus.CompletedAndUnclaimed;
                        unClaimCount++;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// When the key is absent, stores an all-NotCompleted string in list order before reading it
    /// back. Items with ID 1 (2 sub-tasks) and ID 4 (1 sub-task) give "1_0_0,4_0".
    /// </summary>
    string LoadSavedPrefs(){
        
        if(!PlayerPrefs.HasKey(_prefString)){
            string str = string.Empty;
            for(int i=0; i<rewardsList.Count; i++){
                string tempID = rewardsList[i].rewardID.ToString();
                for(int j=0; j<rewardsList[i].subTasks.Count; j++){
                    string tempProgress = "_" + (uint)RewardCompletionStatus.NotCompleted;
                    tempID += tempProgress;
                }
                
                str = str + tempID + ",";
            }

            str = str.TrimEnd(',');
            PlayerPrefs.SetString(_prefString, str);
        }

        string savedData = PlayerPrefs.GetString(_prefString);
        return savedData;
    }

    /// <summary>
    /// Does nothing until data has loaded; after that it re-checks every item against current stats
    /// and saves.
    /// </summary>
    public void RefreshContents(){
        if(rewardsList == null)
            return;
        for(int i=0; i<rewardsList.Count; i++){
            SetCurrentProgress(rewardsList[i].rewardType);
        }

        SaveDataToPlayerPrefs();
    }

    /// <summary>
    /// Same format as LoadSavedPrefs, but each status is written as its numeric enum value.
    /// </summary>
    void SaveDataToPlayerPrefs(){
        string str = string.Empty;
        for(int i=0; i<rewardsList.Count; i++){
            string tempID = rewardsList[i].rewardID.ToString();
            for(int j=0; j<rewardsList[i].subTasks.Count; j++){

                string tempProgress = "_" + (uint)rewardsList[i].subTasks[j].status_Completion;
                tempID += tempProgress;
            }
            str = str + tempID + ",";
        }

        str = str.TrimEnd(',');
        PlayerPrefs.SetString(_prefString, str);
    }

    /// <summary>
    /// For each reward with this ID, pays the coins of the stage at currentSubTaskIndex, marks that
    /// stage collected and moves to the next stage unless it is the last. The current screen must
    /// carry a RewardsUI component.
    /// </summary>
    public void ClaimBtnCallback(int ID){
        for(int i=0; i<rewardsList.Count; i++){
            if(rewardsList[i].rewardID == ID){
                int index = rewardsList[i].currentSubTaskIndex;

                Privador.StoreManager.Instance.AddCoins(rewardsList[i].subTasks[index].Reward_OnComplete, false);
                rewardsList[i].subTasks[index].status_Completion = RewardCompletionStatus.RewardCollected;

                if(rewardsList[i].subTasks.Count - 1 > index)
                    rewardsList[i].currentSubTaskIndex++;
    
                UIScreenManager.Instance.GetCurrentScreen().GetComponent<RewardsUI>().UpdateItemsAfterClaim();
                unClaimCount--;

                SaveDataToPlayerPrefs();
            }
        }
    }

    void RefreshFileSystem(){
    }
}
