/*
 * Builds the list of challenges for this mode when Awake runs, and then runs one chosen challenge
 * inside the shared GameManager. The JSON comes from DataManager when it already holds a parsed
 * node, and otherwise from a Resources text asset; each entry becomes a Challenge.
 * StartDominatorMode stores the chosen challenge and puts battingStyle into its batting order. It
 * then sets the mode, timer, swipe controls, overs and teams on GameManager, and only then loads a
 * random stadium. While GameManager reports the Dominator mode and a challenge is set, Update
 * passes each frame to that challenge. SaveChallenge acts only on a true result.
 */
using System.Collections.Generic;
using UnityEngine;
using Privador;
using SimpleJSON;

public class DominatorModeManager : SingleTon<DominatorModeManager>
{
    private List<Challenge> dominatorChallengeList = new List<Challenge>();
    /// <summary>
    /// A path inside a Resources folder with no file extension, which is the form Resources.Load
    /// expects.
    /// </summary>
    private string dominatorModeJsonPath = $"GameData/DominatorModeChallenges";
    /// <summary>
    /// StartDominatorMode writes this into slot 0 of the chosen challenge's playerOrderList,
    /// replacing whatever the JSON BattingOrder put there.
    /// </summary>
    public int battingStyle = 7;

    private Texture2D fbProfilePic;
    public Challenge currentChallenge;

    public Texture2D FbProfilePic
    {
        get { return fbProfilePic; }
        set { fbProfilePic = value; }
    }

    private void Awake()
    {
        DoNotDestroyOnLoad = true;

        // The challenges are parsed once, here, so GetDominatorChallenges returns this stored list
        // without reading the data again.
        InitDominatorChallenges();
    }

    private void InitDominatorChallenges()
    {
        dominatorChallengeList = GetDominatorChallengesFromJsonPath(dominatorModeJsonPath);

        Debug.Log("InitDominatorChallenges:" + dominatorChallengeList.Count);
    }

    public void StartDominatorMode(Challenge challenge)
    {
        currentChallenge = challenge;

        // This needs at least one entry in playerOrderList, which the parser always supplies. It
        // writes into the same list object the stored challenge holds, so the change persists
        // after the match.
        currentChallenge.playerOrderList[0] = battingStyle;

        SetTimerModeConditions();

        // The level loads last, so the mode, timer and teams are already set when the stadium
        // starts.
        GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
    }

    void SetTimerModeConditions()
    {
        GameManager.Instance.GameMode = GameConsts.Enums.GameMode.Dominator;
        GameManager.Instance.ResetTimerModeTime();
        GameManager.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;

        GameManager.Instance.numberOfOvers = 100;

        // The integer nation IDs from the JSON are cast straight to the Nation enum with no range
        // check.
        GameManager.Instance.TeamA = (GameConsts.Enums.Nation)currentChallenge.playerNation;
        GameManager.Instance.TeamB = (GameConsts.Enums.Nation)currentChallenge.opponentNation;
    }

