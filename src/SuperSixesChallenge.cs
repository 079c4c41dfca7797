/*
 * Holds one distance-hitting challenge: its serialized settings (teams, rewards, recommended bat,
 * conditions) plus the runtime state of an attempt. StartChallenge copies the manager's earned
 * chances, subscribes to BallCompleted and the manager's ball-landed event, and marks the attempt
 * as started. Update then measures the hit ball's distance from the batsman until it lands, drives
 * the HUD, commentary and siren, and decides success or failure. OnBallCompleted counts each
 * normal ball as a miss, HitSixerBallHitTheGround records landings, and IsAchieved combines the
 * enabled conditions. StopChallenge unsubscribes and queues a MatchCompletedEvent, and
 * Resetchallenge clears the state for a new attempt.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Privador;
using Privador.GameEvents;

using Privador.GameConsts.Enums;


[System.Serializable]
public class SuperSixesChallenge
{
    public int challengeID;
    public string name = string.Empty;

    [TextArea(0, 10)]
    public string storyTitle = string.Empty;
    public string storyGameplay = string.Empty;

    public StoryModeNations playerNation;
    public StoryModeNations opponentNation;

    public ChallengeStatus challengeStatus;


    public SuperSixesChallengeConditions challengeConditions = new SuperSixesChallengeConditions();


    public string rewardType = string.Empty;
    public string rewardItem = string.Empty;

    public string bonusType = string.Empty;
    public string bonusItem = string.Empty;

    public int recommendedBatID = -1;

    /// <summary>
    /// Distance from the batsman to the ball at the last measurement; it stops changing once the
    /// ball lands, so after landing it holds the landing distance.
    /// </summary>
    private float dist;
    private bool isChallengeStarted;
    /// <summary>
    /// Counts the normal balls bowled in this attempt, whatever their outcome.
    /// </summary>
    private int missedCount;
    /// <summary>
    /// A copy of the manager's EarnChances taken at start. Later decrements on the manager do not
    /// change this copy, so the miss limit stays fixed during the attempt.
    /// </summary>
    private int earnChance;
    /// <summary>
    /// Counts the landings that reached the target distance.
    /// </summary>
    private int _noOfTimeToAchieve = 0;

    /// <summary>
    /// Set when the ball lands and cleared once the ball is no longer in the BAT_HIT state with an
    /// active ball object.
    /// </summary>
    private bool _ballHitGround = false;

    /// <summary>
    /// Makes the challenge-number display and the bat popup decision happen once per attempt.
    /// </summary>
    private bool _challengeTextSet = false;

    /// <summary>
    /// Bat IDs in rank order for the recommended-bat popup; a bat's rank is its position here, not
    /// its numeric ID.
    /// </summary>
    private List<int> batPowerPriorities = new List<int>() { 0, 3, 5, 4, 9, 1, 2, 6, 7, 8 };

    public SuperSixesChallenge(bool isSixesMode = false)
    {
        IsSixesChallenge = isSixesMode;

    }

    public bool IsSixesChallenge { get; private set; }

    public float Dist
    {
        get { return dist; }
        set
        {
            dist = value;
        }
    }

    public int MissedCount
    {
        get { return missedCount; }
        set
        {
            missedCount = value;
        }
    }
    public int EarnChance
    {
        get { return earnChance; }
        set
        {
            earnChance = value;
        }
    }

    public void SetStoryModeTeams(string teamA, string teamB)
    {
        playerNation = GetStoryModeNation(teamA);
        opponentNation = GetStoryModeNation(teamB);
    }

    public void StartChallenge()
    {
        challengeStatus = ChallengeStatus.InProgress;
        isChallengeStarted = true;

        _challengeTextSet = false;

        EarnChance = SuperSixesModeManager.Instance.EarnChances;

        // The intro line is skipped when the attempt comes from a retry, and the retry flag is
        // cleared so the next fresh start plays it again.
        if (!GameManager.Instance.hitSixerRetryClicked)
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.HitSixerIntro_1);

        GameManager.Instance.hitSixerRetryClicked = false;

        // Each call adds handlers, so every StartChallenge needs a matching stop or reset before
        // the next one, or the handlers run twice.
        StartListnening();
    }

    public void Resetchallenge()
    {
        challengeStatus = ChallengeStatus.None;
        isChallengeStarted = false;

        StopListnening();

        Dist = 0f;
        MissedCount = 0;
        _noOfTimeToAchieve = 0;
        _ballHitGround = false;

        _challengeTextSet = false;

        // The manager can already be gone during teardown, so it is null-checked here.
        // StopListnening above checks it as well.
        if (SuperSixesModeManager.Instance != null)
            SuperSixesModeManager.Instance.EarnChances = 0;

        EarnChance = 0;
        HUD.Instance.RefreshSuperSixesHUD();
    }

    /// <summary>
    /// Updates stop at once and listeners are removed before the completion event is queued.
    /// </summary>
    public void StopChallenge(ChallengeStatus status)
    {
        challengeStatus = status;
        isChallengeStarted = false;

        StopListnening();
        EventManager.Instance.QueueEvent(new MatchCompletedEvent());
    }

    /// <summary>
    /// The outcome is decided by the conditions as they stand at the moment of the call.
    /// </summary>
    public void FinishChallenge()
    {
        if (IsAchieved())
            StopChallenge(ChallengeStatus.Completed);
        else
            StopChallenge(ChallengeStatus.Failed);
    }

    /// <summary>
    /// Does nothing until StartChallenge has run and again after a stop or a scheduled delayed
    /// stop.
    /// </summary>
    public void Update()
    {
        if (!isChallengeStarted)
            return;

        if (challengeStatus == ChallengeStatus.InProgress)
        {
            if (!_challengeTextSet && HUD.Instance != null)
            {
                HUD.Instance.DisplayCurrentChallengeNumber(SuperSixesModeManager.Instance.currentChallenge.challengeID, SuperSixesModeManager.Instance.superSixesChallenges.Count);

                // Shows the popup when the equipped bat ranks before the recommended one, or when
                // the equipped bat is not ranked. For example, equipped 3 (rank 1) against
                // recommended 9 (rank 4) shows it. With recommendedBatID -1, IndexOf gives -1, so
                // the popup shows only for an unranked bat.
                if (batPowerPriorities.IndexOf(StoreManager.Instance.EquippedBatId) < batPowerPriorities.IndexOf(recommendedBatID) || !batPowerPriorities.Contains(StoreManager.Instance.EquippedBatId))
                {
                    HUD.Instance.ShowRecommendedBatPopup();
                }
                else
                {
                    HUD.Instance.HideRecommendedBatPopup();
                }

                _challengeTextSet = true;
            }

            if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT && GameMechanics.Instance.bowlingBallObj != null && GameMechanics.Instance.bowlingBallObj.activeInHierarchy)
            {
                // Measuring only before landing keeps Dist at the landing distance for the checks
                // below.
                if (!_ballHitGround)
                {
                    Dist = Vector3.Magnitude(PlayerManagement.Instance.currentBatsman.transform.position - GameMechanics.Instance.bowlingBallObj.transform.position);
                    HUD.Instance.SetDisplayProgressWindow(Dist, challengeConditions.targetDistance);
                }

                if (Dist >= challengeConditions.targetDistance)
                {
                    HUD.Instance.SetDistanceAchievedStatusIndicator(true);
                }
                else if (_ballHitGround)
                {
                    HUD.Instance.SetDistanceAchievedStatusIndicator(false);
                }
            }
            else
            {

                // While no hit ball is in flight, the HUD progress and the per-hit flags are
                // reset, so the next hit gets fresh landing, commentary and siren handling.
                if (HUD.Instance != null)
                {
                    HUD.Instance.ResetDistanceTrackingProgress();
                    _ballHitGround = false;

                    commentryPlayed = false;
                    sirenPlayed = false;
                }
            }

			// Plays the six commentary at most once per hit. It needs a FAKEBALL-tagged object and
			// both manager distance checks, called with 80 and 25, to pass.
			if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT && !commentryPlayed && GameMechanics.Instance.bowlingBallObj != null && GameMechanics.Instance.bowlingBallObj.activeInHierarchy && GameObject.FindGameObjectsWithTag("FAKEBALL").Length>0  && SingleTon<SuperSixesModeManager>.Instance.WillBallCrossASpecificDistance (80) && SingleTon<SuperSixesModeManager>.Instance.HasBallCrossedaSpecificDistance (25))
            {
                InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.HitSixerHitSix_1, 5);
				commentryPlayed = true;
            }

			// The siren plays at most once per hit, and only after landing.
			if (_ballHitGround && !sirenPlayed && SingleTon<SuperSixesModeManager>.Instance.WillBallCrossASpecificDistance (80)) {
				GameMechanics.Instance.PlayAudio (ClipKeys.SIREN);
				sirenPlayed = true;
			}

			// The miss limit is chances plus the earned copy: with chances 3 and EarnChance 1,
			// success is possible while MissedCount is 0 to 3, and at 4 the failure branch
			// applies.
			if (MissedCount < challengeConditions.chances + EarnChance)
			{
				if (IsAchieved() && _ballHitGround)
				{
					// Updates pause once the delayed stop is scheduled, so only one coroutine starts.
					isChallengeStarted = false;
					SingleTon<SuperSixesModeManager>.Instance.StartCoroutine(StopChallengeAfterSomeDelay(ChallengeStatus.Completed, 1.0f));
				}
			}
			else if (MissedCount == challengeConditions.chances + EarnChance)
			{
				// Because && binds tighter than ||, this fails the attempt either when a fake ball
				// exists and the ball has landed, or when the bowling ball is inactive.
				if (GameObject.FindGameObjectsWithTag("FAKEBALL").Length > 0 && _ballHitGround || !GameMechanics.Instance.bowlingBallObj.activeSelf)
				{
					StopChallenge(ChallengeStatus.Failed);
				}
			}
        }
    }

    /// <summary>
    /// The coroutine runs on the manager because this plain class cannot start coroutines itself.
    /// </summary>
    IEnumerator StopChallengeAfterSomeDelay(ChallengeStatus challengeStatus, float time)
    {
        yield return new WaitForSeconds(time);
        StopChallenge(challengeStatus);
    }

    /// <summary>
    /// None and InProgress both count as not finished.
    /// </summary>
    public bool IsChallengeFinished()
    {
        return challengeStatus == ChallengeStatus.Completed ||
               challengeStatus == ChallengeStatus.Failed;
    }

    /// <summary>
    /// Matches by substring, and the first match in this order wins, so "Team_India" gives India. A
    /// name matching none of the checks gives None. "Delhi", "Gujarat", "Kolkata" and "Bangalore"
    /// map to the Lions, Tigers, Riders and Challengers values.
    /// </summary>
    StoryModeNations GetStoryModeNation(string team)
    {
        StoryModeNations nation = StoryModeNations.None;

        if (team.Contains("India"))
        {
            nation = StoryModeNations.India;
        }
        else if (team.Contains("Pakistan"))
        {
            nation = StoryModeNations.Pakistan;
        }
        else if (team.Contains("WestIndies"))
        {
            nation = StoryModeNations.WestIndies;
        }
        else if (team.Contains("England"))
        {
            nation = StoryModeNations.England;
        }
        else if (team.Contains("Bangladesh"))
        {
            nation = StoryModeNations.Bangladesh;
        }
        else if (team.Contains("SriLanka"))
        {
            nation = StoryModeNations.SriLanka;
        }
        else if (team.Contains("Afghanisthan"))
        {
            nation = StoryModeNations.Afghanisthan;
        }
        else if (team.Contains("SouthAfrica"))
        {
            nation = StoryModeNations.SouthAfrica;
        }
        else if (team.Contains("Australia"))
        {
            nation = StoryModeNations.Australia;
        }
        else if (team.Contains("NewZealand"))
        {
            nation = StoryModeNations.NewZealand;
        }
        else if (team.Contains("Pune"))
        {
            nation = StoryModeNations.Pune;
        }
        else if (team.Contains("Chennai"))
        {
            nation = StoryModeNations.Chennai;
        }
        else if (team.Contains("Bangaluru"))
        {
            nation = StoryModeNations.Bangaluru;
        }
        else if (team.Contains("Punjab"))
        {
            nation = StoryModeNations.Punjab;
        }
        else if (team.Contains("Bihar"))
        {
            nation = StoryModeNations.Bihar;
        }
        else if (team.Contains("Bengal"))
        {
            nation = StoryModeNations.Bengal;
        }
        else if (team.Contains("East Zone"))
        {
            nation = StoryModeNations.EastZone;
        }
        else if (team.Contains("Ranchi"))
        {
            nation = StoryModeNations.Ranchi;
        }
        else if (team.Contains("Baroda"))
        {
            nation = StoryModeNations.Baroda;
        }
        else if (team.Contains("Hyderabad"))
        {
            nation = StoryModeNations.Hyderabad;
        }
        else if (team.Contains("Assam"))
        {
            nation = StoryModeNations.Assam;
        }
        else if (team.Contains("Mumbai"))
        {
            nation = StoryModeNations.Mumbai;
        }
        else if (team.Contains("Rajasthan"))
        {
            nation = StoryModeNations.Rajasthan;
        }
        else if (team.Contains("Zimbabwe"))
        {
            nation = StoryModeNations.Zimbabwe;
        }
        else if (team.Contains("Delhi"))
        {
            nation = StoryModeNations.DelhiLions;
        }
        else if (team.Contains("Gujarat"))
        {
            nation = StoryModeNations.GujaratTigers;
        }
        else if (team.Contains("Kolkata"))
        {
            nation = StoryModeNations.KolkataRiders;
        }
        else if (team.Contains("Bangalore"))
        {
            nation = StoryModeNations.BangaloreChallengers;
        }


        return nation;
    }

    void StartListnening()
    {
        EventManager.Instance.AddListener<BallCompleted>(OnBallCompleted);

        SuperSixesModeManager.Instance.HitSixerBallHitTheGround += HitSixerBallHitTheGround;
    }

    /// <summary>
    /// Each removal is guarded, so this is harmless during teardown or when nothing was added.
    /// </summary>
    void StopListnening()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<BallCompleted>(OnBallCompleted);
        }

        if (SuperSixesModeManager.Instance != null)
            SuperSixesModeManager.Instance.HitSixerBallHitTheGround -= HitSixerBallHitTheGround;
    }

    /// <summary>
    /// Per-hit flags that stop the commentary and siren from repeating; Update's reset branch
    /// clears them.
    /// </summary>
    private bool commentryPlayed = false, sirenPlayed = false;


    /// <summary>
    /// Tutorial balls and balls without score info are ignored. Every normal ball increments
    /// MissedCount, and the manager's EarnChances is lowered toward zero, while the local
    /// EarnChance copy is left as it is.
    /// </summary>
    void OnBallCompleted(BallCompleted eventInfo)
    {
        if (GameManager.Instance.IsTutorialActive)
            return;

        if (eventInfo.Balldata.ScoreInfo == null) { return; }

        if (eventInfo.Balldata.BallType == BallDataChallenge.BallType.Normal)
        {
            MissedCount++;

            if (SuperSixesModeManager.Instance != null)
            {
                if (SuperSixesModeManager.Instance.EarnChances > 0)
                    SuperSixesModeManager.Instance.EarnChances--;
            }

            HUD.Instance.RefreshSuperSixesHUD();
        }
    }

    /// <summary>
    /// Only the first landing per hit is counted, and only when the target distance is enabled and
    /// met. The HUD marker is set on every landing.
    /// </summary>
    private void HitSixerBallHitTheGround()
    {
        if (!_ballHitGround && challengeConditions.targetDistance > -1 && Dist >= challengeConditions.targetDistance)
            _noOfTimeToAchieve += 1;
        _ballHitGround = true;
        HUD.Instance.SetAchievedDistanceMarkerUI(Dist);
    }


    /// <summary>
    /// Each enabled condition (value above -1) adds 1 when met and 0 when not. For example, with
    /// chances 3, Missed 2, a target of 90, Dist 95 after landing, 2 required landings and 1
    /// recorded, the list is 1, 1, 0, so the result is false.
    /// </summary>
    bool IsAchieved()
    {
        List<int> list = new List<int>();
        bool isDistAchieved = false;

        if (challengeConditions.chances > -1)
        {
            if (MissedCount <= challengeConditions.chances + EarnChance)
                list.Add(1);
            else
                list.Add(0);
        }

        if (challengeConditions.targetDistance > -1)
        {
            if (Dist >= challengeConditions.targetDistance && _ballHitGround)
            {
                list.Add(1);
                isDistAchieved = true;
            }
            else
                list.Add(0);

        }

        if (challengeConditions.noOftimeToAchieve > -1)
        {
            // The count is taken once per landing in HitSixerBallHitTheGround. When the distance
            // is missed, no entry is added at
            // all.
            if (isDistAchieved)
            {
                if (_noOfTimeToAchieve >= challengeConditions.noOftimeToAchieve)
                    list.Add(1);
                else
                    list.Add(0);
            }
        }

        // With no condition enabled the list is empty, and the challenge never counts as achieved.
        return !list.Contains(0) && list.Count > 0;
    }

    /// <summary>
    /// -1 disables a condition; IsAchieved skips any field left at -1.
    /// </summary>
    [System.Serializable]
    public class SuperSixesChallengeConditions
    {
        public int targetDistance = -1;
        public int chances = -1;
        public int noOftimeToAchieve = -1;

        public SuperSixesChallengeConditions()
        {
            targetDistance = -1;
            chances = -1;
            noOftimeToAchieve = -1;
        }

        /// <summary>
        /// Returns the number of qualifying landings required, or -1 when that condition is off.
        /// </summary>
        public int GetTotalTargetAchieve()
        {
            return noOftimeToAchieve;
        }

    }



}
