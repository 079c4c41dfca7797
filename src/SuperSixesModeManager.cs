 /*
  * Runs the hit-the-six challenge mode. Challenge definitions are parsed once into
  * superSixesChallenges on Awake. StartSuperSixesMode picks the challenge at the saved index, or
  * the contest variant builds one from a Challenge; either way it sets the game mode and both
  * teams on GameManager and loads the stadium scene. While that mode is active, Update ticks
  * currentChallenge each frame, and the query methods read its conditions, its missed and earned
  * counts, and the object tagged FAKEBALL. One of the two start methods must run before any method
  * that dereferences currentChallenge.
  */
 using System;
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using UnityEngine;
using Privador;
using SimpleJSON;
public class SuperSixesModeManager : SingleTon<SuperSixesModeManager> {

	[SerializeField] private string modeJsonPath = "GameData/SuperSixesChallenges";
	/// <summary>
	/// -1 means not yet read; the property below loads the persisted value on first access.
	/// </summary>
	[SerializeField] private int currentChallengeindex = -1;
	/// <summary>
	/// Counts video-ad rewards granted through OnWatchingVideoAd; unlike the index, it is not
	/// written to SaveManager here.
	/// </summary>
	[SerializeField] private int earnChances=0;
	public List<SuperSixesChallenge> superSixesChallenges = new List<SuperSixesChallenge>();
	public SuperSixesChallenge currentChallenge;
	public Action HitSixerBallHitTheGround;
	/// <summary>
	/// Lazily reads the stored index under the same key the setter writes, so the first read after
	/// a restart restores progress; a stored 0 or a missing key both give the first challenge.
	/// </summary>
	public int CurrentChallengeindex {
		get
		{
			if (currentChallengeindex < 0) {
				currentChallengeindex = SaveManager.GetInt ("SuperSixes@Index", 0);
			}
			return currentChallengeindex;
		}
		set
		{
			currentChallengeindex = value;
			SaveManager.SetInt ("SuperSixes@Index", currentChallengeindex);
		}
	}

	public int EarnChances
    {
        get { return earnChances; }
        set { earnChances = value; }
    }

    public float GetCurrentChallengeTargetDistance() {
		return currentChallenge.challengeConditions.targetDistance;
	}

	public float GetCurrentChallengePresentDistance() {
		return currentChallenge.Dist;
	}

	/// <summary>
	/// Predicts the landing from the ball's first grounded point. The distance from the current
	/// batsman to that point must strictly exceed the target, so a 79.9 gap against a target of 80
	/// returns false. Returns false when no FAKEBALL object exists.
	/// </summary>
	public bool WillBallCrossTarget(){
		GameObject ball = GameObject.FindGameObjectWithTag("FAKEBALL");
		if (ball != null) {
			if(Vector3.Magnitude(PlayerManagement.Instance.currentBatsman.transform.position - ball.GetComponent<HitSixerModeBattingBall>()._firstGroundedPosition) > GetCurrentChallengeTargetDistance()){return true;}
		}
		return false;
	}

    /// <summary>
    /// Unlike WillBallCrossTarget, this measures the first grounded point's distance from the world
    /// origin, not from the batsman.
    /// </summary>
    public bool WillBallCrossASpecificDistance(int distance)
    {
        GameObject ball = GameObject.FindGameObjectWithTag("FAKEBALL");
        if (ball != null)
        {
            if (Vector3.Magnitude(ball.GetComponent<HitSixerModeBattingBall>()._firstGroundedPosition) > distance) { return true; }
        }
        return false;
    }

	/// <summary>
	/// Uses the ball's live position rather than its first grounded point, so the answer changes as
	/// the ball moves.
	/// </summary>
	public bool HasBallCrossedaSpecificDistance(int distance){
		GameObject ball = GameObject.FindGameObjectWithTag ("FAKEBALL");
		if (ball != null) {
			if(Vector3.Magnitude(PlayerManagement.Instance.currentBatsman.transform.position - ball.transform.position) > distance){return true;}
		}
		return false;
	}

	public int GetTotalChance()
	{
		return currentChallenge.challengeConditions.chances;
	}

	/// <summary>
	/// Base chances plus ad-earned ones minus misses, e.g. 3 + 1 - 2 leaves 2.
	/// </summary>
	public int GetRemainingChance()
	{
		return currentChallenge.challengeConditions.chances + currentChallenge.EarnChance - currentChallenge.MissedCount;
	}

	/// <summary>
	/// A bonus requires the challenge to have finished as Completed without a single miss.
	/// </summary>
	public bool IsBonusAvalilable()
	{
		if (currentChallenge.challengeStatus == ChallengeStatus.Completed && currentChallenge.MissedCount == 0) {
			return true;
		} else {
			return false;
		}
	}

