using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// The challenge mode's challenges, read once from JSONData/Challenges, and the challenge being
/// played, which it keeps up to date during challenge and multiplayer-challenge matches.
/// </summary>
public class ChallengeManager : SingleTon<ChallengeManager>
{
    private string _challengesJsonPath = "JSONData/Challenges";

    public List<Challenge> challenges = new List<Challenge>();
    public Challenge currentChallenge;

    public bool IsInitialized { get; private set; }

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        ReadChallenges();
        if (challenges.Count > 0)
        {
            currentChallenge = challenges[0];
        }
        IsInitialized = true;
    }

    private void Update()
    {
        if (currentChallenge != null && (GameManager.Instance.GameMode == GameMode.Challenge || GameManager.Instance.GameMode == GameMode.MultiPlayerChallenge))
        {
            currentChallenge.Update();
        }
    }

    /// <summary>
    /// Each entry gives the goal (TS runs, OL overs, W wickets, F fours, SX sixes, B boundaries,
    /// D dot balls, KC keeper catches, PS player score), the coin reward, the star goals in the
    /// "S-40,SX-2" form and a description per star.
    /// </summary>
    private void ReadChallenges()
    {
        TextAsset jsonFile = Resources.Load(_challengesJsonPath) as TextAsset;
        if (jsonFile == null || string.IsNullOrEmpty(jsonFile.text))
        {
            Debug.Log("ChallengeManager - challenges cannot be read from " + _challengesJsonPath);
            return;
        }

        JSONNode nodes = JSON.Parse(jsonFile.text);
        for (int i = 0; i < nodes.Count; i++)
        {
            JSONNode node = nodes[i];
            Challenge challenge = new Challenge();
            challenge.challengeID = node["ID"].AsInt;
            challenge.SetChallengeType(node["ChallengeType"]);
            challenge.description = node["Desc"];

            challenge.primaryConditions.targetScore = GetCondition(node, "TS");
            challenge.primaryConditions.oversLimit = GetCondition(node, "OL");
            challenge.primaryConditions.wickets = GetCondition(node, "W");
            challenge.primaryConditions.fours = GetCondition(node, "F");
            challenge.primaryConditions.sixes = GetCondition(node, "SX");
            challenge.primaryConditions.boundaries = GetCondition(node, "B");
            challenge.primaryConditions.dotBalls = GetCondition(node, "D");
            challenge.primaryConditions.keeperCatches = GetCondition(node, "KC");
            challenge.primaryConditions.playerScore = GetCondition(node, "PS");
            challenge.primaryConditions.coinReward = GetCondition(node, "Reward");
            challenge.primaryConditions.description = node["Desc1"];

            challenge.SetStarConditions(node["Star2"], 2);
            challenge.twoStarConditions.description = node["Desc2"];
            challenge.SetStarConditions(node["Star3"], 3);
            challenge.threeStarConditions.description = node["Desc3"];

            challenge.Init();
            challenges.Add(challenge);
        }
    }

    /// <summary>
    /// A missing key gives -1, which turns the condition off.
    /// </summary>
    private int GetCondition(JSONNode node, string key)
    {
        return node.IsKeyExists(key) ? node[key].AsInt : -1;
    }
}
