/*
 * Runs one cricket challenge: its goals, its progress during a match and its result. The tracker
 * counts runs, balls, wickets and boundaries from BallCompleted events, and each counted ball sets
 * a flag. Update checks that flag and, while the challenge is in progress, sends it down one of
 * two paths. Story, daily, series and dominator challenges go through
 * UpdateStoryChallengeProgress; all other challenges go through UpdateChallengeProgress and earn
 * one to three stars. StopChallenge ends either path: it unsubscribes the tracker and queues a
 * MatchCompletedEvent. Call InitMatchData and Init before StartChallenge, so that Reset can seed
 * the counters from the match state and the tracker knows which player to follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Privador.GameConsts.Enums;
using Privador.GameEvents;

[Serializable]
public class Challenge
{
    /// <summary>
    /// The four mode flags are fixed here and only readable afterwards. They decide which progress
    /// path Update takes and how IsAchieved compares runs, so a challenge cannot change mode after
    /// it is built.
    /// </summary>
    public Challenge(bool isStoryMode = false, bool isDailyTask = false, bool isSeriesTask = false, bool isDominatorTaskmode = false)
    {
        IsStoryChallenge = isStoryMode;
        IsDailyTaskMode = isDailyTask;
        IsSeriesTaskMode = isSeriesTask;
        IsDominatorTaskMode = isDominatorTaskmode;

        // The constructor makes an empty list so that the player lookups find Count 0 and return 0
        // rather than reading a null list.
        playerOrderList = new List<int>();
    }

    #region variables

    public int challengeID;
    public ChallengeType challengeType;
    public string name = string.Empty;
    [TextArea(0, 10)]
    public string description = string.Empty;
    public string storyTitle = string.Empty;
    public string storyTitleHindi = string.Empty;
    public string story = string.Empty;
    public string storyHindi = string.Empty;
    public string storyGameplayHindi = string.Empty;
    public string storyGameplay = string.Empty;
    public Sprite challengeSprite;
    public StoryModeNations playerNation;
    public StoryModeNations opponentNation;

    /// <summary>
    /// Player ids in batting order; entry 0 is the player the tracker follows in story, daily and
    /// series modes.
    /// </summary>
    public List<int> playerOrderList;
    public string challengeDate = string.Empty;
    public bool locked;
    public ChallengeStatus challengeStatus;
    public string rewardType = string.Empty;
    public string rewardItem = string.Empty;
    public string rewardDisplayName = string.Empty;
    public string rewardDesc = string.Empty;

    /// <summary>
    /// Goals for a plain completion and the base for the other modes. Fields left at -1 are unset
    /// and IsAchieved skips them. oversLimit also sets the match length and the ball budget.
    /// </summary>
    public ChallengeConditions primaryConditions = new ChallengeConditions();
    /// <summary>
    /// Goals for three and two stars. IsAchieved reads these only when asked for that star count,
    /// and it ignores their oversLimit for one star.
    /// </summary>
    public ChallengeConditions threeStarConditions = new ChallengeConditions();
    public ChallengeConditions twoStarConditions = new ChallengeConditions();
    /// <summary>
    /// Holds the live counters. Reset reseeds it from matchData, and OnBallCompleted raises
    /// IsTriggeredEvent, which Update consumes.
    /// </summary>
    public ChallengeProgressTracker challengeProgressTracker = new ChallengeProgressTracker();
    /// <summary>
    /// Stars already ticked on the HUD in this run, so that GetStarAchieved reports each star only
    /// once. ResetChallenge clears it.
    /// </summary>
    private List<int> achievedStars = new List<int>();
    /// <summary>
    /// Gate for Update. StartChallenge sets it, and StopChallenge and ResetChallenge clear it, so
    /// events after the result are ignored.
    /// </summary>
    private bool _isChalengeStarted;
    /// <summary>
    /// Match state the challenge starts from (score, wickets, overs). It stays null until
    /// InitMatchData gets non-empty data. The story-mode wicket checks read it directly.
    /// </summary>
    public MatchData matchData;
    #endregion

    public bool IsStoryChallenge { get; private set; }

    public bool IsDailyTaskMode
    {
        get;
        private set;
    }

    public bool IsSeriesTaskMode
    {
        get;
        private set;
    }

    public bool IsDominatorTaskMode { get; private set; }

    /// <summary>
    /// Returns 0 instead of throwing when the list is null or the index is outside 0..Count-1. With
    /// three ids, index 3 or -1 gives 0.
    /// </summary>
    public int GetSpecificIDS(int index)
    {
        if (playerOrderList != null && playerOrderList.Count > index && index >= 0)
        {
            return playerOrderList[index];
        }
        return 0;
    }

    /// <summary>
    /// TakeWickets challenges follow no player and return 0. Other types return the first id in the
    /// order, or 0 if the list is empty.
    /// </summary>
    public int GetSpecificPlayerId()
    {
        if (challengeType == ChallengeType.TakeWickets)
        {
            return 0;
        }
        if (playerOrderList != null && playerOrderList.Count > 0)
        {
            return playerOrderList[0];
        }
        return 0;
    }

    /// <summary>
    /// Falls back to the default text when the game language is Hindi but no Hindi story was given.
    /// Any other language always gets the default text.
    /// </summary>
    public string GetStory()
    {
        if (SingleTon<Privador.GameManager>.Instance.GameTextLanguage == Privador.GameConsts.Enums.Language.Hindi
            && !string.IsNullOrEmpty(storyHindi))
        {
            return storyHindi;
        }
        return story;
    }

    public string GetStoryGameplay()
    {
        if (SingleTon<Privador.GameManager>.Instance.GameTextLanguage == Privador.GameConsts.Enums.Language.Hindi
            && !string.IsNullOrEmpty(storyGameplayHindi))
        {
            return storyGameplayHindi;
        }
        return storyGameplay;
    }

    public string GetStoryTitle()
    {
        if (SingleTon<Privador.GameManager>.Instance.GameTextLanguage == Privador.GameConsts.Enums.Language.Hindi
            && !string.IsNullOrEmpty(storyTitleHindi))
        {
            return storyTitleHindi;
        }

        return storyTitle;
    }

    /// <summary>
    /// Runs once per frame. It does nothing until StartChallenge, while a tutorial is active, or
    /// when no ball has been counted since the last check.
    /// </summary>
    public void Update()
    {
        if (!_isChalengeStarted || SingleTon<Privador.GameManager>.Instance.IsTutorialActive)
        {
            return;
        }

        if (challengeProgressTracker.IsTriggeredEvent && challengeStatus == ChallengeStatus.InProgress)
        {
            // Story, daily, series and dominator challenges have no star rating, so they take the
            // pass/fail path.
            if (IsStoryChallenge || IsDailyTaskMode || IsSeriesTaskMode || IsDominatorTaskMode)
            {
                UpdateStoryChallengeProgress();
            }
            else
            {
                UpdateChallengeProgress();
                // This reads the type of the ChallengeManager's current challenge, not this
                // instance's challengeType.
                if (SingleTon<ChallengeManager>.Instance.currentChallenge.challengeType == ChallengeType.ScoreBoundaries)
                {
                    HUD.Instance.UpdatingCHallengeInfo();
                }

                // Three passes let one ball award several stars. Each GetStarAchieved call returns
                // the highest star not yet recorded. If all goals are met at once, the passes
                // return 3, then 2, then 1, provided star 1 is allowed for this type.
                for (int i = 0; i < 3; i++)
                {
                    int star = GetStarAchieved();
                    if (star != -1)
                    {
                        HUD.Instance.EnableTickMark(star);
                        achievedStars.Add(star);
                    }
                }
            }
            // Clearing the flag makes the next frame wait for a new ball. This runs even when the
            // challenge has just finished.
            challengeProgressTracker.IsTriggeredEvent = false;
        }
    }

    /// <summary>
    /// Puts the challenge back to its state before the start: status None, tracker unsubscribed and
    /// reseeded from the current matchData, no stars recorded. StartChallenge can then run it
    /// again.
    /// </summary>
    public void ResetChallenge()
    {
        challengeStatus = ChallengeStatus.None;
        challengeProgressTracker.StopListnening();
        _isChalengeStarted = false;
        challengeProgressTracker.Reset(matchData);
        achievedStars.Clear();
    }

    /// <summary>
    /// Null or empty data leaves matchData unchanged, so an earlier value or null stays in place.
    /// </summary>
    public void InitMatchData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        matchData = new MatchData(data);
    }

    /// <summary>
    /// Tests run in order and the first match wins. Longer names come before the shorter names they
    /// contain: CompleteOversOrThreeStars before CompleteOvers, and ScoreRunsNoBoundaries or
    /// ScoreRunsNoWicket before ScoreRuns. A string that matches nothing keeps the current type,
    /// and a KeeperCatch string maps to Keeping.
    /// </summary>
    public void SetChallengeType(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        if (str.Contains("CompleteOversOrThreeStars"))
        {
            challengeType = ChallengeType.CompleteOversOrThreeStars;
        }
        else if (str.Contains("CompleteOvers"))
        {
            challengeType = ChallengeType.CompleteOvers;
        }
        else if (str.Contains("ScoreRunsNoBoundaries"))
        {
            challengeType = ChallengeType.ScoreRunsNoBoundaries;
        }
        else if (str.Contains("ScoreRunsNoWicket"))
        {
            challengeType = ChallengeType.ScoreRunsNoWicket;
        }
        else if (str.Contains("ScoreRuns"))
        {
            challengeType = ChallengeType.ScoreRuns;
        }
        else if (str.Contains("ScoreBoundaries"))
        {
            challengeType = ChallengeType.ScoreBoundaries;
        }
        else if (str.Contains("HoldToWicket"))
        {
            challengeType = ChallengeType.HoldToWicket;
        }
        else if (str.Contains("TakeWickets"))
        {
            challengeType = ChallengeType.TakeWickets;
        }
        else if (str.Contains("RestrictScore"))
        {
            challengeType = ChallengeType.RestrictScore;
        }
        else if (str.Contains("ScoreFoursAndSixes"))
        {
            challengeType = ChallengeType.ScoreFoursAndSixes;
        }
        else if (str.Contains("ScoreFours"))
        {
            challengeType = ChallengeType.ScoreFours;
        }
        else if (str.Contains("ScoreSixes"))
        {
            challengeType = ChallengeType.ScoreSixes;
        }
        else if (str.Contains("KeeperCatch"))
        {
            challengeType = ChallengeType.Keeping;
        }
        else if (str.Contains("PlayerScore"))
        {
            challengeType = ChallengeType.PlayerScore;
        }
        else if (str.Contains("PlayerWickets"))
        {
            challengeType = ChallengeType.PlayerWickets;
        }
    }

    public void SetStoryModeTeams(string teamA, string teamB)
    {
        playerNation = GetStoryModeNation(teamA);
        opponentNation = GetStoryModeNation(teamB);
    }

    /// <summary>
    /// Matches by substring and the first match wins, so the order of tests matters. A team
    /// matching nothing gives None. A null team throws, because Contains is called on it.
    /// </summary>
    private StoryModeNations GetStoryModeNation(string team)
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

    #region Publics

    /// <summary>
    /// Sets the followed player for story, daily and series challenges only. Dominator and plain
    /// challenges keep the tracker's current specificPlayer.
    /// </summary>
    public void Init()
    {
        if (IsStoryChallenge)
        {
            challengeProgressTracker.specificPlayer = GetSpecificPlayerId();
        }
        else if (IsDailyTaskMode)
        {
            int playerId = GetSpecificPlayerId();
            challengeProgressTracker.specificPlayer = playerId;           
        }
        else if (IsSeriesTaskMode)
        {
            int playerId = GetSpecificPlayerId();
            challengeProgressTracker.specificPlayer = playerId;
        }

        // Builds the display name from id and type, for example id 12 with ScoreRuns gives
        // "12_ScoreRuns".
        name = challengeID + "_" + challengeType;

    }

    /// <summary>
    /// Parses comma-separated "KEY-value" tokens into the three-star goals when noOfstars is 3, and
    /// into the two-star goals for any other value. "SX" is tested before "S" because a sixes token
    /// also contains S. For example, "S-120,OL-10,SX-3" sets targetScore 120, oversLimit 10 and
    /// sixes 3. Tokens matching no key are skipped.
    /// </summary>
    public void SetStarConditions(string starConditionInfo, int noOfstars)
    {
        if (string.IsNullOrEmpty(starConditionInfo))
        {
            return;
        }

        ChallengeConditions condition = noOfstars == 3 ? threeStarConditions : twoStarConditions;

        string[] conditionsInfo = starConditionInfo.Split(',');
        for (int i = 0; i < conditionsInfo.Length; i++)
        {
            if (conditionsInfo[i].Contains("SX"))
            {
                condition.sixes = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("OL"))
            {
                condition.oversLimit = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("D"))
            {
                condition.dotBalls = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("F"))
            {
                condition.fours = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("S"))
            {
                condition.targetScore = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("B"))
            {
                condition.boundaries = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("W"))
            {
                condition.wickets = GetConditionVal(conditionsInfo[i]);
            }
            else if (conditionsInfo[i].Contains("KC"))
            {
                condition.keeperCatches = GetConditionVal(conditionsInfo[i]);
            }
        }
    }

    /// <summary>
    /// IsAchieved uses this to choose how runs are compared: batting challenges must reach the
    /// target score, all other types must stay at or under it.
    /// </summary>
    public bool IsBattingChallenge()
    {
        return challengeType == ChallengeType.ScoreRuns ||
           challengeType == ChallengeType.ScoreBoundaries ||
           challengeType == ChallengeType.HoldToWicket ||
           challengeType == ChallengeType.CompleteOversOrThreeStars ||
           challengeType == ChallengeType.ScoreRunsNoBoundaries ||
           challengeType == ChallengeType.CompleteOvers ||
           challengeType == ChallengeType.ScoreSixes ||
           challengeType == ChallengeType.ScoreFours ||
           challengeType == ChallengeType.ScoreRunsNoWicket ||
           challengeType == ChallengeType.PlayerScore ||
           challengeType == ChallengeType.ScoreFoursAndSixes;
    }

    public bool IsChallengeFinished()
    {
        return challengeStatus == ChallengeStatus.Completed || challengeStatus == ChallengeStatus.Failed;
    }

    /// <summary>
    /// Order matters here. Reset must seed the counters from matchData before the status becomes
    /// InProgress and the tracker starts counting balls. The match length is taken from
    /// primaryConditions.oversLimit, and _isChalengeStarted opens Update. UpdateBoundaries then
    /// fills the HUD before the first ball.
    /// </summary>
    public void StartChallenge()
    {
        challengeProgressTracker.Reset(matchData);
        challengeStatus = ChallengeStatus.InProgress;
        challengeProgressTracker.StartListnening();
        SingleTon<Privador.GameManager>.Instance.numberOfOvers = primaryConditions.oversLimit;
        _isChalengeStarted = true;
        UpdateBoundaries();

        // The HUD refresh runs only when a SessionManager instance exists, and only for the
        // non-star modes.
        if (SingleTon<SessionManager>.Instance)
        {
            if (IsStoryChallenge || IsDailyTaskMode || IsSeriesTaskMode || IsDominatorTaskMode)
            {
                SingleTon<SessionManager>.Instance.RefreshHUD();
            }
        }
    }

    /// <summary>
    /// Returns the counter that matters for this boundary type. Types with no boundary goal get 0.
    /// </summary>
    public int GetCurrentBoundaries()
    {
        if (challengeType == ChallengeType.ScoreBoundaries)
        {
            return challengeProgressTracker.GetBoundaries();
        }
        if (challengeType == ChallengeType.ScoreFours)
        {
            return challengeProgressTracker.noOfFours;
        }
        if (challengeType == ChallengeType.ScoreSixes)
        {
            return challengeProgressTracker.noOfSixes;
        }
        return 0;
    }

    /// <summary>
    /// Only PlayerScore builds text; every other type returns an empty string. Matches over 50
    /// overs count as test matches, and for them the text leaves out the remaining balls.
    /// </summary>
    public string GetRemainingTaskInString()
    {
        string remainingTask = string.Empty;
        switch (challengeType)
        {
            case ChallengeType.Keeping:
                break;
            case ChallengeType.CompleteOvers:
                break;
            case ChallengeType.ScoreRuns:
                break;
            case ChallengeType.ScoreRunsNoWicket:
                break;
            case ChallengeType.ScoreBoundaries:
                break;
            case ChallengeType.TakeWickets:
                break;
            case ChallengeType.ScoreFours:
                break;
            case ChallengeType.ScoreSixes:
                break;
            case ChallengeType.HoldToWicket:
                break;
            case ChallengeType.RestrictScore:
                break;
            case ChallengeType.CompleteOversOrThreeStars:
                break;
            case ChallengeType.ScoreRunsNoBoundaries:
                break;
            case ChallengeType.ScoreFoursAndSixes:
                break;
            case ChallengeType.PlayerScore:
                int remainingBalls = GetRemainingBalls();
                int remainingScore = GetRemainigRuns(true);

                if (IsTestMatch())
                {
                    remainingTask = TextUtils.Get(Locale.RUNS_INFO, remainingScore);
                }
                else
                {
                    remainingTask = TextUtils.Get(Locale.RUNS_INFO, remainingScore, remainingBalls);
                }
                break;
        }
        return remainingTask;
    }
    #endregion

    #region Privates

    /// <summary>
    /// Progress rules for star-rated challenges. In multiplayer challenges the runs-based status
    /// check replaces the per-type rules. Types with no case here (for example ScoreBoundaries or
    /// PlayerScore) get no status change from this method.
    /// </summary>
    private void UpdateChallengeProgress()
    {
        if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayerChallenge)
        {
            ChallengeStatus status = GetMultiplayerChallegeStatus();
            // None means neither side has won yet, so the challenge keeps running.
            if (status != ChallengeStatus.None)
            {
                StopChallenge(status);
            }
            return;
        }

        switch (challengeType)
        {
            case ChallengeType.Keeping:
                if (IsAchieved(3) || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.CompleteOvers:
            case ChallengeType.HoldToWicket:
                // For HoldToWicket, any wicket counted since the start fails the challenge.
                if (challengeProgressTracker.noOfWickets > 0 && challengeType == ChallengeType.HoldToWicket)
                {
                    StopChallenge(ChallengeStatus.Failed);
                    return;
                }
                // A dot-ball limit of -1 means unset and is skipped. With a limit of 5, the sixth
                // dot ball fails the challenge, for CompleteOvers as well.
                if (challengeProgressTracker.dotBalls > primaryConditions.dotBalls && primaryConditions.dotBalls >= 0)
                {
                    StopChallenge(ChallengeStatus.Failed);
                    return;
                }
                if (IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.CompleteOversOrThreeStars:
            case ChallengeType.ScoreRunsNoBoundaries:
                // For ScoreRunsNoBoundaries, a single four or six ends the challenge as failed.
                if (challengeType == ChallengeType.ScoreRunsNoBoundaries && challengeProgressTracker.GetBoundaries() > 0)
                {
                    StopChallenge(ChallengeStatus.Failed);
                    return;
                }
                // Finishes early once all three-star goals are met; otherwise it waits for the
                // ball budget to run out. FinishChallenge then awards stars.
                if (IsAchieved(3) || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.ScoreRuns:
            case ChallengeType.TakeWickets:
            case ChallengeType.PlayerWickets:
                if (IsAchieved() || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.RestrictScore:
                // RestrictScore can only fail here, when runs reach the target. This method never
                // completes it.
                if (challengeProgressTracker.runsScored >= primaryConditions.targetScore)
                {
                    StopChallenge(ChallengeStatus.Failed);
                }
                break;
        }
    }

    /// <summary>
    /// Pass/fail rules for story, daily, series and dominator challenges. The tracker was seeded
    /// with matchData.wicketsFallen, so a count above that value means a wicket fell during this
    /// challenge. This path needs matchData to be set.
    /// </summary>
    private void UpdateStoryChallengeProgress()
    {
        switch (challengeType)
        {
            case ChallengeType.ScoreRunsNoWicket:
                UpdateBoundaries();
                // Example: the match started at 3 wickets down and the tracker now shows 4, so the
                // innings lost a batsman and the challenge fails.
                if (challengeProgressTracker.noOfWickets > matchData.wicketsFallen)
                {
                    StopChallenge(ChallengeStatus.Failed);
                }
                else if (IsAchieved() || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.ScoreRuns:
            case ChallengeType.TakeWickets:
                if (IsAchieved() || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;
            case ChallengeType.PlayerWickets:
                UpdateBoundaries();
                if (IsAchieved() || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;
            case ChallengeType.PlayerScore:
                // The HUD is updated only when the player goal includes fours, sixes or a
                // milestone score.
                if (primaryConditions.fours > 0 || primaryConditions.sixes > 0 || matchData.mileStone > 0)
                {
                    UpdateBoundaries();
                }

                // Losing the followed batsman fails the challenge before the score goal is
                // checked.
                if (challengeProgressTracker.IsSpecialPlayerOut)
                {
                    StopChallenge(ChallengeStatus.Failed);
                }
                else if (IsAchieved() || IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;

            case ChallengeType.ScoreBoundaries:
            case ChallengeType.ScoreSixes:
            case ChallengeType.ScoreFours:
            case ChallengeType.ScoreFoursAndSixes:
                UpdateBoundaries();
                // In dominator mode, reaching the dot-ball limit opens the revive window and does
                // not fail the challenge. The status stays InProgress.
                if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator && challengeProgressTracker.dotBalls >= primaryConditions.dotBalls && primaryConditions.dotBalls >= 0)
                {
                    HUD.Instance.EnableDominatorReviveWindow(true);                    
                }
                if (challengeProgressTracker.IsSpecialPlayerOut)
                {
                    if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator)
                    {
                        HUD.Instance.EnableDominatorReviveWindow(true);
                    }
                    else
                    {
                        StopChallenge(ChallengeStatus.Failed);
                    }
                }
                else if (IsAchieved() || IsBallsCompleted())
                {
                    // While a dominator revive is on screen, the result is put off until a later
                    // ball.
                    if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator && HUD.Instance.IsDominatorReviveActive())
                    {
                        return;
                    }
                    FinishChallenge();
                }
                break;

            case ChallengeType.HoldToWicket:
                if (challengeProgressTracker.noOfWickets > matchData.wicketsFallen && challengeType == ChallengeType.HoldToWicket)
                {
                    StopChallenge(ChallengeStatus.Failed);
                    return;
                }
                if (IsBallsCompleted())
                {
                    FinishChallenge();
                }
                break;
        }
    }

    /// <summary>
    /// Collects counts and goals for the HUD. playerScore and playerReqScore stay -1 when no
    /// per-player figure applies. These values come from the current challenge of the story, series
    /// or daily manager, not from this instance's matchData.
    /// </summary>
    private void UpdateBoundaries()
    {
        int sixesScored = challengeProgressTracker.noOfSixes,
            sixesRequired = primaryConditions.sixes,
            foursScored = challengeProgressTracker.noOfFours,
            foursRequired = primaryConditions.fours,
            specialPlayerWickets = challengeProgressTracker.specificPlayerWickets,
            specialPlayerWicketsRequired = primaryConditions.wickets,
            boundariesRequired = primaryConditions.boundaries,
            boundariesScored = challengeProgressTracker.GetBoundaries();

        int playerScore = -1;
        int playerReqScore = -1;
        if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story)
        {
            if (challengeType == ChallengeType.ScoreRunsNoWicket)
            {
                // Only runs made after the seeded team score count. Example: team score 150,
                // target 180, runs 165 gives 15 of 30.
                playerScore = challengeProgressTracker.runsScored - SingleTon<StoryModeManager>.Instance.currentStoryChallenge.matchData.teamScore;
                playerReqScore = primaryConditions.targetScore - SingleTon<StoryModeManager>.Instance.currentStoryChallenge.matchData.teamScore;
            }
            else if (SingleTon<StoryModeManager>.Instance.currentStoryChallenge.matchData.mileStone > 0)
            {
                // Shows progress toward the milestone. Example: milestone 50, player goal 80,
                // player runs 60 gives 50 + 60 - 80 = 30 of 50.
                playerScore = SingleTon<StoryModeManager>.Instance.currentStoryChallenge.matchData.mileStone + challengeProgressTracker.specificPlayerScored - SingleTon<StoryModeManager>.Instance.currentStoryChallenge.primaryConditions.playerScore;
                playerReqScore = SingleTon<StoryModeManager>.Instance.currentStoryChallenge.matchData.mileStone;
            }
        }
        else if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series)
        {
            if (challengeType == ChallengeType.ScoreRunsNoWicket)
            {
                playerScore = challengeProgressTracker.runsScored - SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.matchData.teamScore;
                playerReqScore = primaryConditions.targetScore - SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.matchData.teamScore;
            }
            else if (SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.matchData.mileStone > 0)
            {
                playerScore = SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.matchData.mileStone + challengeProgressTracker.specificPlayerScored - SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.primaryConditions.playerScore;
                playerReqScore = SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.matchData.mileStone;
            }
        }
        else if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge)
        {
            if (challengeType == ChallengeType.ScoreRunsNoWicket)
            {
                playerScore = challengeProgressTracker.runsScored - SingleTon<DailyTaskManager>.Instance.currentTask.matchData.teamScore;
                playerReqScore = primaryConditions.targetScore - SingleTon<DailyTaskManager>.Instance.currentTask.matchData.teamScore;
            }
            else if (SingleTon<DailyTaskManager>.Instance.currentTask.matchData.mileStone > 0)
            {
                playerScore = SingleTon<DailyTaskManager>.Instance.currentTask.matchData.mileStone + challengeProgressTracker.specificPlayerScored - SingleTon<DailyTaskManager>.Instance.currentTask.primaryConditions.playerScore;
                playerReqScore = SingleTon<DailyTaskManager>.Instance.currentTask.matchData.mileStone;
            }
        }


        // The HUD may not exist, so it is updated only when an instance is present.
        if (HUD.Instance)
        {
            HUD.Instance.ShowBoundaries(sixesScored, sixesRequired, foursScored, foursRequired, playerScore, playerReqScore, specialPlayerWickets, specialPlayerWicketsRequired, boundariesScored, boundariesRequired);
        }
    }

    /// <summary>
    /// Gives the result once play stops. Missing the primary goals is a failure. Non-star modes
    /// complete without stars. Star-rated challenges get the highest star count whose goals are
    /// met, and it is saved before StopChallenge.
    /// </summary>
    public void FinishChallenge()
    {
        if (IsAchieved())
        {
            if (IsStoryChallenge || IsDailyTaskMode || IsSeriesTaskMode || IsDominatorTaskMode)
            {
                StopChallenge(ChallengeStatus.Completed);
            }
            else
            {
                if (IsAchieved(3))
                {
                    challengeProgressTracker.Stars = 3;
                    ChallengeSaveSystem.Instance.SaveChallenge(challengeID, ChallengeStarType.Star_Three);
                    StopChallenge(ChallengeStatus.Completed);
                }
                else if (IsAchieved(2))
                {
                    challengeProgressTracker.Stars = 2;
                    ChallengeSaveSystem.Instance.SaveChallenge(challengeID, ChallengeStarType.Star_Two);
                    StopChallenge(ChallengeStatus.Completed);
                }
                else
                {
                    challengeProgressTracker.Stars = 1;
                    ChallengeSaveSystem.Instance.SaveChallenge(challengeID, ChallengeStarType.Star_One);
                    StopChallenge(ChallengeStatus.Completed);
                }
            }
        }
        else
        {
            StopChallenge(ChallengeStatus.Failed);
        }
    }

    /// <summary>
    /// The reward is stars factorial times coinReward. With coinReward 10: 1 star gives 10, 2 stars
    /// give 20, 3 stars give 3*2*1*10 = 60. Star counts outside 1..3 give 0.
    /// </summary>
    public int GetTotalReward(int stars)
    {
        if (stars > 3 || stars <= 0)
        {
            return 0;
        }
        int s = stars;
        int coins = stars;
        while (s > 1)
        {
            s--;
            coins *= s;
        }
        coins *= primaryConditions.coinReward;
        return coins;
    }

    public int GetAchievedReward()
    {
        return GetTotalReward(challengeProgressTracker.Stars);
    }

    /// <summary>
    /// Returns the highest star that is met but not yet recorded, or -1. Star 1 is never reported
    /// for HoldToWicket or RestrictScore, or when a primary dot-ball limit is set.
    /// </summary>
    private int GetStarAchieved()
    {
        if (IsAchieved(3) && !achievedStars.Contains(3))
        {
            return 3;
        }
        else if (IsAchieved(2) && !achievedStars.Contains(2))
        {
            return 2;
        }
        else if (IsAchieved() && challengeType != ChallengeType.HoldToWicket && challengeType != ChallengeType.RestrictScore && primaryConditions.dotBalls < 0 && !achievedStars.Contains(1))
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// Every end goes through this method. It sets the status, so IsChallengeFinished becomes true
    /// for Completed or Failed, stops the ball counting and closes Update. It then queues a
    /// MatchCompletedEvent.
    /// </summary>
    private void StopChallenge(ChallengeStatus status)
    {
        if (status == ChallengeStatus.Failed)
        {
            Debug.Log("Challenge " + challengeID + " Failed.");
        }
        challengeStatus = status;
        challengeProgressTracker.StopListnening();
        _isChalengeStarted = false;
        Privador.EventManager.Instance.QueueEvent(new MatchCompletedEvent());
    }

    public void StopCurrentChallenge()
    {
        StopChallenge(ChallengeStatus.Failed);
    }

    /// <summary>
    /// Takes the text after the first '-' as a 16-bit integer, so "S-120" gives 120. A token
    /// without '-' throws IndexOutOfRangeException. Non-numeric text or values outside
    /// -32768..32767 make Convert throw.
    /// </summary>
    private int GetConditionVal(string text)
    {
        string[] cond = text.Split('-');
        return Convert.ToInt16(cond[1]);
    }

    /// <summary>
    /// Records one pass (1) or fail (0) for each goal that is set (not -1). It returns true only if
    /// at least one goal was checked and none failed, so a goal set with no fields always returns
    /// false. Example: three-star targetScore 100 and oversLimit 10, with 105 runs off 58 balls:
    /// 105 ≥ 100 passes and 58 ≤ 60 passes, so it returns true.
    /// </summary>
    private bool IsAchieved(int stars = 1)
    {
        List<int> conditonStatus = new List<int>();

        ChallengeConditions condition = primaryConditions;
        if (stars == 3)
        {
            condition = threeStarConditions;
        }
        else if (stars == 2)
        {
            condition = twoStarConditions;
        }

        // Check if the number of balls completed if the challenge type is CompleteOvers
        if (stars == 1 && challengeType == ChallengeType.CompleteOvers)
        {
            if (IsBallsCompleted())
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        // In story, daily and series modes, HoldToWicket fails if a wicket fell beyond the seeded
        // count. It passes once the balls run out. Before that it adds nothing, so other goals
        // decide.
        if (IsStoryChallenge || IsDailyTaskMode || IsSeriesTaskMode)
        {
            if (stars == 1 && challengeType == ChallengeType.HoldToWicket)
            {
                if (challengeProgressTracker.noOfWickets > matchData.wicketsFallen && challengeType == ChallengeType.HoldToWicket)
                {
                    conditonStatus.Add(0);
                }
                else if (IsBallsCompleted())
                {
                    conditonStatus.Add(1);
                }
            }
        }

        if (condition.targetScore >= 0)
        {
            // In story, daily and series modes runs must always reach the target. Plain challenges
            // reverse the comparison for non-batting types (runs ≤ target). Dominator mode takes
            // the plain branch.
            if (IsStoryChallenge || IsDailyTaskMode || IsSeriesTaskMode)
            {
                if (challengeProgressTracker.runsScored >= condition.targetScore)
                {
                    conditonStatus.Add(1);
                }
                else
                {
                    conditonStatus.Add(0);
                }
            }
            else if ((challengeProgressTracker.runsScored >= condition.targetScore && IsBattingChallenge()) || (challengeProgressTracker.runsScored <= condition.targetScore && !IsBattingChallenge()))
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        // Over limits only matter for two and three stars; the primary oversLimit is the ball
        // budget instead.
        if (condition.oversLimit >= 0 && stars != 1)
        {
            if (challengeProgressTracker.ballsBowled <= condition.oversLimit * 6)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.dotBalls >= 0)
        {
            if (challengeProgressTracker.dotBalls <= condition.dotBalls)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.fours >= 0)
        {
            if (challengeProgressTracker.noOfFours >= condition.fours)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.sixes >= 0)
        {
            if (challengeProgressTracker.noOfSixes >= condition.sixes)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.boundaries >= 0)
        {
            if (challengeProgressTracker.GetBoundaries() >= condition.boundaries)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.wickets >= 0)
        {
            // PlayerWickets counts only wickets taken by the followed bowler; other types count
            // all wickets.
            if (challengeType == ChallengeType.PlayerWickets)
            {
                if (challengeProgressTracker.specificPlayerWickets >= condition.wickets)
                {
                    conditonStatus.Add(1);
                }
                else
                {
                    conditonStatus.Add(0);
                }
            }
            else if (challengeProgressTracker.noOfWickets >= condition.wickets)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.keeperCatches >= 0)
        {
            if (challengeProgressTracker.noOfKeeperCatches >= condition.keeperCatches)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        if (condition.playerScore >= 0)
        {
            if (challengeProgressTracker.specificPlayerScored >= condition.playerScore)
            {
                conditonStatus.Add(1);
            }
            else
            {
                conditonStatus.Add(0);
            }
        }

        return (!conditonStatus.Contains(0) && conditonStatus.Count > 0);
    }

    /// <summary>
    /// Multiplayer result from runs alone: ScoreRuns wins on reaching the target and loses when 10
    /// wickets fall or the balls run out. RestrictScore is the reverse. Other types return None and
    /// never end here.
    /// </summary>
    private ChallengeStatus GetMultiplayerChallegeStatus()
    {
        if (challengeType == ChallengeType.ScoreRuns)
        {
            if (challengeProgressTracker.runsScored >= primaryConditions.targetScore)
            {
                return ChallengeStatus.Completed;
            }
            else if (challengeProgressTracker.noOfWickets >= 10 || IsBallsCompleted())
            {
                return ChallengeStatus.Failed;
            }
        }
        else if (challengeType == ChallengeType.RestrictScore)
        {
            if (challengeProgressTracker.runsScored >= primaryConditions.targetScore)
            {
                return ChallengeStatus.Failed;
            }
            else if (IsBallsCompleted() || challengeProgressTracker.noOfWickets >= 10)
            {
                return ChallengeStatus.Completed;
            }
        }
        return ChallengeStatus.None;
    }

    /// <summary>
    /// An over limit of 0 or less, including the unset -1, counts as complete at once, so such a
    /// challenge is judged on its first processed ball. Otherwise the budget is overs × 6, for
    /// example 5 overs gives 30 balls.
    /// </summary>
    private bool IsBallsCompleted()
    {
        if (primaryConditions.oversLimit > 0)
        {
            if (challengeProgressTracker.ballsBowled >= (primaryConditions.oversLimit * 6))
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Not clamped: once more balls than the budget have been counted, the result is negative.
    /// </summary>
    private int GetRemainingBalls()
    {
        int remaining = (primaryConditions.oversLimit * 6) - challengeProgressTracker.ballsBowled;
        return remaining;
    }

    /// <summary>
    /// Only the followed player's runs are measured. With false, or once the goal is passed, it
    /// returns 0. Example: goal 80, scored 62 gives 18.
    /// </summary>
    private int GetRemainigRuns(bool isSpecificPlayerScore)
    {
        int runs = 0;
        if (isSpecificPlayerScore)
        {
            runs = primaryConditions.playerScore - challengeProgressTracker.specificPlayerScored;
        }
        if (runs < 0)
        {
            runs = 0;
        }
        return runs;
    }

    private bool IsTestMatch()
    {
        if (primaryConditions.oversLimit > 50)
        {
            return true;
        }
        return false;
    }

    #endregion
    #region  Wrappers for Serialization
    /// <summary>
    /// Goal set parsed from configuration strings. A value of -1 means the goal is unset and
    /// IsAchieved skips it.
    /// </summary>
    [Serializable]
    public class ChallengeConditions
    {
        public int targetScore = -1;
        public int oversLimit = -1;
        public int dotBalls = -1;
        public int fours = -1;
        public int sixes = -1;
        public int boundaries = -1;
        public int wickets = -1;
        public int coinReward = -1;
        public string description = string.Empty;
        public int keeperCatches = -1;
        public int playerScore = -1;

        public ChallengeConditions()
        {
            targetScore = -1;
            oversLimit = -1;
            fours = -1;
            sixes = -1;
            boundaries = -1;
            wickets = -1;
            coinReward = -1;
            description = string.Empty;
            keeperCatches = -1;
            playerScore = -1;
        }

        /// <summary>
        /// Adds only the counts that are set and positive, so unset -1 values do not lower the
        /// total. Example: fours 3, sixes 2, boundaries -1 gives 5.
        /// </summary>
        public int GetTotalBoundariesRequired()
        {
            int totalBoundaries = 0;
            if (boundaries > 0)
            {
                totalBoundaries += boundaries;
            }
            if (fours > 0)
            {
                totalBoundaries += fours;
            }
            if (sixes > 0)
            {
                totalBoundaries += sixes;
            }
            return totalBoundaries;
        }
    }

    /// <summary>
    /// Counters for one challenge run. Reset sets them, and each BallCompleted event updates them
    /// while the tracker is subscribed between StartListnening and StopListnening.
    /// </summary>
    [Serializable]
    public class ChallengeProgressTracker
    {
        public int ballsBowled;
        public int dotBalls;
        public int runsScored;
        public int noOfFours;
        public int noOfSixes;
        public int noOfWickets;
        public int noOfKeeperCatches;
        public int specificPlayerScored;
        public int specificPlayerWickets;

        private int _stars;
        /// <summary>
        /// Id of the player whose runs, dismissal and bowling wickets are tracked. Init sets it,
        /// and 0 when no player is followed.
        /// </summary>
        public int specificPlayer;

        /// <summary>
        /// Reflects only the latest wicket: a later dismissal of another batsman sets it back to
        /// false.
        /// </summary>
        public bool IsSpecialPlayerOut { get; set; }

        /// <summary>
        /// Raised after each counted ball. Challenge.Update reads it and clears it.
        /// </summary>
        public bool IsTriggeredEvent { get; set; }

        public int Stars
        {
            get
            {
                return _stars;
            }
            set
            {
                _stars = value;
            }
        }

        public void StartListnening()
        {
            Privador.EventManager.Instance.AddListener<BallCompleted>(OnBallCompleted);
        }

        private void OnBallCompleted(BallCompleted eventInfo)
        {
            // Balls during a tutorial or without score info change no counters and do not raise
            // the trigger flag.
            if (SingleTon<Privador.GameManager>.Instance.IsTutorialActive)
            {
                return;
            }

            if (eventInfo.Balldata.ScoreInfo == null)
            {
                return;
            }

            runsScored += eventInfo.Balldata.ScoreInfo.TotalScore;
            if (eventInfo.Balldata.BattingInfo.BatsmanID == specificPlayer)
            {
                specificPlayerScored += eventInfo.Balldata.ScoreInfo.PlayerScored;
            }

            // Any ball where the batsman scored 6 or more counts as a six. In Story and
            // DailyChallenge modes sixes and fours count only when the ball's WicketInfo batsman
            // id equals specificPlayer.
            if (eventInfo.Balldata.ScoreInfo.PlayerScored >= 6)
            {
                if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story || SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge)
                {

                    if (eventInfo.Balldata.WicketInfo.BatsmanID == specificPlayer)
                    {
                        noOfSixes++;
                    }

                }
                else
                {
                    noOfSixes++;
                }
            }
            else if (eventInfo.Balldata.ScoreInfo.PlayerScored == 4)
            {
                if (SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story || SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge)
                {

                    if (eventInfo.Balldata.WicketInfo.BatsmanID == specificPlayer)
                    {
                        noOfFours++;
                    }

                }
                else
                {
                    noOfFours++;
                }
            }

            // Only valid deliveries use up the ball budget. Dot balls below count any ball with no
            // runs, whatever its type.
            if (eventInfo.Balldata.BallType == BallType.Valid)
            {
                ballsBowled++;
            }

            if (eventInfo.Balldata.WicketInfo.WicketType != WicketType.None)
            {
                noOfWickets++;
                if (eventInfo.Balldata.WicketInfo.BatsmanID == specificPlayer)
                {
                    IsSpecialPlayerOut = true;
                }
                else
                {
                    IsSpecialPlayerOut = false;
                }

                // A wicket whose bowler is the followed player also adds to that player's wicket
                // count.
                if (eventInfo.Balldata.WicketInfo.BowlerID == specificPlayer)
                {
                    specificPlayerWickets++;
                }
            }

            if (eventInfo.Balldata.ScoreInfo.TotalScore <= 0)
            {
                dotBalls++;
            }

            if (eventInfo.Balldata.BowlingInfo.IsKeeperCaught)
            {
                noOfKeeperCatches++;
            }

            IsTriggeredEvent = true;
        }
        public int GetBoundaries()
        {
            return noOfFours + noOfSixes;
        }
        public void StopListnening()
        {
            if (Privador.EventManager.Instance)
                Privador.EventManager.Instance.RemoveListener<BallCompleted>(OnBallCompleted);
        }

        /// <summary>
        /// Without matchData, all counters start at zero. With matchData, balls, runs, wickets and
        /// the player's runs continue from the match state; for example 12 overs bowled seeds 72
        /// balls. Fields missing from the data stay -1 and are copied as-is. Boundary, dot-ball,
        /// catch and bowling counts always start at zero.
        /// </summary>
        public void Reset(MatchData matchData = null)
        {
            if (matchData == null)
            {
                ballsBowled = 0;
                runsScored = 0;
                noOfWickets = 0;
                specificPlayerScored = 0;
            }
            else
            {
                ballsBowled = (matchData.oversBowled * 6);
                runsScored = matchData.teamScore;
                noOfWickets = matchData.wicketsFallen;
                specificPlayerScored = matchData.pelrirenScore;
            }

            noOfFours = 0;
            noOfSixes = 0;
            dotBalls = 0;
            noOfKeeperCatches = 0;
            specificPlayerWickets = 0;
            IsSpecialPlayerOut = false;
            IsTriggeredEvent = false;
        }

    }

    /// <summary>
    /// Match state parsed from "KEY-value" tokens. Keys missing from the string keep -1.
    /// </summary>
    [Serializable]
    public class MatchData
    {
        public int teamScore = -1;
        public int wicketsFallen = -1;
        public int pelrirenScore = -1;
        public int runnerScore = -1;
        public int oversBowled = -1;
        public int mileStone = -1;

        /// <summary>
        /// Example: "TS-150,W-3,O-12" gives teamScore 150, wicketsFallen 3 and oversBowled 12. Each
        /// token is tested against the keys in order and the first match wins. A token without '-',
        /// or with a value that is not a 16-bit integer, throws.
        /// </summary>
        public MatchData(string data)
        {
            string[] matchData = data.Split(',');
            for (int i = 0; i < matchData.Length; i++)
            {
                if (matchData[i].Contains("TS"))
                {
                    teamScore = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
                else if (matchData[i].Contains("W"))
                {
                    wicketsFallen = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
                else if (matchData[i].Contains("O"))
                {
                    oversBowled = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
                else if (matchData[i].Contains("PS"))
                {
                    pelrirenScore = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
                else if (matchData[i].Contains("RS"))
                {
                    runnerScore = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
                else if (matchData[i].Contains("ML"))
                {
                    mileStone = Convert.ToInt16(matchData[i].Split('-')[1]);
                }
            }
        }
    }

    #endregion
}