    // Call this method to start SUPER SIXES! Challenge
    public void StartSuperSixesMode()
    {
        SingleTon<GameManager>.Instance.GameMode = GameMode.HitSixer;

        // An index past the end is clamped to the last challenge, e.g. with 5 challenges and a
        // saved index of 7, the challenge at index 4 is replayed.
        currentChallenge = superSixesChallenges[(CurrentChallengeindex >= superSixesChallenges.Count) ? (superSixesChallenges.Count - 1) : CurrentChallengeindex];

        SingleTon<GameManager>.Instance.TeamA = SingleTon<GameManager>.Instance.ConvertToNationEnums(currentChallenge.playerNation);
        SingleTon<GameManager>.Instance.TeamB = SingleTon<GameManager>.Instance.ConvertToNationEnums(currentChallenge.opponentNation);
        SingleTon<GameManager>.Instance.LoadLevel(Scenes.InGameStadium_Ice);
    }

	//Call this method to start CHALLENGE as a contest challenge
	public void StartSuperSixerModeAsAContestChallenge(Challenge challenge) {
        SingleTon<GameManager>.Instance.GameMode = GameMode.HitSixer;

        // Builds a one-off challenge that is not added to superSixesChallenges. The contest's
        // overs limit becomes the number of chances, its target score the target distance, and its
        // boundaries value the recommended bat ID.
        currentChallenge = new SuperSixesChallenge(false);
        currentChallenge.challengeConditions.chances = challenge.primaryConditions.oversLimit;
        currentChallenge.challengeConditions.noOftimeToAchieve = -1;
        currentChallenge.challengeConditions.targetDistance = challenge.primaryConditions.targetScore;
        currentChallenge.recommendedBatID = challenge.primaryConditions.boundaries;
        currentChallenge.storyTitle = "SUPERSIXES";
        currentChallenge.storyGameplay = challenge.storyGameplay;

        SingleTon<GameManager>.Instance.TeamA = SingleTon<GameManager>.Instance.ConvertToNationEnums(challenge.playerNation);
        SingleTon<GameManager>.Instance.TeamB = SingleTon<GameManager>.Instance.ConvertToNationEnums(challenge.opponentNation);
        SingleTon<GameManager>.Instance.LoadLevel(Scenes.InGameStadium_Ice);
    }

    public SuperSixesChallenge GetCurrentChallenge()
    {
        // Same clamped lookup as StartSuperSixesMode, but leaves currentChallenge untouched.
        return superSixesChallenges[(CurrentChallengeindex >= superSixesChallenges.Count) ? (superSixesChallenges.Count - 1) : CurrentChallengeindex];
    }

    public void OnWatchingVideoAd(bool result)
    {
        // Only a successful ad counts. The manager-wide counter stops at 2 rewards and the
        // challenge's own EarnChance stops at 5, so a third successful ad adds nothing to either.
        if (result && EarnChances < 2)
        {
            EarnChances++;
            if (currentChallenge.EarnChance < 5) { currentChallenge.EarnChance++; }
        }
	}

    /// <summary>
    /// Challenges are parsed here so the list is filled before StartSuperSixesMode indexes into it.
    /// </summary>
    void Awake() {
		DoNotDestroyOnLoad = true;
		ReadChallenges ();
	}

	void ReadChallenges(){
        JSONNode node;
        // Data already parsed by DataManager takes priority. The resource at modeJsonPath is read
        // only when none exists, and empty text leaves the list empty.
        if (DataManager.Instance.superSixesChallenges == null)
        {
            TextAsset challengeJsonFile = Resources.Load(modeJsonPath) as TextAsset;
            if (string.IsNullOrEmpty(challengeJsonFile.text))
            {
                Debug.Log(">>>>>>>>>>>>>>>>>> SIXES CHALLENGES CANNOT BE READ AS THE TEXT IS NULL <<<<<<<<<<<<<<<<<<<<<<<");
                return;
            }
            node = JSON.Parse(challengeJsonFile.text);
        }
        else
        {
            node = DataManager.Instance.superSixesChallenges;
        }

        // Entries are appended in array order, so a challenge's list position matches its JSON
        // position and the saved index. The keys TS, OL and AC feed targetDistance, chances and
        // noOftimeToAchieve.
        for (int i=0; i < node.Count; i++) {
			SuperSixesChallenge challenge = new SuperSixesChallenge(true);
			JSONNode challenge_node = node [i];

			challenge.challengeID 				= challenge_node["ID"].AsInt;
			challenge.storyTitle = challenge_node["Title"];
			challenge.storyGameplay = challenge_node["Gameplay"];
			challenge.SetStoryModeTeams((string)challenge_node["Team1"], (string)challenge_node["Team2"]);
            challenge.rewardType = challenge_node["RewardType"];
            challenge.rewardItem = challenge_node["RewardItem"];
            challenge.bonusType = challenge_node["BonusType"];
            challenge.bonusItem = challenge_node["BonusItem"];
            challenge.challengeConditions.targetDistance = challenge_node["TS"].AsInt;
            challenge.challengeConditions.chances = challenge_node["OL"].AsInt;
            challenge.challengeConditions.noOftimeToAchieve = challenge_node["AC"].AsInt;
            challenge.recommendedBatID = challenge_node["RecommendedBat"].AsInt;

            superSixesChallenges.Add(challenge);
		}
	}

	void Update(){
        // Ticks the challenge only in HitSixer mode, so a challenge left over from an earlier run
        // is not updated in other modes.
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer && currentChallenge!=null){
			currentChallenge.Update();
        }
    }
}