    /// <summary>
    /// The node already held by DataManager takes precedence over the file. If it is absent and the
    /// asset is missing or empty, the method returns null instead of an empty list.
    /// </summary>
    List<Challenge> GetDominatorChallengesFromJsonPath(string _path)
    {
        JSONNode jsonNode;
        List<Challenge> _challengeList = new List<Challenge>();
        if (DataManager.Instance.dominatorModeChallenges == null)
        {
            //Load the data from alpha json
            TextAsset txtAsset = Resources.Load(_path) as TextAsset;

            if (txtAsset == null || string.IsNullOrEmpty((txtAsset.text)))
            {
                Debug.Log(">>>>>>>>>>>>>>>>>> DOMINATOR CHALLENGES CANNOT BE READ AS THE TEXT IS NULL/NOT FOUND <<<<<<<<<<<<<<<<<<<<<<<");
                return null;
            }

            jsonNode = JSON.Parse(txtAsset.text);
        }
        else
        {
            jsonNode = DataManager.Instance.dominatorModeChallenges;
        }


        for (int i = 0; i < jsonNode.Count; i++)
        {
            Challenge challenge = new Challenge(false, false, false, true);
            JSONNode _levelNode = jsonNode[i];
            challenge.challengeID = _levelNode["ID"].AsInt;
            challenge.SetChallengeType(_levelNode["ChallengeType"]);
            // This must run before the target-score adjustment below, which reads the matchData it
            // sets.
            challenge.InitMatchData(_levelNode["M_DATA"]);
            challenge.primaryConditions.targetScore = _levelNode["TS"].AsInt;
            // A positive TS is added to the match's existing team score, so TS 50 with teamScore
            // 120 gives a target of 170. A TS of 0 stays 0.
            if (challenge.primaryConditions.targetScore > 0)
            {
                challenge.primaryConditions.targetScore += (challenge.matchData != null) ? challenge.matchData.teamScore : 0;
            }

            challenge.primaryConditions.oversLimit = _levelNode["OL"].AsInt;
            challenge.primaryConditions.playerScore = _levelNode["PS"].AsInt;
            challenge.primaryConditions.fours = _levelNode["F"].AsInt;
            challenge.primaryConditions.sixes = _levelNode["SX"].AsInt;
            challenge.primaryConditions.boundaries = _levelNode["B"].AsInt;
            challenge.primaryConditions.keeperCatches = _levelNode["KC"].AsInt;
            challenge.storyTitle = _levelNode["Title"];
            challenge.storyTitleHindi = _levelNode["Title_Hindi"];
            challenge.story = _levelNode["Story"];
            challenge.storyGameplay = _levelNode["Gameplay"];
            challenge.storyHindi = _levelNode["Story_Hindi"];
            challenge.storyGameplayHindi = _levelNode["Gameplay_Hindi"];
            challenge.SetStoryModeTeams(_levelNode["Team1"], _levelNode["Team2"]);
            challenge.primaryConditions.dotBalls = _levelNode["W"].AsInt;
            string batterOrderString = _levelNode["BattingOrder"];
            // "3_1_7" becomes [3, 1, 7]. An empty piece, as in "3__1" or an empty string, makes
            // int.Parse throw a FormatException, which aborts the whole load.
            string[] batterOrder = batterOrderString.Split('_');
            challenge.playerOrderList = new List<int> ();

            for (int j = 0; j < batterOrder.Length; j++)
            {
                challenge.playerOrderList.Add(int.Parse(batterOrder[j]));
            }
            challenge.name = _levelNode["ChallengeName"];
            challenge.rewardType = _levelNode["RewardType"];
            challenge.rewardItem = _levelNode["RewardItem"];
            _challengeList.Add(challenge);

        }

        return _challengeList;
    }

    public List<Challenge> GetDominatorChallenges()
    {
        return dominatorChallengeList;
    }

    public void SaveChallenge(bool result)
    {
        Debug.Log("Save the current challenge by providing an extra live or by extra amount of time : " + result);

        // A false result leaves the challenge unchanged.
        if (result)
        {
            if (currentChallenge.primaryConditions.oversLimit == 7200)
            {
                // Reduce one wicket as player already taken more wickets than acceptable - so that game can continue
                Debug.Log("DominatorMode -- SaveChallenge -- Missed ball");
                // The tracked count is set one below the limit; with a limit of 3 it becomes 2.
                currentChallenge.challengeProgressTracker.dotBalls = currentChallenge.primaryConditions.dotBalls - 1;
            }
            else
            {
                // Otherwise AddTime receives 20.0, and then a countdown starts with 5.0.
                Debug.Log("DominatorMode -- SaveChallenge -- timer");
                InGameManager.Instance.AddTime(20.0f);
                InGameManager.Instance.StartCoutnDown(5.0f);
            }
        }
    }

    private void Update()
    {
        // Both checks are needed: currentChallenge is null until the first start, and it stays set
        // after the game leaves this mode.
        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Dominator && currentChallenge != null)
        {
            currentChallenge.Update();
        }
    }
}
