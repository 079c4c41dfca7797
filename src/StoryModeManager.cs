/*
 * Loads the ordered list of story challenges from a JSON resource when the singleton wakes, keeps
 * the player's saved position in that list, and turns that position into a running match.
 * StartStoryMode and StartStoryModeAsContestChallenge pick a Challenge, store it as
 * currentStoryChallenge, set both teams on GameManager and load or restart a scene. Update then
 * forwards each frame to that challenge while the game mode is Story. The saved index is clamped
 * to the last loaded challenge wherever a challenge is picked by position, so the list has to be
 * read before those calls. A nested StoryPlayerUpgrade tracks a saved upgrade level that is tied
 * to how far the player has progressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SimpleJSON;
using Privador;
using Privador.GameEvents;

using Privador.GameConsts.Enums;

public class StoryModeManager : SingleTon<StoryModeManager>
{
    private string _storyModeJsonPath = "JSONData/StoryChallenges";
    /// <summary>
    /// -1 means the index has not been read yet; the getter replaces it with the saved value on
    /// first access.
    /// </summary>
    private int _storyModeCurrentIndex = -1;

    public Challenge currentStoryChallenge;

    /// <summary>
    /// Reads the saved position once and then serves the cached copy, while the setter writes
    /// through to SaveManager on every assignment. Values past the end of storyModeChallenges are
    /// stored as given and only clamped by the methods that use them.
    /// </summary>
    public int StoryModeCurrentIndex
    {
        get
        {
            if (_storyModeCurrentIndex < 0)
            {
                _storyModeCurrentIndex = SaveManager.GetInt("S@Index", 0);
            }

            return _storyModeCurrentIndex;
        }

        set
        {
            _storyModeCurrentIndex = value;
            SaveManager.SetInt("S@Index", _storyModeCurrentIndex);
        }
    }

    public StoryPlayerUpgrade playerUpgradeData;

    public List<Challenge> storyModeChallenges = new List<Challenge>();

    /// <summary>
    /// Challenges are parsed here, so storyModeChallenges is filled as soon as the object wakes.
    /// playerUpgradeData is created only for the Ralvozo game type and stays null otherwise.
    /// </summary>
    void Awake()
    {
        DoNotDestroyOnLoad = true;
        ReadStoryModeChallenges();

        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
        {
            playerUpgradeData = new StoryPlayerUpgrade();
        }
    }


    /// <summary>
    /// Contest challenges also switch GameMode to Story, so they are updated through this same
    /// path.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.GameMode == GameMode.Story)
        {
            if (currentStoryChallenge != null)
                currentStoryChallenge.Update();
        }
    }

    /// <summary>
    /// Clamps a position past the end to the last challenge: with 10 challenges and a saved index
    /// of 12, challenge 9 is read. The player-nation getter below clamps the same way.
    /// </summary>
    public StoryModeNations GetOpponentNation_BeforeStaroyModeStart()
    {
        return storyModeChallenges[StoryModeCurrentIndex >= storyModeChallenges.Count ? (storyModeChallenges.Count - 1) : StoryModeCurrentIndex].opponentNation;
    }

    public StoryModeNations GetPlayerNation_BeforeStaroyModeStart()
    {
        return storyModeChallenges[StoryModeCurrentIndex >= storyModeChallenges.Count ? (storyModeChallenges.Count - 1) : StoryModeCurrentIndex].playerNation;
    }

    /// <summary>
    /// An index outside the list is logged and returns false, which callers cannot tell apart from
    /// a non-batting challenge.
    /// </summary>
    public bool GetChallengeType(int index)
    {
        if (index >= 0 && index < storyModeChallenges.Count)
        {
            return storyModeChallenges[index].IsBattingChallenge();
        }
        else
        {
            Debug.Log("StoryMode challenge index is out of range !!. Index passed : " + index);
        }

        return false;
    }

    public void StartStoryMode(bool isInGame = false)
    {
        GameManager.Instance.GameMode = GameMode.Story;
        // None stands for no earlier challenge, which rules out the restart branch below.
        ChallengeType oldStoryChallenge = ChallengeType.None;

        if (currentStoryChallenge != null)
        {
            oldStoryChallenge = currentStoryChallenge.challengeType;
        }

        currentStoryChallenge = storyModeChallenges[StoryModeCurrentIndex >= storyModeChallenges.Count ? (storyModeChallenges.Count - 1) : StoryModeCurrentIndex];

        // A direct cast maps StoryModeNations to Nation by numeric value, unlike the contest path,
        // which calls ConvertToNationEnums.
        GameManager.Instance.TeamA = (Nation)currentStoryChallenge.playerNation;
        GameManager.Instance.TeamB = (Nation)currentStoryChallenge.opponentNation;

        // The level is restarted only when this is called from inside a match, an earlier
        // challenge existed, and its type equals the new one. Otherwise a scene is loaded fresh:
        // KeeperMode for keeping challenges and a random stadium for every other type.
        if (oldStoryChallenge == currentStoryChallenge.challengeType && isInGame && oldStoryChallenge != ChallengeType.None)
        {
            GameManager.Instance.RestartLevel();
        }
        else if (currentStoryChallenge.challengeType == ChallengeType.Keeping)
        {
            GameManager.Instance.LoadLevel(Scenes.KeeperMode);
        }
        else
        {
            GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
        }
    }

    /// <summary>
    /// Looks the challenge up by challengeID, not by position. IDs below 1 and an empty list are
    /// logged and rejected, and an ID with no match changes nothing.
    /// </summary>
    public void StartStoryModeAsContestChallenge(int _challengeID)
    {
        if (storyModeChallenges == null || storyModeChallenges.Count < 1 || _challengeID < 1)
        {
            Debug.Log("Unable to start story mode as a contest challenge");
            return;
        }

        Challenge selectedChallenge = null;

        foreach (Challenge challenge in storyModeChallenges)
        {
            if (challenge.challengeID.Equals(_challengeID))
            {
                selectedChallenge = challenge;
                break;
            }
        }

        if (selectedChallenge != null)
        {
            GameManager.Instance.GameMode = GameMode.Story;
            currentStoryChallenge = selectedChallenge;
            // The player side is India here regardless of the challenge's playerNation.
            GameManager.Instance.TeamA = Nation.India;
            GameManager.Instance.TeamB = GameManager.Instance.ConvertToNationEnums(currentStoryChallenge.opponentNation);

            // For keeping challenges only a log line is written, but GameMode and
            // currentStoryChallenge have already been switched and no level is loaded.
            if (currentStoryChallenge.challengeType != ChallengeType.Keeping)
            {
                GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
            }
            else
            {
                Debug.Log("StartStoryModeAsContestChallenge -- NOT IMPLEMENTING KEEPER MODE");
            }
        }
    }

    /// <summary>
    /// Each element of the root array becomes one Challenge, appended in file order, so a list
    /// position matches the saved story index.
    /// </summary>
    private void ReadStoryModeChallenges()
    {
        TextAsset jsonFile = Resources.Load(_storyModeJsonPath) as TextAsset;
        if (string.IsNullOrEmpty(jsonFile.text))
        {
            Debug.Log(">>>>>>>>>>>>>>>>>> STORY CHALLENGES CANNOT BE READ AS THE TEXT IS NULL <<<<<<<<<<<<<<<<<<<<<<<");
            return;
        }

        JSONNode _node = JSON.Parse(jsonFile.text);

        for (int i = 0; i < _node.Count; i++)
        {
            Challenge challenge = new Challenge(true, false, false, false);
            JSONNode node = _node[i];
            challenge.challengeID = node["ID"].AsInt;
            challenge.SetChallengeType(node["ChallengeType"]);
            challenge.InitMatchData(node["M_DATA"]);
            challenge.primaryConditions.targetScore = node["TS"].AsInt;

            // For example, TS 50 with a match teamScore of 120 gives a target of 170. A TS of 0
            // stays 0.
            if (challenge.primaryConditions.targetScore > 0)                // PERCENTAGE CALCULATION SHOULD REFLECT ONLY FOR BATTING CHALLENGE
                challenge.primaryConditions.targetScore += challenge.matchData != null ? challenge.matchData.teamScore : 0;

            challenge.primaryConditions.oversLimit = node["OL"].AsInt;
            // Overs are added whenever matchData exists, even when OL is zero: OL 5 with 15 overs
            // bowled gives a limit of 20.
            challenge.primaryConditions.oversLimit += challenge.matchData != null ? challenge.matchData.oversBowled : 0;

            challenge.primaryConditions.playerScore = node["PS"].AsInt;
            challenge.primaryConditions.fours = node["F"].AsInt;
            challenge.primaryConditions.sixes = node["SX"].AsInt;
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

            // "3_1_2" becomes the order 3, 1, 2 and replaces whatever order the challenge held
            // before.
            if (node.IsKeyExists("BattingOrder"))
            {
                string battOrder = node["BattingOrder"];
                string[] arr = battOrder.Split('_');

                challenge.playerOrderList.Clear();
                for (int z = 0; z < arr.Length; z++)
                {
                    challenge.playerOrderList.Add(int.Parse(arr[z]));
                }
            }

            // The reward fields are read only when RewardType is present; otherwise they keep the
            // values the Challenge already had.
            if (node.IsKeyExists("RewardType"))
            {
                challenge.rewardType = node["RewardType"];
                challenge.rewardItem = node["RewardItem"];
                challenge.rewardDisplayName = node["RewardDisplayName"];
                challenge.rewardDesc = node["RewardDesc"];
            }

            // Init runs last, after every field above has been set.
            challenge.Init();
            storyModeChallenges.Add(challenge);
        }
    }

    /// <summary>
    /// Ties a saved player upgrade level to story progress; the three arrays are parallel and read
    /// by position.
    /// </summary>
    public class StoryPlayerUpgrade
    {
        int[] upgradePlayerAtChallengeIndexes;
        int[] upgradeLevelsOfPlayer;
        int[] upgradeCost;

        public StoryPlayerUpgrade()
        {

            // Thresholds 1, 5 and 10 pair with levels 1, 2 and 3. With nothing saved, the level
            // starts at 1.
            upgradePlayerAtChallengeIndexes = new int[] { 1, 5, 10 };
            upgradeLevelsOfPlayer = new int[] { 1, 2, 3 };
            upgradeCost = new int[] { 0, 1500, 3000 };
            CurrentUpgradedLevel = SaveManager.GetInt("S@PlayerUpgrade", upgradeLevelsOfPlayer[0]);
        }

        /// <summary>
        /// The current level is used directly as the index: level 1 costs 1500 and level 2 costs
        /// 3000.
        /// </summary>
        public int GetCurrentUpgradeCost()
        {
            return upgradeCost[CurrentUpgradedLevel];
        }


        public int CurrentUpgradedLevel { get; private set; }

        /// <summary>
        /// Scans thresholds from the highest down, and the first one the story index has reached
        /// decides. For example, at index 7 the threshold 5 matches, so a player at level 1 (below
        /// 2) gets true. At index 0 no threshold is reached, so the result is false.
        /// </summary>
        public bool CanShowUpgradeScreen()
        {
            for (int i = upgradePlayerAtChallengeIndexes.Length - 1; i >= 0; --i)
            {
                if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex >= upgradePlayerAtChallengeIndexes[i])
                {
                    if (CurrentUpgradedLevel < upgradeLevelsOfPlayer[i])
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The out value always reports the cost for the current level, whether or not the upgrade
        /// happens. Coins are only compared here and are not deducted.
        /// </summary>
        public bool UpgradePlayer(int currentCoins, out int requiredCoinsToUpgrade)
        {
            bool upgraded = false;
            requiredCoinsToUpgrade = upgradeCost[CurrentUpgradedLevel];
            if (currentCoins >= upgradeCost[CurrentUpgradedLevel])
            {
                // The level serves as an index into the levels array, so level 1 becomes 2 and
                // level 2 becomes 3. The new level is saved straight away.
                CurrentUpgradedLevel = upgradeLevelsOfPlayer[CurrentUpgradedLevel];
                upgraded = true;
                SaveManager.SetInt("S@PlayerUpgrade", CurrentUpgradedLevel);
            }

            return upgraded;
        }
    }
}
