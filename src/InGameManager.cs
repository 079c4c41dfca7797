/*
 * Runs one match scene. A singleton MonoBehaviour owns a state machine of in-game phases (intro,
 * toss, gameplay, umpire, UI, replay, celebrations) and steps it every frame. Toss and selection
 * callbacks set the batting team, AI control, active batsmen and bowler for each game mode, then
 * advance the UI state. Match events (over, session, Test day, dismissal, match end) arrive
 * through the global EventManager and queue result screens in ScreensToDisplay under the ordering
 * rules of AddScreenToShow. It also keeps the special-mode countdown, pre-drawn random no-ball
 * deliveries and the current over's balls used to count consecutive sixes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Awake publishes this object as Instance, so other scripts reach the manager for the scene
/// through that static property, and the most recently awoken copy wins.
/// </summary>
public class InGameManager : MonoBehaviour {
	[UnityEngine.SerializeField]
	private InGameStateType _curentState;
    /// <summary>
    /// The numeric values are the state machine's IDs: CurrentState casts StateID to this enum, and
    /// SkipButton compares raw IDs against them (1 Intro, 6 Umpire, 7 Replay, 13 Cheerleaders, 14
    /// ThirdUmpire, 15 FielderCelebrations).
    /// </summary>
    public enum InGameStateType{IGS_Default = 0, IGS_Intro, IGS_Player_Intro, IGS_Player_Exit, IGS_Toss, IGS_GamePlay, IGS_Umpire, IGS_Replay, IGS_UI, IGS_WagonWheel, 
		IGS_OverCompleted, IGS_Initial, IGS_CutScene, IGS_Cheerleaders, IGS_ThirdUmpire, IGS_FielderCelebrations};

    //Used to query game state
    public InGameStateType CurrentState
    {
        // Reads the live machine ID, so it is current even between Update calls; it needs the
        // machine that RegisterStates builds in Start.
        get { return (InGameStateType)(int)_InGameMachine.StateID; }
    }

    /// <summary>
    /// Flag set only through ActivatePowerShot; nothing in this class reads it besides this getter.
    /// </summary>
    public bool IsPowerShotActivated
    {
        get { return isPowerShotActive; }
    }

    public void ActivatePowerShot(bool isActive)
    {
        isPowerShotActive = isActive;
    }
    
  
    private GameObject lights;

    

    /// <summary>
    /// Set to true by OnTestDayComplete when a Test day ends; other code reads and clears it
    /// through this property.
    /// </summary>
    public bool IsJustDayCompleted { 
        get {
            return isJustDayCompleted;
        }

        set {
            isJustDayCompleted = value;
        }
    }

    /// <summary>
    /// Built once per tournament match in OnMatchComplete from the winner and loser details of the
    /// event, then kept until the guard flag is cleared and another tournament match completes.
    /// </summary>
    public WorldCup.MatchResult worldCupMatchResult {
        get;
        private set;
    }

    /// <summary>
    /// Cached in Start from a CustomScores component on this GameObject; null before Start runs.
    /// </summary>
    public CustomScores ContestScores {
        get { return contestScores; }
    }

    public static InGameManager Instance {
        get { return _instance; }
    }

    public bool isTopInLeaderboards { get; set; }

    public int TimerModeCoinsEarned { get; set; }

    private static InGameManager _instance = null;

    /// <summary>
    /// Created in RegisterStates during Start; CurrentState, SetStateTo, SkipButton and
    /// GotoPrevState all need it to exist.
    /// </summary>
    private StateMachine _InGameMachine;

    private Vector3 _batsmanStandPostion;

    /// <summary>
    /// Seconds left on the special-mode timer. -1 means no countdown; Awake loads it from
    /// timerModeCurrentTimeLimit in special modes, and Update only ticks it while it is positive
    /// and StartTimer is set.
    /// </summary>
    private float _elapsedTime = -1;

    private float playerAnimatorValue = 0.0f;

    /// <summary>
    /// Keeps the tournament result in OnMatchComplete from being rebuilt if the event arrives
    /// again; SetToDefaults clears it.
    /// </summary>
    private bool onMatchComplateFlag;

    public static string GameDifficulty;

    public bool IsBowling = false;
    /// <summary>
    /// Set by StartCount once the countdown reaches its end, and cleared by UpdateTimer when the
    /// time runs out.
    /// </summary>
    public bool StartTimer { get; set; }



    /// <summary>
    /// False only until the first batsman row is built after Start; the list builders use it to
    /// pick a different property mapping for that first row.
    /// </summary>
    public bool captainIcon = false;

    private Privador.GameConsts.Enums.BattingControlsType _battingControlType = Privador.GameConsts.Enums.BattingControlsType.Tap;
    public Privador.GameConsts.Enums.BattingControlsType BattingControlType
    {
        get {
            return _battingControlType; 
        }
        set {
            _battingControlType = value; 
        }
    }

    public GameObject tossCoin;

    private bool isFreeHit;
    public bool IsFreeHit {
        get { return isFreeHit; }
        set {
            isFreeHit = value;
        }
    }

    private Commentator _commentator;
    /// <summary>
    /// Fetches the Commentator on this GameObject on first use and caches it; if none is attached
    /// it returns null and looks again on the next access.
    /// </summary>
    public Commentator CommentatorVO {
        get {
            if (_commentator == null) {
                _commentator = GetComponent<Commentator> ();
            }
            return _commentator;
        }
    }

    /// <summary>
    /// True while the StartCount coroutine runs, so StartCoutnDown does not start a second
    /// countdown on top of it.
    /// </summary>
    private bool _isCountDownStarted;

    private CustomScores contestScores;

    public Cheerleaders _cheerleaders;
    private bool isFielderCelebrating = false;

    private bool isJustDayCompleted;
 
    bool isPowerShotActive = false;

   
    public Texture[] nationTextures;

    Privador.GameConsts.Enums.SwipeDirection previousDirection;
    /// <summary>
    /// Reset to zero at the end of every over outside special modes and at match completion.
    /// </summary>
    public int numSixesInThisOver = 0;

    Privador.GameConsts.Enums.GameDiffulty _gamediffucultyType;

    public  Privador.GameConsts.Enums.SwipeDirection PreviousDirection { get => previousDirection; set => previousDirection = value; }
    public int PreviousScore { get => previousScore; set => previousScore = value; }
    private int previousScore;

    public bool isLastBallHitBatsman = false;
    public Privador.GameConsts.Enums.GameDiffulty GameDifficultyType
    {
        get
        {
            return _gamediffucultyType;
        }
        set
        {
            _gamediffucultyType = value;
        }
    }
    public Dictionary<Privador.UI.UIEnums.UIScreenID, bool> ScreensToDisplay { get => _screensToDisplay; set => _screensToDisplay = value; }

    /// <summary>
    /// Maps each queued screen to the disablePrevScreen flag given to AddScreenToShow; as
    /// dictionary keys, screens can be queued at most once.
    /// </summary>
    private Dictionary<Privador.UI.UIEnums.UIScreenID, bool> _screensToDisplay = new Dictionary<Privador.UI.UIEnums.UIScreenID, bool>();

    public float PlayerAnimatorValue { get => playerAnimatorValue; set => playerAnimatorValue = value; }
    public Privador.GameConsts.Enums.GameCompleteType GameCompleteType;
    /// <summary>
    /// Set by OnBatsmanSelected: 0 no intro, 1 striker only, 2 runner only, 3 both batsmen.
    /// </summary>
    public int isShowPlayerIntro;
    public bool isBatsmanCelebration;

    /// <summary>
    /// Keys are zero-based ball indices across the innings, drawn by GenerateNoBallList; IsNoBall
    /// removes a key once it has answered true for it.
    /// </summary>
    private Dictionary<int, bool> noBallList = new Dictionary<int, bool>();

    public bool isPlayerStatsStateNeeded;

    public void SaveMatch()
    {
    }

    public void LoadMatch()
    {
        string savedSession = PlayerPrefs.GetString("Se$$ion", string.Empty);
    }

	// Use this for initialization
	void Awake ( )
    {
		// The singleton is set before anything else so code called from the rest of Awake, and
		// other scripts' Start methods, can already reach Instance.
		_instance = this;

        isPlayerStatsStateNeeded = true;

        // Copies the control scheme chosen before the match into this scene's manager.
        if (BattingControlType != Privador.GameManager.Instance.BattingControlType) {
			BattingControlType = Privador.GameManager.Instance.BattingControlType;
		}

        TutorialManager tutScript = TutorialManager.Instance;

       

        // Drawn at load time, so the no-ball balls are fixed for the whole innings.
        GenerateNoBallList ();

        // Dominator challenges with a positive oversLimit reuse that value as the timer-mode time
        // limit. Exactly 7200 turns the timer requirement off; any other positive value turns it
        // on.
        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator && DominatorModeManager.Instance.currentChallenge != null
      && DominatorModeManager.Instance.currentChallenge.primaryConditions.oversLimit > 0)
        { 
            Privador.GameManager.Instance.timerModeCurrentTimeLimit = DominatorModeManager.Instance.currentChallenge.primaryConditions.oversLimit;
           
            if (DominatorModeManager.Instance.currentChallenge.primaryConditions.oversLimit == 7200)
            {
                Privador.GameManager.Instance.isTimerRequired = false;
            }
            else
            {
                Privador.GameManager.Instance.isTimerRequired = true;
            }
        }
        // Comes after the Dominator block so it reads any limit set there. Outside special modes
        // _elapsedTime stays -1, and Update never ticks the timer.
        if (Privador.GameManager.Instance.IsSpecialMode ()) {
			_elapsedTime = Privador.GameManager.Instance.timerModeCurrentTimeLimit;
		}

        // Coins earned in timer mode start from zero each match.
        TimerModeCoinsEarned = 0;
    }

    public bool IsGivenToThirdUmpire { get; set; }

    private GameObject celebrationCamHolder;


    /// <summary>
    /// Starts a three-second countdown in special modes; StartCoutnDown ignores the call while a
    /// countdown runs or once the timer has started.
    /// </summary>
    public void showCounterMeter()
    {
        if (Privador.GameManager.Instance.IsSpecialMode() && InGameManager.Instance)
        {
            InGameManager.Instance.StartCoutnDown(3);
        }
    }

    /// <summary>
    /// Draws 30% of the over count as no-ball deliveries, each a random ball index from 0 to
    /// overs*6-1. Example: 20 overs gives (int)6.0 = 6 draws over 0..119, and a repeated index is
    /// skipped, so there can be fewer than 6; 3 overs gives (int)0.9 = 0, so no no-balls at all.
    /// Test matches return before drawing, which leaves the list empty.
    /// </summary>
    void GenerateNoBallList ()
    {

        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch)
        {
            return;
        }

        int noBallCount = (int)(Privador.GameManager.Instance.numberOfOvers * 0.30f);
		// Clearing first keeps a second call from adding new draws on top of an old list.
		noBallList.Clear ();
		for (int i = 0; i < noBallCount; i++) {
			int randValue = UnityEngine.Random.Range (0, Privador.GameManager.Instance.numberOfOvers * 6); 
			if (!noBallList.ContainsKey (randValue)) {
				noBallList.Add (randValue, false);
			}
		}
	}

    /// <summary>
    /// Uses the given nation, or a random available team when none is passed, and collects that
    /// team's batsmen and all-rounders whose battingParam1 rates three stars. One of them is
    /// returned at random. If none qualify, Random.Range(0, 0) gives 0, the index check fails, and
    /// the first random value in 0..99 is returned instead.
    /// </summary>
    int PickRandomBatsmanFromAnyNation(Privador.GameConsts.Enums.Nation nation = Privador.GameConsts.Enums.Nation.None)
    {
        int batsman = UnityEngine.Random.Range(0, 100);
        var nationArray = DataManager.Instance.GetAvailableTeams(true);
        int rndNation = UnityEngine.Random.Range(0, nationArray.Count);
        if(rndNation >= 0)
        {
            var batsmanArray = DataManager.Instance.GetPlayerIDsInTeam(nation == Privador.GameConsts.Enums.Nation.None ? nationArray[rndNation] : nation, false);
            List<int> batsmen = new List<int>();
            for (int j = 0; j < batsmanArray.Count; j++)
            {
                var player = DataManager.Instance.GetPlayerData(batsmanArray[j]);
                if ((player.playerType == Privador.GameConsts.Enums.PlayerType.AllRounder || player.playerType == Privador.GameConsts.Enums.PlayerType.BatsMan) && Privador.GameManager.Instance.GetStarsByRating(player.battingParam1) == Privador.GameConsts.Enums.StarType.ThreeStar)
                {
                    batsmen.Add(batsmanArray[j]);
                }
            }
            rndNation = UnityEngine.Random.Range(0, batsmen.Count);
            if(rndNation < batsmen.Count)
                batsman = batsmen[rndNation];
        }
        return batsman;
    }

    /// <summary>
    /// Challenge, Story, Series, TestMatch and DailyChallenge never get random no-balls. In other
    /// modes a listed ball index answers true once and is removed, so asking twice about the same
    /// ball gives true and then false.
    /// </summary>
    public bool IsNoBall (int ballNum)	{
        if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Challenge||
            Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story ||
            Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series ||
            Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch ||
            Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge
            )
        {
            return false;
        }
        if (noBallList.ContainsKey(ballNum))
        {
            noBallList.Remove(ballNum);
            return true;
        }
        return false;
    }


    public void ToggleBattingAndBowling (bool isOn) {
        if (PlayerManagement.Instance.currentBowler.IsAIPlayer ()) {
            PlayerManagement.Instance.currentBowler.SetAsAIPlayer (false);
            PlayerManagement.Instance.currentBatsman.SetAsAIPlayer (false);
        }
        else {
            PlayerManagement.Instance.currentBowler.SetAsAIPlayer (false);
            PlayerManagement.Instance.currentBatsman.SetAsAIPlayer (false);
        }
    }
    public void ToggleLights (bool isOn) {
    }
    /// <summary>
    /// Ends whichever skippable state is current by calling that state's own end method; each cast
    /// assumes the state registered under that ID is of that class. The checks are separate ifs, so
    /// each one reads CurrentState again after an earlier EndState may have changed it.
    /// </summary>
    public void SkipButton () {
        if (_InGameMachine.CurrentState.StateID == 06  ) {
            // On the umpire state, EndState is told whether the HUD's revive option is active.
            bool revive = HUD.Instance.IsReviveActive();
            if (revive)
            {
                ((InGameStateImp.IGS_Umpire)_InGameMachine.CurrentState).EndState(true);
            }
            else
            {
                ((InGameStateImp.IGS_Umpire)_InGameMachine.CurrentState).EndState(false);
            }
        }
        if (_InGameMachine.CurrentState.StateID == 13) {
            ((InGameStateImp.IGS_Cheerleaders)_InGameMachine.CurrentState).EndState ();
        }
        if (_InGameMachine.CurrentState.StateID == 15  )
        {
            ((InGameStateImp.IGS_FielderCelebrations)_InGameMachine.CurrentState).EndState();
        }
        if (_InGameMachine.CurrentState.StateID == 14 )
        {
            ((InGameStateImp.IGS_ThirdUmpire)_InGameMachine.CurrentState).EndState();
        }
        if (_InGameMachine.CurrentState.StateID == 1 ) {
            ((InGameStateImp.IGS_StadiumIntro)_InGameMachine.CurrentState).OnIntroDone (null);
        }
        if ( _InGameMachine.CurrentState.StateID == 7 ) {
            ((InGameStateImp.IGS_Replay)_InGameMachine.CurrentState).EndState (true);
        }

        
    }

    /// <summary>
    /// Moves playerID to index 0 of players: if it sits at index 1 the first two entries swap, if
    /// it is absent it overwrites index 0, and if it is already first nothing changes. Example: [4,
    /// 9] with 9 becomes [9, 4]; with 7 it becomes [7, 9]. The list needs two entries whenever the
    /// ID is present.
    /// </summary>
    void SetSpecialPlayerId (List<int>players, int playerID) {
		if (players.Contains (playerID)) {
			if (players [1] == playerID) {
				int swapValue = players [1];
				players [1] = players [0];
				players [0] = swapValue;
			}
		}
		else {
			players [0] = playerID;
		}
	}

    /// <summary>
    /// Applies the toss result: isBatting true means the user's TeamA bats, false means TeamB bats
    /// and the user bowls. For each game mode it sets AI control, restores preset scores for
    /// story-like modes and picks the opening pair and bowler through OnBatsmanSelected and
    /// OnBowlerSelected. It then starts the mode's challenge, starts the second session if one is
    /// due, and equips items. disablePrevScreen only reaches the BowlerSelection screen queued in
    /// the default bowling branch.
    /// </summary>
    public void OnTossSelected(bool isBatting, bool disablePrevScreen = true) {
        
       
        // Setting the batting team
        if (isBatting) {
            SessionManager.Instance.SetBattingTeam(
				   Privador.GameManager.Instance.TeamA
			   );

			// The bowler is AI unless the match is MultiPlayer; the user controls the batsman.
			PlayerManagement.Instance.EnableBowlerAI(Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.MultiPlayer);
			PlayerManagement.Instance.EnableBatsmanAI (false);

            // Story, DailyChallenge and Series can start mid-innings: SetMatchStats loads the
            // preset team score, overs and wickets, and the two openers get their preset
            // individual scores. If the mode's matchData is null, no inner branch runs and no
            // batsman is chosen here.
            if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story
                || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge
                || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
                int pelrirenScore = 0;
                int runnerScore = 0;
                int specialID = 0;

                if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story && StoryModeManager.Instance.currentStoryChallenge.matchData != null) {
                    SessionManager.Instance.SetMatchStats(
                        StoryModeManager.Instance.currentStoryChallenge.matchData.teamScore,
                        StoryModeManager.Instance.currentStoryChallenge.matchData.oversBowled,
                        StoryModeManager.Instance.currentStoryChallenge.matchData.wicketsFallen
                    );
                    pelrirenScore = StoryModeManager.Instance.currentStoryChallenge.matchData.pelrirenScore;
                    runnerScore = StoryModeManager.Instance.currentStoryChallenge.matchData.runnerScore;
                    specialID = StoryModeManager.Instance.currentStoryChallenge.playerOrderList[0];
                    List<int> players = new List<int>{
                        StoryModeManager.Instance.currentStoryChallenge.playerOrderList[0],
						StoryModeManager.Instance.currentStoryChallenge.playerOrderList[1]
                    };
                    OnBatsmanSelected(players[0], players[1], pelrirenScore, runnerScore);
                }
                else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series && SeriesModeManager.Instance.currentSeriesChallenges.matchData != null) {
                    SessionManager.Instance.SetMatchStats(
                        SeriesModeManager.Instance.currentSeriesChallenges.matchData.teamScore,
                        SeriesModeManager.Instance.currentSeriesChallenges.matchData.oversBowled,
                        SeriesModeManager.Instance.currentSeriesChallenges.matchData.wicketsFallen
                    );
                    pelrirenScore = SeriesModeManager.Instance.currentSeriesChallenges.matchData.pelrirenScore;
                    runnerScore = SeriesModeManager.Instance.currentSeriesChallenges.matchData.runnerScore;
                    // An empty order list falls back to the first two available batters, who start
                    // from zero runs instead of the preset scores.
                    if (SeriesModeManager.Instance.currentSeriesChallenges.playerOrderList.Count == 0) {
                        OnBatsmanSelected(SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[0], SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[1], 0, 0);
                    }
                    else {
                        specialID = SeriesModeManager.Instance.currentSeriesChallenges.playerOrderList[0];
                        List<int> players = new List<int>{
                            SeriesModeManager.Instance.currentSeriesChallenges.playerOrderList[0],
                            SeriesModeManager.Instance.currentSeriesChallenges.playerOrderList[1]
                        };
                        OnBatsmanSelected(players[0], players[1], pelrirenScore, runnerScore);
                    }

                }
                else if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge && DailyTaskManager.Instance.currentTask.matchData != null)
                {
                    SessionManager.Instance.SetMatchStats(
                        DailyTaskManager.Instance.currentTask.matchData.teamScore,
                        DailyTaskManager.Instance.currentTask.matchData.oversBowled,
                        DailyTaskManager.Instance.currentTask.matchData.wicketsFallen
                    );
                    pelrirenScore = DailyTaskManager.Instance.currentTask.matchData.pelrirenScore;
                    runnerScore = DailyTaskManager.Instance.currentTask.matchData.runnerScore;
                    List<int> players = new List<int>{
                        SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[0],
                        SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[1]
                    };
                    OnBatsmanSelected(players[0], players[1], pelrirenScore, runnerScore);
                }
            }
            else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TimerMode || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer) {
                    // Timer and HitSixer modes open with a fixed player ID held by the global
                    // GameManager, partnered by the second available batter.
                    OnBatsmanSelected (Privador.GameManager.Instance.dhoniPlayerID, SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [1], 0, 0);
			} else if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator) {
               // Dominator takes its striker from the challenge's order list, with the first
               // available batter as partner.
               OnBatsmanSelected(DominatorModeManager.Instance.currentChallenge.playerOrderList[0], SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[0], 0, 0);
            }
			else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch) {
                int batsmanId = 0, runnerId = 0;
				// A resumed Test session restores the saved striker, runner and bowler; a new one
				// takes the first two available batters and the first available bowler.
				if (SessionManager.Instance.IsLastSavedSession) {
					batsmanId = SessionManager.Instance.ActiveBatsmanID;
					runnerId = SessionManager.Instance.RunnerBatsmanID;
					OnBatsmanSelected (batsmanId, runnerId, 0, 0);
					OnBowlerSelected (SessionManager.Instance.ActiveBowlerID);
				}
				else {
					batsmanId = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [0];
					runnerId = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [1];
					OnBatsmanSelected (batsmanId, runnerId, 0, 0);
					OnBowlerSelected (SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Bowling) [0]);
				}
			}
			else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {

                OnBatsmanSelected(SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[0],
                    SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[1], 0, 0);
                OnBowlerSelected(SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Bowling)[0]);
                // MultiPlayer moves on to the UI state; called directly, SwitchStateInNextFrame
                // sets IGS_UI at once.
                Instance.SwitchStateInNextFrame();
            }
            else {
                Debug.Log("Here:");
                OnBatsmanSelected (SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [0], SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [1], 0, 0);
            }
            // All batting branches except TestMatch take the first available bowler here;
            // TestMatch chose its bowler above.
            if (Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.TestMatch) {
                OnBowlerSelected(SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Bowling)[0]);
            }
			// False records that the user bats; the equip step at the end passes !IsBowling.
			IsBowling = false;
        }
        // The player is selecting the bowling team
        else {

			// Bowling side: TeamB bats. A resumed Test session restores the saved IDs, with the AI
			// batting.
			if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch && SessionManager.Instance.IsLastSavedSession) {
				SessionManager.Instance.SetBattingTeam (
					Privador.GameManager.Instance.TeamB
				);
				PlayerManagement.Instance.EnableBowlerAI (false);
				PlayerManagement.Instance.EnableBatsmanAI (true);
				int batsmanId = 0, runnerId = 0;
				batsmanId = SessionManager.Instance.ActiveBatsmanID;
				runnerId = SessionManager.Instance.RunnerBatsmanID;
				OnBatsmanSelected (batsmanId, runnerId, 0, 0);
				OnBowlerSelected (SessionManager.Instance.ActiveBowlerID);
			}
			else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
				SessionManager.Instance.SetBattingTeam (
					Privador.GameManager.Instance.TeamB
				);
				PlayerManagement.Instance.EnableBowlerAI (false);
				PlayerManagement.Instance.EnableBatsmanAI (true);
                if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge) {
                    SessionManager.Instance.SetMatchStats(
                       DailyTaskManager.Instance.currentTask.matchData.teamScore,
                       DailyTaskManager.Instance.currentTask.matchData.oversBowled,
                       DailyTaskManager.Instance.currentTask.matchData.wicketsFallen
                   );
                }
                else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
                    SessionManager.Instance.SetMatchStats(
                       SeriesModeManager.Instance.currentSeriesChallenges.matchData.teamScore,
                       SeriesModeManager.Instance.currentSeriesChallenges.matchData.oversBowled,
                       SeriesModeManager.Instance.currentSeriesChallenges.matchData.wicketsFallen
                   );
                }
                else {
                    SessionManager.Instance.SetMatchStats(
                        StoryModeManager.Instance.currentStoryChallenge.matchData.teamScore,
                        StoryModeManager.Instance.currentStoryChallenge.matchData.oversBowled,
                        StoryModeManager.Instance.currentStoryChallenge.matchData.wicketsFallen
                    );
                }
                int pelrirenScore = 0;
                int runnerScore = 0;
                if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge) {
                    pelrirenScore = DailyTaskManager.Instance.currentTask.matchData.pelrirenScore;
                    runnerScore = DailyTaskManager.Instance.currentTask.matchData.runnerScore;
                }
                else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
                    pelrirenScore = SeriesModeManager.Instance.currentSeriesChallenges.matchData.pelrirenScore;
                    runnerScore = SeriesModeManager.Instance.currentSeriesChallenges.matchData.runnerScore;
                }
                else {
                    pelrirenScore = StoryModeManager.Instance.currentStoryChallenge.matchData.pelrirenScore;
                    runnerScore = StoryModeManager.Instance.currentStoryChallenge.matchData.runnerScore;
                }
                List<int> players = new List<int>{
                                    SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [0],
						SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [1]
					};
				OnBatsmanSelected (players [0], players [1], pelrirenScore, runnerScore);
                if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge) {
                    OnBowlerSelected(DailyTaskManager.Instance.currentTask.GetSpecificIDS(0));
                }
                else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
                    OnBowlerSelected(SeriesModeManager.Instance.currentSeriesChallenges.GetSpecificIDS(0));
                }
                else {
                    OnBowlerSelected(StoryModeManager.Instance.currentStoryChallenge.GetSpecificIDS(0));
                }
			}
			else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
				// In MultiPlayer neither end is AI-controlled.
				SessionManager.Instance.SetBattingTeam (
				Privador.GameManager.Instance.TeamB
					);
				PlayerManagement.Instance.EnableBowlerAI (false);
				PlayerManagement.Instance.EnableBatsmanAI (false);
				OnBatsmanSelected (SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [0], SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting) [1], 0, 0);
				OnBowlerSelected (SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Bowling) [0]);
			}
			else {
				// Other modes queue the BowlerSelection screen so the user picks the bowler, while
				// the openers are chosen automatically and batted by the AI. The MultiPlayer test
				// passed to EnableBatsmanAI is always true in this branch, because MultiPlayer was
				// handled above.
				AddScreenToShow (Privador.UI.UIEnums.UIScreenID.BowlerSelection,disablePrevScreen);

                SessionManager.Instance.SetBattingTeam (
						Privador.GameManager.Instance.TeamB
					);
				PlayerManagement.Instance.EnableBowlerAI (false);
                int batsmanId = SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[0];
                int runnerId = SessionManager.Instance.GetAvailablePlayers(Privador.GameConsts.Enums.SessionType.Batting)[1];
                PlayerManagement.Instance.EnableBatsmanAI(Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.MultiPlayer);
				OnBatsmanSelected (batsmanId,
						runnerId, 0, 0
					);
			}
			// True records that the user bowls, so the equip step passes false.
			IsBowling = true;
		}

        // Starting the challenge	
        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Challenge 
                    && ChallengeManager.Instance.currentChallenge.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            // Only the first branch whose mode matches can run, and a challenge already InProgress
            // is not started again.
            ChallengeManager.Instance.currentChallenge.StartChallenge();
        }
        else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story
              && StoryModeManager.Instance.currentStoryChallenge.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            StoryModeManager.Instance.currentStoryChallenge.StartChallenge();
        }
        else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge
                  && DailyTaskManager.Instance.currentTask.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            DailyTaskManager.Instance.currentTask.StartChallenge();
        }
        else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series
                && SeriesModeManager.Instance.currentSeriesChallenges.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            SeriesModeManager.Instance.currentSeriesChallenges.StartChallenge();
        }
        else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator
                && DominatorModeManager.Instance.currentChallenge.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            DominatorModeManager.Instance.currentChallenge.StartChallenge();
        }
        else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer
                && SuperSixesModeManager.Instance.currentChallenge.challengeStatus != Privador.GameConsts.Enums.ChallengeStatus.InProgress) {
            SuperSixesModeManager.Instance.currentChallenge.StartChallenge();
        }

	    // Starting session two
        if (SessionManager.Instance && SessionManager.Instance.IsSecondSession()) {
			// When the session manager reports the second session, it is started and the HUD match
			// info bar is reset for it.
			SessionManager.Instance.StartSecondSession ();
			HUD.Instance.ResetMatchInfoBar ();
           
        }

        bool isPlayerPicking = false;

		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
			// In MultiPlayer, isPlayerPicking is true when this client is not batting.
			isPlayerPicking = !NetworkEventManager.Instance.isBatting;
		}

		// Setting the equiped items
		if (!isPlayerPicking && !Privador.GameManager.Instance.IsSpecialMode ()) {
			// Equips the items for the user's current role (true when batting); skipped while a
			// multiplayer client is picking and in special modes.
			GameMechanics.Instance.SetEquippedItems (!IsBowling);
		}

		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer) {
			// HitSixer equips items whatever the check above decided.
			GameMechanics.Instance.SetEquippedItems (!IsBowling);
		}
	}

    /// <summary>
    /// Swaps the AI flags of the two ends: the batsman takes the bowler's flag and the bowler takes
    /// the batsman's. isAiBat is read first because EnableBatsmanAI changes the batsman before the
    /// bowler's new flag is set. The current-over display is then reset when it exists.
    /// </summary>
    public void UpdateJersey()
    {
        bool isAiBat = PlayerManagement.Instance.currentBatsman.IsAIPlayer();
        PlayerManagement.Instance.EnableBatsmanAI(PlayerManagement.Instance.currentBowler.IsAIPlayer());
        PlayerManagement.Instance.EnableBowlerAI(isAiBat);
        if(CurrentOverInfoUI.Instance != null)
        {
            CurrentOverInfoUI.Instance.Reset();
        }
    }

    /// <summary>
    /// Picks the first state once the scene has loaded and marks the global game state InGame. For
    /// the game type checked here, a Test match with a stored previous match skips the toss and
    /// goes to IGS_Initial; a new Test match, Exhibition and MultiPlayer go to the toss; other
    /// modes go to IGS_Initial. Every other game type goes to IGS_Initial.
    /// </summary>
    void StopLoading ()
    {
        
        if (Privador.GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo) {
            if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch) {
                if (TestMatchData.Instance.IsPreviousMatchAvailable()) {
                    SetStateTo(InGameStateType.IGS_Initial); // Direct skip
                }
                else {
                    SetStateTo(InGameStateType.IGS_Toss);
                }
                
            }
            else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Exibition || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
                SetStateTo (InGameStateType.IGS_Toss);
            }
            else {
                SetStateTo(InGameStateType.IGS_Initial);
            }
        }
        else {
            SetStateTo(InGameStateType.IGS_Initial);
        }

        Privador.GameManager.Instance.SetGameState (Privador.GameManager.GameState.InGame);
    
}

    /// <summary>
    /// RegisterStates builds the machine that StopLoading and the event handlers use, so it runs
    /// before listeners are added and before StopLoading fires. captainIcon is reset so the next
    /// batsman list starts with the first-row mapping.
    /// </summary>
    void Start()
    {
        captainIcon =  false;
        RegisterStates();
        RegisterListners();
        contestScores = GetComponent<CustomScores>();



        // Deferred by 0.1 s; a SetCameraToRunout call in that window would drop it, since
        // CancelInvoke clears every pending Invoke on this component.
        Invoke("StopLoading", 0.100f);

        // The match runs at normal speed whatever the time scale was on entry.
        Time.timeScale = 1;
        if (MatchMaker.Instance != null)
        {
            MatchMaker.Instance.ResetPreviousInvitations();
        }

       
        if(Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Exibition)
        {
            PluginManager.AdManager.Instance.ShowInterstitial();
        }

        if(PrivadorAnalytics.GetInstance())
        {
            PrivadorAnalytics.GetInstance().LogEvent("Match Started " + Privador.GameManager.Instance.GameMode.ToString());
        }
    }

    /// <summary>
    /// Listeners are only removed while the EventManager instance still exists, since it can be
    /// destroyed before this object during teardown.
    /// </summary>
    void OnDestroy () {
        if (Privador.EventManager.Instance)
        {
            RemoveListners();
        }
    }

	/// <summary>
	/// The five handlers added here must match the list in RemoveListners, or a handler stays
	/// subscribed after this object is destroyed.
	/// </summary>
	void RegisterListners () {
     
       
        Privador.EventManager.Instance.AddListener<Privador.GameEvents.OverCompletedEvent>(OnOverComplete);
        Privador.EventManager.Instance.AddListener<Privador.GameEvents.MatchCompletedEvent>(OnMatchComplete);
        Privador.EventManager.Instance.AddListener<Privador.GameEvents.PlayerOutEvent>(OnPlayerOut);
        Privador.EventManager.Instance.AddListener<Privador.GameEvents.TeamSessionComplete>(OnTeamSessionComplete);
        Privador.EventManager.Instance.AddListener<Privador.GameEvents.TestDayComplete>(OnTestDayComplete);

    }

    void RemoveListners () {


        Privador.EventManager.Instance.RemoveListener<Privador.GameEvents.OverCompletedEvent>(OnOverComplete);
        Privador.EventManager.Instance.RemoveListener<Privador.GameEvents.MatchCompletedEvent>(OnMatchComplete);
        Privador.EventManager.Instance.RemoveListener<Privador.GameEvents.PlayerOutEvent>(OnPlayerOut);
        Privador.EventManager.Instance.RemoveListener<Privador.GameEvents.TeamSessionComplete>(OnTeamSessionComplete);
        Privador.EventManager.Instance.RemoveListener<Privador.GameEvents.TestDayComplete>(OnTestDayComplete);
    }

    /// <summary>
    /// Flags the end of a Test day for IsJustDayCompleted readers and queues SessionOver; the
    /// Test-match rules in AddScreenToShow decide whether the screen is kept.
    /// </summary>
    void OnTestDayComplete(Privador.GameEvents.TestDayComplete eventData)
    {
        isJustDayCompleted = true;
        
        AddScreenToShow(Privador.UI.UIEnums.UIScreenID.SessionOver);
    }

    /// <summary>
    /// Special modes ignore over ends. Otherwise the six counter resets and, unless the over also
    /// ended the team's session, the batsmen swap ends. Story, Series and DailyChallenge show a HUD
    /// over notice and stop there; MultiPlayer shows the notice and picks the first available
    /// bowler; other modes queue BowlerSelection so the user chooses.
    /// </summary>
    void OnOverComplete (Privador.GameEvents.OverCompletedEvent eventData) {
        if (Privador.GameManager.Instance.IsSpecialMode ()) {
			return;
		}
        numSixesInThisOver = 0;
		if (!eventData.IsTeamSessoionCompleted) {
            SessionManager.Instance.SwapBatsmen ();
			if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge) {
				if (HUD.Instance) {
					HUD.Instance.ShowStoryModeOverComplete ();
				}
                return;
			}
			else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
				if (HUD.Instance) {
					HUD.Instance.ShowStoryModeOverComplete ();
				}
				OnBowlerSelected (SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Bowling) [0]);
			}
			else {
				AddScreenToShow (Privador.UI.UIEnums.UIScreenID.BowlerSelection);
            }
		}
	}

	/// <summary>
	/// Clears queued screens first so only the result screen remains; a GameOver or
	/// ChallengeComplete already in the queue would make AddScreenToShow drop the new one. Each
	/// mode sets GameCompleteType and queues GameOver. A null current challenge returns early,
	/// which also skips the tournament record and achievement checks below.
	/// </summary>
	void OnMatchComplete (Privador.GameEvents.MatchCompletedEvent eventData) {

	    numSixesInThisOver = 0;
	    _screensToDisplay.Clear ();
	    if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Challenge || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayerChallenge) {
	        // Without a ChallengeManager nothing is queued, but the checks below still run.
	        if (ChallengeManager.Instance) {
	            Challenge challenge = ChallengeManager.Instance.currentChallenge;
	            if (challenge == null) {
	                return;
	            }
                GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.ChallengeCompleted;
	            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
	        }
	    } else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story) {
	        Challenge challenge = StoryModeManager.Instance.currentStoryChallenge;
	        if (challenge == null) {
	            return;
	        }

	        // Index Count-1 is the last story challenge: with 5 challenges, index 4 gives
	        // StoryModeCompleted and indexes 0 to 3 give StoryModeChallengeCompleted.
	        if (StoryModeManager.Instance.StoryModeCurrentIndex == StoryModeManager.Instance.storyModeChallenges.Count - 1) {
                GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.StoryModeCompleted;
            }
	        else {
                GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.StoryModeChallengeCompleted;
	        }

	        AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);

	    }
	    else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
	       
	        Challenge challenge = SeriesModeManager.Instance.currentSeriesChallenges;

	        if (challenge == null) {
	            return;
	        }

	        // ChallengeFriend and ContestTask series set no completion type and queue no screen
	        // here.
	        if (SeriesModeManager.Instance.CurrentSeries.seriesName == SeriesModeConfig.SeriesName.ChallengeFriend) {
	        }
	        else if (SeriesModeManager.Instance.CurrentSeries.seriesName == SeriesModeConfig.SeriesName.ContestTask) {
	        }
	        else {
	            if (SeriesModeManager.Instance.SeriesModeCurrentIndex == SeriesModeManager.Instance.TotalSeriesChallanges() - 1) {
                    GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.SeriesModeCompleted;
	            }
	            else {
                    GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.SeriesModeChallengeCompleted;
	            }
	            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
	        }
	    } else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge) {
	        Challenge challenge = DailyTaskManager.Instance.currentTask;
	        if (challenge == null) {
	            return;
	        }
            GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.DailyChallengeCompleted;
	        AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
            // DailyChallenge also moves straight to the umpire state after queuing GameOver.
            SetStateTo(InGameStateType.IGS_Umpire);
        }
     
	    else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Tournament) {
                // Stages other than League and Finals give TournamentMatchComplete; League and
                // Finals give TournamentComplete.
                if (WorldCup.Instance.CurrentState != WorldCup.Stage.League && WorldCup.Instance.CurrentState != WorldCup.Stage.Finals) {
                    GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.TournamentMatchComplete;
                    AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
                }
                else {
                GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.TournamentComplete;

                    AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
                }
        }
		else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch) {

            GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.TestMatchComplete;
            ScreensToDisplay.Clear();
            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
		}
		else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
            GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.MultiplayerModeCompleted;
            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
		}
        else if (Privador.GameManager.Instance.IsSpecialMode())
        {
            GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.TimerModeComplete;
            AddScreenToShow(Privador.UI.UIEnums.UIScreenID.GameOver);
            // Special modes, like DailyChallenge, move to the umpire state after queuing GameOver.
            SetStateTo(InGameStateType.IGS_Umpire);
        }
        else {
            GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.ExhibitionMatchComplete;
            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.GameOver);
        }

        // Records the tournament result once, with the winner's side passed false and the loser's
        // true as the last argument.
        if (!onMatchComplateFlag && Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Tournament)
        {
            WorldCup.MatchResult matchResult = new WorldCup.MatchResult();
            matchResult.SetWinnerDetails(eventData.winningTeam, eventData.winnerScore, eventData.winnerWicketsCount, eventData.winnersBallsPlayed, false);
            matchResult.SetLooserDetails(eventData.loosingTeam, eventData.looserScore, eventData.looserWicketsCount, eventData.looserBallsPlayed, true);
            worldCupMatchResult = matchResult;
            onMatchComplateFlag = true;
        }

        // The Rock_solid achievement fires when TeamA wins without losing a wicket.
        if (Privador.GameManager.Instance.TeamA == eventData.winningTeam && eventData.winnerWicketsCount == 0)
        {
            PluginController.CallAchivementID(Privador.GameConsts.Enums.AchievementNames.Rock_solid, false);
        }

        // The half-century check runs only while the current batsman is human.
        if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
        {
            CheckPlayerScoredFifty();
        }
    }

    /// <summary>
    /// Takes TeamA's player list from whichever side it is on and counts players whose RunsScored
    /// is above 50; exactly 50 does not count. Two or more such players unlock
    /// Two_is_better_than_one, except in Story mode. If TeamA is on neither side the list stays
    /// empty and nothing fires.
    /// </summary>
    void CheckPlayerScoredFifty()
    {
        List<int> _players = new List<int>();
        if (SessionManager.Instance.GetCurrentBattingTeam() == Privador.GameManager.Instance.TeamA)
        {
            _players = SessionManager.Instance.GetTeamPlayersList(Privador.GameConsts.Enums.SessionType.Batting);
        }
        else if (SessionManager.Instance.GetCurrentBowlingTeam() == Privador.GameManager.Instance.TeamA)
        {
            _players = SessionManager.Instance.GetTeamPlayersList(Privador.GameConsts.Enums.SessionType.Bowling);
        }
        int halfCenturyCount = 0;
        foreach (int id in _players)
        {
            Sessions.PlayerSession psession = SessionManager.Instance.GetPlayerSession(id);
            if (psession != null && psession.RunsScored > 50)
                halfCenturyCount++;
        }
        if (halfCenturyCount > 1 && Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.Story)
        {
            PluginController.CallAchivementID(Privador.GameConsts.Enums.AchievementNames.Two_is_better_than_one, false);
            Debug.Log("FiftyAchive");
        }
    }

    /// <summary>
    /// Special, Story, DailyChallenge and Series modes do nothing here on a dismissal. MultiPlayer
    /// passes the session's current striker and runner IDs back through OnBatsmanSelected, with the
    /// ValidateBatsman results only logged. Other modes queue the ScoreCard screen.
    /// </summary>
    void OnPlayerOut (Privador.GameEvents.PlayerOutEvent eventData) {
        if (Privador.GameManager.Instance.IsSpecialMode () || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Story || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.DailyChallenge || Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Series) {
			return;
		}
		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
			int reqOne = ValidateBatsman (SessionManager.Instance.ActiveBatsmanID);
			int reqTwo = ValidateBatsman (SessionManager.Instance.RunnerBatsmanID);
			Debug.Log ("BatsmAN : " + reqOne + ", Runner :" + reqTwo);
			OnBatsmanSelected (SessionManager.Instance.ActiveBatsmanID, SessionManager.Instance.RunnerBatsmanID, 0, 0);
		}
		else {
            AddScreenToShow (Privador.UI.UIEnums.UIScreenID.ScoreCard);
		}
	}

	/// <summary>
	/// Clears the queue and, unless a Test match is already on the GameOver screen, queues
	/// SessionOver. MultiPlayer goes to the umpire state; TestMatch moves to IGS_UI after 0.2 s
	/// through Invoke.
	/// </summary>
	void OnTeamSessionComplete(Privador.GameEvents.TeamSessionComplete evetData) {
		_screensToDisplay.Clear ();
		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch && Privador.UI.UIScreenManager.Instance.currentScreen == Privador.UI.UIEnums.UIScreenID.GameOver) {
			return;
		}
        AddScreenToShow (Privador.UI.UIEnums.UIScreenID.SessionOver);
		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer) {
			SetStateTo (InGameStateType.IGS_Umpire);
		}
		else if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch) {
			Invoke ("SwitchStateInNextFrame", 0.2f);
		}
	}

	/// <summary>
	/// Sets IGS_UI at once; any delay comes from callers that use Invoke.
	/// </summary>
	void SwitchStateInNextFrame () {
		SetStateTo (InGameStateType.IGS_UI);
	}

	public void ClearScreens() {
        if (_screensToDisplay != null)
        {
            _screensToDisplay.Clear();
        }
    }

    /// <summary>
    /// Test-match rules come first: while SessionOver is queued only GameOver is accepted, once
    /// GameOver is queued nothing is, and adding SessionOver or GameOver clears the queue so it
    /// shows alone. Example: a queue of {SessionOver} given GameOver passes both checks, is
    /// cleared, and ends as {GameOver}. In every mode a queued GameOver or ChallengeComplete blocks
    /// further screens, and a screen already queued keeps its first disablePrevScreen flag.
    /// </summary>
    public void AddScreenToShow(Privador.UI.UIEnums.UIScreenID screenID , bool disablePrevScreen = true) {
        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch) {
			if (_screensToDisplay.ContainsKey (Privador.UI.UIEnums.UIScreenID.SessionOver) && screenID != Privador.UI.UIEnums.UIScreenID.GameOver) {
				return;
			}
			else if (_screensToDisplay.ContainsKey (Privador.UI.UIEnums.UIScreenID.GameOver)) {
				return;
			}

			if (screenID == Privador.UI.UIEnums.UIScreenID.SessionOver || screenID == Privador.UI.UIEnums.UIScreenID.GameOver) {
				_screensToDisplay.Clear ();
			}
		}

		if (_screensToDisplay.ContainsKey (Privador.UI.UIEnums.UIScreenID.GameOver) || _screensToDisplay.ContainsKey (Privador.UI.UIEnums.UIScreenID.ChallengeComplete)) {
			return;
		}

		if (!_screensToDisplay.ContainsKey (screenID)) {
			_screensToDisplay.Add (screenID, disablePrevScreen);
		}
    }

    /// <summary>
    /// Starts SetToDefaults by name, so StopCoroutine with the same string can stop it.
    /// </summary>
    public void ResetToDefaults (bool isImmediate = false) {
        StartCoroutine ("SetToDefaults", isImmediate);
    }

    IEnumerator SetToDefaults (bool isImmediate = false) {
		// Without isImmediate the reset waits for the end of the current frame.
		if (!isImmediate) {
			yield return new WaitForEndOfFrame ();
		}
		// Stops the camera following the ball, re-arms the tournament record guard, hides the run
		// button and then enters the fielder celebration state.
		CameraManager.Instance.FollowBall = null;
		onMatchComplateFlag = false;
        HUD.Instance.EnableRunButton(false);
        SetStateTo(InGameStateType.IGS_FielderCelebrations);
        
    }

	/// <summary>
	/// Fills a selection list from the bowling team. Each GetTeamInfo entry is an
	/// underscore-separated string whose first field is the player ID; the remaining fields become
	/// display columns, with column 0 replaced by the player's name. Rows are interactive only when
	/// the bowler is human-controlled and the player is still available to bowl.
	/// </summary>
	public void UpdateBowlerSelectionScreen (ListItem list) {
		var bowlerIds = SessionManager.Instance.GetTeamInfo (Privador.GameConsts.Enums.SessionType.Bowling);
		var bowlablePlayers = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Bowling);
        // Shuffling makes the preselected bowler a random available one, or -1 when none remain,
        // which matches no row.
        GlobalHelper.Shuffle<int>(bowlablePlayers);
        var activeItems = new List<int> { bowlablePlayers.Count > 0 ? bowlablePlayers[0] : -1 };
		list.SetSelectedItems (activeItems.ToArray ());
		for (int i = 0; i < bowlerIds.Count; i++) {
			var props = bowlerIds [i].Split ('_');
			var displayProps = new string[props.Length - 1];
            var player = DataManager.Instance.GetPlayerData(int.Parse(props[0]));
            for (int j = 0; j < displayProps.Length; j++) {
				displayProps [j] = props [j + 1];
                displayProps[0] = player.GetName();
                // Column 10 holds the bowling style and is replaced by a localized label.
                // MediumPace is tested before Pace because a MediumPace string also contains Pace;
                // unknown styles are logged and shown as medium pacer.
                if (j == 10)
                {
                    if (displayProps[j].Contains("MediumPace"))
                    {
                        displayProps[j] = TextUtils.Get(Locale.MEDIUM_PACER);
                    }
                    else if (displayProps[j].Contains("Pace"))
                    {
                        displayProps[j] = TextUtils.Get(Locale.PACER);
                    }
                    else if (displayProps[j].Contains("OffSpin"))
                    {
                        displayProps[j] = TextUtils.Get(Locale.OFF_SPINNER);
                    }
                    else if (displayProps[j].Contains("LegSpin"))
                    {
                        displayProps[j] = TextUtils.Get(Locale.LEG_SPINNER);
                    }
                    else {
                        Debug.Log("Bowler type is like this..... " + displayProps[j]);
                        displayProps[j] = TextUtils.Get(Locale.MEDIUM_PACER);
                    }
                }
			}
            // The star rating becomes three icons with one, two or three lit; a rating outside
            // these cases adds no stars.
            var  star = Privador.GameManager.Instance.GetStarsByRating(player.bowlingParam1); 
			switch (star) {
			case Privador.GameConsts.Enums.StarType.OneStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, false, false });
				break;
			case Privador.GameConsts.Enums.StarType.TwoStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, false });
				break;
			case Privador.GameConsts.Enums.StarType.ThreeStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, true });
				break;
			}
			list.AddItem (
				props [0],
				displayProps,
				!PlayerManagement.Instance.currentBowler.IsAIPlayer () && bowlablePlayers.Contains (int.Parse (props [0])),
				activeItems.Contains (int.Parse (props [0])));
		}
		list.Refresh ();

		// Overs bowled arrive as a string and are parsed and rounded, e.g. "4.3" gives 4. An
		// interstitial ad shows from 2 overs on, except in the listed modes, when the session
		// ended by watching a video, or when the rounded count equals the match's total overs.
		int overs = Mathf.RoundToInt (float.Parse (SessionManager.Instance.GetTotalOversBowled ()));
		if (overs >= 2 && 
            Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.TestMatch && 
            Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.MultiPlayer && 
            Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.Story && 
            Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.DailyChallenge && 
            Privador.GameManager.Instance.GameMode != Privador.GameConsts.Enums.GameMode.Series && 
            !SessionManager.Instance.IsSessionCompletedByWatchingVideo &&
            Privador.GameManager.Instance.numberOfOvers != overs) {
			PluginManager.AdManager.Instance.ShowInterstitial ();
		}
	}

    public void UpdateBatsmanSelectionScreen (ListItem list) {
        
		// A batsman whose batting is done becomes -1 through ValidateBatsman, which matches no
		// row, so only batsmen still batting are marked selected.
		var activeItems = new List<int> { ValidateBatsman (SessionManager.Instance.ActiveBatsmanID), ValidateBatsman (SessionManager.Instance.RunnerBatsmanID) };
		list.SetSelectedItems (activeItems.ToArray ());

        var availableItems = SessionManager.Instance.GetTeamInfo(Privador.GameConsts.Enums.SessionType.Batting);
		var activablePlayers = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting);
		for (int i = 0; i < availableItems.Count; i++) {
			var props = availableItems [i].Split ('_');
			var displayProps = new string[props.Length - 1];
			for (int j = 0; j < displayProps.Length; j++) {
				displayProps [j] = props [j + 1];
			}
            var player = DataManager.Instance.GetPlayerData (int.Parse (props [0]));
            displayProps[0] = player.GetName();
            // In this branch a wicket keeper maps to properties {0, 1} and any type without a
            // case, batsmen included, to {0}. Later rows use the second switch, where a wicket
            // keeper gets {0, 2} and a type without a case gets none.
            if (!captainIcon) {
                captainIcon = true;
                switch (player.playerType) {
                    case Privador.GameConsts.Enums.PlayerType.AllRounder:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                    case Privador.GameConsts.Enums.PlayerType.Bowler:
                    list.AddProperties(new int[] { 1 });
                    break;
                    case Privador.GameConsts.Enums.PlayerType.WicketKeeper:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                    default:
                    list.AddProperties(new int[] { 0 });
                    break;
                }
            }
            else{
                switch (player.playerType) {
                    case Privador.GameConsts.Enums.PlayerType.AllRounder:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                    case Privador.GameConsts.Enums.PlayerType.BatsMan:
                    list.AddProperties(new int[] { 0 });
                    break;
                    case Privador.GameConsts.Enums.PlayerType.Bowler:
                    list.AddProperties(new int[] { 1 });
                    break;
                    case Privador.GameConsts.Enums.PlayerType.WicketKeeper:
                    list.AddProperties(new int[] { 0, 2});
                    break;
                }
            }
			// Stars come from battingParam1 here; a rating with no case adds no stars.
			var  star = Privador.GameManager.Instance.GetStarsByRating (player.battingParam1);
			switch (star) {
			case Privador.GameConsts.Enums.StarType.OneStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, false, false });
				break;
			case Privador.GameConsts.Enums.StarType.TwoStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, false });
				break;
			case Privador.GameConsts.Enums.StarType.ThreeStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, true });
				break;
			}

            // A row can be tapped only when the batsman is human-controlled and the player is
            // still available to bat.
            var isInteractalbe = !PlayerManagement.Instance.currentBatsman.IsAIPlayer() && activablePlayers.Contains (int.Parse (props [0]));
            var isActive = activeItems.Contains(int.Parse (props [0]));
            Debug.Log("[INGAMEMANAGER] - On batsmanselected - " + props [0] + " IsInteractable : " + isInteractalbe + " IsActive : " + isActive);
            list.AddItem (
				props [0],
				displayProps,
                isInteractalbe,
                isActive);
		}
		list.Refresh ();
	}

	/// <summary>
	/// Builds the session batsman list in the same row format as UpdateBatsmanSelectionScreen, but
	/// without calling SetSelectedItems; the striker and runner are still flagged active row by
	/// row.
	/// </summary>
	public void UpdateSessionBatsmanScreen (ListItem list) {
		var activeItems = new List<int> { ValidateBatsman (SessionManager.Instance.ActiveBatsmanID), ValidateBatsman (SessionManager.Instance.RunnerBatsmanID) };

		var availableItems = SessionManager.Instance.GetTeamInfo (Privador.GameConsts.Enums.SessionType.Batting);
		var activablePlayers = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Batting);
		for (int i = 0; i < availableItems.Count; i++) {
			var props = availableItems [i].Split ('_');
			var displayProps = new string[props.Length - 1];
			for (int j = 0; j < displayProps.Length; j++) {
				displayProps [j] = props [j + 1];
			}
			var player = DataManager.Instance.GetPlayerData (int.Parse (props [0]));
            displayProps[0] = player.GetName();
            // This first-row switch lists BatsMan explicitly and has no default, so a type without
            // a case gets no properties in either branch.
            if (!captainIcon) {
                captainIcon = true;
                switch (player.playerType) {
                case Privador.GameConsts.Enums.PlayerType.AllRounder:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.BatsMan:
                    list.AddProperties(new int[] { 0 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.Bowler:
                    list.AddProperties(new int[] { 1 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.WicketKeeper:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                }
            }
            else {
                Debug.Log(player.battingParam1);
                switch (player.playerType) {
                case Privador.GameConsts.Enums.PlayerType.AllRounder:
                    list.AddProperties(new int[] { 0, 1 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.BatsMan:
                    list.AddProperties(new int[] { 0 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.Bowler:
                    list.AddProperties(new int[] { 1 });
                    break;
                case Privador.GameConsts.Enums.PlayerType.WicketKeeper:
                    list.AddProperties(new int[] { 0, 2});
                    break;
                }
            }
			Privador.GameConsts.Enums.StarType star = Privador.GameManager.Instance.GetStarsByRating (player.battingParam1);
			switch (star) {
			case Privador.GameConsts.Enums.StarType.OneStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, false, false });
				break;
			case Privador.GameConsts.Enums.StarType.TwoStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, false });
				break;
			case Privador.GameConsts.Enums.StarType.ThreeStar:
				list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, true });
				break;
			}
			list.AddItem (
				props [0],
                displayProps,
                !PlayerManagement.Instance.currentBatsman.IsAIPlayer() && activablePlayers.Contains (int.Parse (props [0])),
			    activeItems.Contains (int.Parse (props [0])));
		}
		list.Refresh ();
	}

	/// <summary>
	/// Same row format as the bowler selection list, but without shuffling, so the first available
	/// bowler is marked active; there is no style label, no SetSelectedItems call and no ad, and an
	/// unrecognised rating falls back to one star.
	/// </summary>
	public void UpdateSessionBowlerScreen (ListItem list) {
		var bowlerIds = SessionManager.Instance.GetTeamInfo (Privador.GameConsts.Enums.SessionType.Bowling);
		var bowlablePlayers = SessionManager.Instance.GetAvailablePlayers (Privador.GameConsts.Enums.SessionType.Bowling);
		var activeItems = new List<int> { bowlablePlayers.Count > 0 ? bowlablePlayers [0] : -1 };
		for (int i = 0; i < bowlerIds.Count; i++) {
			var props = bowlerIds [i].Split ('_');
			var displayProps = new string[props.Length - 1];
            var player = DataManager.Instance.GetPlayerData (int.Parse (props [0]));
            for (int j = 0; j < displayProps.Length; j++) {
				displayProps [j] = props [j + 1];
			}
            var star = Privador.GameManager.Instance.GetStarsByRating(player.bowlingParam1);
            displayProps[0] = player.GetName();
            switch (star) {
    case Privador.GameConsts.Enums.StarType.OneStar:
					list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, false, false });
					break;
				case Privador.GameConsts.Enums.StarType.TwoStar:
					list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, false });
					break;
				case Privador.GameConsts.Enums.StarType.ThreeStar:
					list.Addstar (new int[]{ 0, 1, 2 }, new bool[]{ true, true, true });
					break;
                default:
                    list.Addstar(new int[] { 0,1,2 }, new bool[] { true, false, false});
                    break;
				}

			list.AddItem (
				props [0],
				displayProps,
				!PlayerManagement.Instance.currentBowler.IsAIPlayer () && bowlablePlayers.Contains (int.Parse (props [0])),
				activeItems.Contains (int.Parse (props [0])));
		}
		list.Refresh ();
	}

	/// <summary>
	/// Sets preset runs on each batsman whose batting session is still open, and NextTarget as the
	/// next multiple of 50 above them: integer division gives 73/50 = 1, so 1*50+50 = 100; 0 runs
	/// gives 50 and 50 runs gives 100.
	/// </summary>
	public void OnBatsmanSelected (int batsmanid, int runnerid, int playerScore = 0, int runnerScore = 0) {
        Debug.Log("[OnBatsManSelected] - Batsman ID : " + batsmanid);
        Debug.Log("[OnBatsManSelected] - Runner ID : " + runnerid);
        isShowPlayerIntro = 0;

        Sessions.PlayerSession firstBatsman = SessionManager.Instance.GetPlayerSession(batsmanid);
        Sessions.PlayerSession secondBatsman = SessionManager.Instance.GetPlayerSession(runnerid);
        if (firstBatsman != null && firstBatsman.IsSessionAvailable(Privador.GameConsts.Enums.SessionType.Batting))
        {
            firstBatsman.RunsScored = playerScore;
            firstBatsman.NextTarget = Mathf.FloorToInt((playerScore / 50)) * 50 + 50;
            isShowPlayerIntro = 1;
        }    
        if (secondBatsman != null && secondBatsman.IsSessionAvailable(Privador.GameConsts.Enums.SessionType.Batting))
        {
            secondBatsman.RunsScored = runnerScore;
            secondBatsman.NextTarget = Mathf.FloorToInt((runnerScore / 50)) * 50 + 50;
            if (isShowPlayerIntro == 1)
            {
                isShowPlayerIntro = 3;
            }
            else
            {
                isShowPlayerIntro = 2;
            }
        }

        // The new pair is stored before AssignBatsmanProperties runs, so the properties and the AI
        // check below refer to these IDs.
        SessionManager.Instance.SetActiveBatsmanIDs (batsmanid, runnerid);
		PlayerManagement.Instance.AssignBatsmanProperties ();

		// No player intro in MultiPlayer or when the AI bats.
		if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer || PlayerManagement.Instance.currentBatsman.IsAIPlayer ()) {
			isShowPlayerIntro = 0;
		}
		ShowNextInGameScreen ();
	}

	/// <summary>
	/// Stores the bowler ID and assigns that bowler's properties before the bowling parameters are
	/// read from currentBowler, so the order of these calls must stay.
	/// </summary>
	public void OnBowlerSelected (int bowlerId) {
		SessionManager.Instance.SetActiveBowlerID (bowlerId);
		PlayerManagement.Instance.AssignBowlingProperties ();
		GameMechanics.Instance.SetBowlingParameters (PlayerManagement.Instance.currentBowler.Properties.bowlingStyle);
		ShowNextInGameScreen ();
	}

	/// <summary>
	/// Outside IGS_UI this does nothing, so a selection made in another state only updates the
	/// session.
	/// </summary>
	public void ShowNextInGameScreen () {
		if (CurrentState == InGameStateType.IGS_UI) {
            InGameStateImp.IGS_UI uInterface = (InGameStateImp.IGS_UI)_InGameMachine.CurrentState;
            if(uInterface != null)
                 uInterface.Next ();
		}
	}

    /// <summary>
	/// Validates the player for the active batsman.
	/// </summary>
	/// <returns>The active batsman.</returns>
	/// <param name="playerID">Player I.</param>
	int ValidateBatsman (int playerID) {
		// A batsman whose batting is done gives -1, which no list row ID matches, so that batsman
		// is not shown as active.
		bool isBattingDone = SessionManager.Instance.IsPlayerBattibgSessionDone (playerID);
		if (isBattingDone) {
			return -1;
		}else {
			return playerID;
		}
	}

    /// <summary>
    /// A user still in the world cup goes to the next match in a random stadium; otherwise the
    /// knockout result is shown on the GameOver screen.
    /// </summary>
    public void CheckTournamentEnd()
    {
        if (WorldCup.Instance.IsUserInWorldCup())
        {
            Privador.GameManager.Instance.LoadLevel(Privador.GameManager.Instance.GetRandomStadium());
        }
        else
        {
            InGameManager.Instance.GameCompleteType = Privador.GameConsts.Enums.GameCompleteType.TournamentKnockOut;
            Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.GameOver, true);
        }
    }

    #region Fielders Methods

    void ResetFielders () {
	}


    #endregion

    /// <summary>
    /// Wraps isFielderCelebrating, which starts false; nothing in this class sets it besides this
    /// setter.
    /// </summary>
    public bool CanFielderCelebrate {
        get { return isFielderCelebrating; }
        set { isFielderCelebrating = value; }
    }

    /// <summary>
    /// Steps the state machine first; then in MultiPlayer it stops the network client when this
    /// client is disconnected or the opponent's status is NONE or disconnected, unless the GameOver
    /// screen is already showing.
    /// </summary>
    void Update()
    {
        if (_InGameMachine != null)
        {
            _InGameMachine.Update();
        }

        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.MultiPlayer)
        {
            if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.DISCONNECTED || NetworkEventManager.Instance.OpponentStatus == NetworkEventManager.NetEvent.NONE ||
                  NetworkEventManager.Instance.OpponentStatus == NetworkEventManager.NetEvent.DISCONNECTED)
            {
                if (Privador.UI.UIScreenManager.Instance.currentScreen != Privador.UI.UIEnums.UIScreenID.GameOver)
                {
                    NetworkEventManager.Instance.StopClient(true);
                }
            }
        }

        // Mirrors the machine state for the inspector, then ticks the timer only while time is
        // left and StartTimer is set.
        _curentState = (InGameManager.InGameStateType)(int)_InGameMachine.StateID;
        if (_elapsedTime > 0 && StartTimer)
            UpdateTimer();
    }

    /// <summary>
    /// Finds the child named CelebCamHolder under the camera manager once and caches it, then
    /// parents it to the selected player and enables its Animator.
    /// </summary>
    public void SetFielderCelebrationCamera() 
    {
        if (!celebrationCamHolder)
        {
            celebrationCamHolder = GlobalHelper.FindChildGameObject(CameraManager.Instance.transform,"CelebCamHolder",true);
        }
        celebrationCamHolder.transform.SetParent(PlayerManagement.Instance.SelectedPlayer.transform);
        celebrationCamHolder.GetComponent<Animator>().enabled = true;
    }

    public GameObject CelebrationCamHolder { get { return celebrationCamHolder; } }


    /// <summary>
    /// _curentState is written here too, so the inspector mirror changes before the next Update.
    /// </summary>
    public void SetStateTo (InGameStateType state) {
		_InGameMachine.ChangeState ((uint)state);
        _curentState = state;
    }

    public void GotoPrevState()
    {
        _InGameMachine.ChangeState(_InGameMachine.PreviousState);
        _curentState = (InGameStateType)_InGameMachine.PreviousState;
    }

    /// <summary>
    /// CancelInvoke with no arguments drops every pending Invoke on this component, including a
    /// pending StopLoading or SwitchStateInNextFrame, before SetRunoutCamera is scheduled after
    /// waitTtime seconds. For the game type checked here nothing is scheduled, but the cancel still
    /// happens.
    /// </summary>
    public void SetCameraToRunout(float waitTtime)
    {
        CancelInvoke();
        if (Privador.GameManager.Instance.ProjectSettings.gameType != ProjectConfiguration.GameType.Ralvozo)
        {
            Invoke("SetRunoutCamera", waitTtime);
        }
    }

    /// <summary>
    /// Registers thirteen state objects, each given this manager. Enum values with no class here,
    /// such as IGS_Default, IGS_WagonWheel and IGS_OverCompleted, have no state in this machine.
    /// </summary>
    void RegisterStates () {
		_InGameMachine = new StateMachine ();
		_InGameMachine.AddState (new InGameStateImp.IGS_Initial (this));
        _InGameMachine.AddState(new InGameStateImp.IGS_StadiumIntro(this));
        _InGameMachine.AddState( new InGameStateImp.IGS_Toss (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_GamePlay (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_Umpire (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_UI (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_CutScene (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_Cheerleaders (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_PlayerExit (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_ThirdUmpire (this));
		_InGameMachine.AddState (new InGameStateImp.IGS_FielderCelebrations (this));
        _InGameMachine.AddState(new InGameStateImp.IGS_PlayerIntro(this));
        _InGameMachine.AddState (new InGameStateImp.IGS_Replay (this));
    }
  
    /// <summary>
    /// Switches to the runout camera only when the bowler is neither idle before bowling nor
    /// releasing the ball.
    /// </summary>
    void SetRunoutCamera () {
		if (PlayerManagement.Instance.currentBowler.CurrentPlayerAction != MyPlayer.PlayerAction.PA_BowlingIdle && PlayerManagement.Instance.currentBowler.CurrentPlayerAction != MyPlayer.PlayerAction.PA_ReleaseBall) {
			CameraManager.Instance.SetCamStateTo (Privador.GameConsts.Enums.CameraStates.Runout);
		}
	}

    /// <summary>
    /// Extends both the local countdown and the global time limit by the same number of seconds,
    /// then blinks the HUD timer and shows the added time.
    /// </summary>
    public void AddTime(float time) {
        _elapsedTime += time;
        Privador.GameManager.Instance.timerModeCurrentTimeLimit += time;
        HUD.Instance.BlinkTimer();
        HUD.Instance.ShowAddedTime(time);
    }

    /// <summary>
    /// Counts down at half speed when the player is top of the leaderboard, more than 20 seconds
    /// remain and difficulty is Hard: with 30 s left, one second of frames removes 0.5 s. Otherwise
    /// time drops at real speed. At zero or below StartTimer is cleared, so EndTimerMode starts
    /// only once.
    /// </summary>
    void UpdateTimer() {
		// Inroducing the diffuclty into play here
		if (StartTimer) {
			_elapsedTime -= Time.deltaTime * (isTopInLeaderboards && _elapsedTime > 20 && Privador.GameManager.Instance.GameDifficulty == Privador.GameConsts.Enums.GameDiffulty.Hard ? 0.5f : 1.0f);
            if (HUD.Instance)
            {
                HUD.Instance.UpdateTimer(_elapsedTime);
            }
			
			CheckForIPLContestEnd ();
			if (_elapsedTime <= 0) {
				StartTimer = false;
				StartCoroutine (EndTimerMode ());
			
			}
		}
	}

    void CheckForIPLContestEnd() {
    }

    /// <summary>
    /// Shows the end text for three seconds. Dominator opens a revive window instead of ending;
    /// other modes reset the global timer and queue a MatchCompletedEvent carrying only the batting
    /// team's score, which reaches OnMatchComplete through the EventManager.
    /// </summary>
    IEnumerator EndTimerMode(string displayText = "TIME UP!")
    {
      
        HUD.Instance.DisplayCountDownTime(displayText);
       
        yield return new WaitForSeconds(3);
       
        if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.Dominator) {
            HUD.Instance.EnableDominatorReviveWindow(true);
        }
        else {
            Privador.GameManager.Instance.ResetTimerModeTime();
            Privador.GameEvents.MatchCompletedEvent ev = new Privador.GameEvents.MatchCompletedEvent();
            ev.winnerScore = SessionManager.Instance.GetCurrentBattingTeamScore();
            Privador.EventManager.Instance.QueueEvent(ev);
        }

    }

    #region Special Mode

 

    /// <summary>
    /// Counts from secs down to -1. While above zero it shows the seconds rounded up, e.g. 2.4
    /// shows 3; for the last second, from 0 to -1, it shows GO! and calls PlayAudio(21) on each
    /// frame. Afterwards StartTimer lets Update tick the match timer and the display is cleared.
    /// </summary>
    IEnumerator StartCount (float secs) {
        _isCountDownStarted = true;
        GameMechanics.Instance.EnableTimerModeElements(true);
        float _timer = secs;
        while (_timer > -1) {
            _timer -= Time.deltaTime;
            if (HUD.Instance)
            {
                if (_timer <= 0f) {
                    HUD.Instance.DisplayCountDownTime("GO!");
                    GameMechanics.Instance.PlayAudio(21);
                }
                else {
                    HUD.Instance.DisplayCountDownTime(Mathf.CeilToInt(_timer).ToString("0"));
                }
            }
            yield return null;
        }
        StartTimer = true;
        _isCountDownStarted = false;
        HUD.Instance.DisplayCountDownTime(string.Empty);
    }

    /// <summary>
    /// Starts the countdown by name, and only when no countdown is running and the timer has not
    /// started yet.
    /// </summary>
    public void StartCoutnDown(float time)
    {
        if (!_isCountDownStarted && !StartTimer)
        {
            StartCoroutine("StartCount", time);
        }
    }

    #endregion

    #region Consecutive Sixes

    /// <summary>
    /// Balls of the current over in the order they were added, read by GetConsecutiveSixesCount.
    /// </summary>
    List<BallData> currentOver = new List<BallData>();

    /// <summary>
    /// reset clears the over and ignores ballData; otherwise the ball is appended.
    /// </summary>
    public void SetCurrentOverData (BallData ballData, bool reset = false) {
		if (reset) {
			currentOver.Clear ();
		}
		else {
			currentOver.Add (ballData);
		}
	}

	/// <summary>
	/// Counts the run of sixes at the end of the over: a ball that is not a six, or has no ball or
	/// score data, resets the count. Example: 6, 4, 6, 6 gives 2, and 3 if the current shot is
	/// flagged as going for six.
	/// </summary>
	public int GetConsecutiveSixesCount () {
		int count = 0;
		for (int i = 0; i < currentOver.Count; i++) {
			if (currentOver [i] == null || currentOver [i].ScoreInfo == null) {
				Debug.Log ("Hey ball data is NULL");
				count = 0;
			}
			else if (currentOver [i].ScoreInfo.PlayerScored == 6) {
				count++;
			}
			else {
				count = 0;
			}
		}
		if (GameMechanics.Instance.IsGoingForSIX) {
			count++;
		}

		return count;
	}

	#endregion

    #region CheerleaderMethods

    /// <summary>
    /// Enters the player intro state only while isPlayerStatsStateNeeded is set and TeamA is
    /// batting; the HUD's batsmen-out stats are hidden either way.
    /// </summary>
    public void CheckForPlayerIntroState()
    {
        if (isPlayerStatsStateNeeded && SessionManager.Instance.GetCurrentBattingTeam() == Privador.GameManager.Instance.TeamA)
        {
            Instance.SetStateTo(InGameStateType.IGS_Player_Intro);
        }

        HUD.Instance.EnableBatsmenOutIntroStats(false, -1);
    }

    #endregion
}
