/*
 * Manages the on-field cricket players for each delivery: the batsman, runner, bowler, keeper,
 * umpire and tagged fielders, and the single shared Instance other systems reach them through.
 * Awake locates the named child players, and Start builds the fielder arrays and team jersey
 * textures. OnCompleteSequence resets everyone for the next ball, loading player data from the
 * session and applying a fielding preset. During play, Update runs a small state machine that
 * waits for the ball prediction after a hit, miss or deflection, then calls ActivatePlayers and
 * ChoosePlayer to pick which fielder chases the ball and where. Other methods drive umpire
 * signals, celebrations and AI jersey materials.
 */
using static Sessions;
using System;
using System.Collections.Generic;
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;
public class PlayerManagement : MonoBehaviour {
	/// <summary>
	/// Set in Awake and never cleared, so Instance stays null until this component has awoken and
	/// keeps pointing at the last one that did.
	/// </summary>
	static PlayerManagement _instance = null;

	/// <summary>
	/// Named children found in Awake; their identity and stats are swapped each ball by
	/// AssignBatsmanProperties and AssignBowlingProperties rather than the objects being replaced.
	/// </summary>
	private MyPlayer _batsman;
	private MyPlayer _bowler;
	private MyPlayer _keeper;
	private MyPlayer _runner;

	public MyPlayer Runner { get{ return _runner; } }
	private Umpire _umpire;
	[SerializeField]
	private MyPlayer[] _fielders;
    [SerializeField]
    private MyPlayer[] currentPlayers;
    public bool EnableRunButton
    {
        get;set;
    }

	private BallMovement movement;

	/// <summary>
	/// Drives Update: Idle waits for a hit, miss or deflection, Calculate waits for the ball
	/// prediction, WaitForDefelect allows two seconds for a deflection, and None does nothing until
	/// ChangeState is called from outside.
	/// </summary>
	private fState _state;
	/// <summary>
	/// Reused for two purposes: a time offset subtracted from predicted point times in
	/// ChoosePlayer, and the elapsed timer in WaitForDefelect.
	/// </summary>
	private float waiter;
    public  Presets.PresetType CurrentPreset { get { return _presetType; } }

    [SerializeField]
	Presets.PresetType _presetType;


	/// <summary>
	/// Players considered for chasing the ball on this delivery; entries have culling mode turned
	/// on when added and off when OnCompleteSequence clears the list.
	/// </summary>
	private List<MyPlayer> activePlayers;
	/// <summary>
	/// Player chosen to reach the ball; set first in ActivatePlayers as the one nearest the landing
	/// point, possibly replaced in ChoosePlayer, and reset to null each ball.
	/// </summary>
	private MyPlayer selectedPlayer;
    public MyPlayer currentBatsman { get {return _batsman; } }
    public MyPlayer currentBowler { get {return  _bowler; } }
    public MyPlayer keeper { get {return _keeper; } }
    public MyPlayer SelectedPlayer { get {return selectedPlayer; } }
    public MyPlayer[] Fielders { get { return _fielders; } }
	/// <summary>
	/// Batsman position and the ball's horizontal velocity, recorded in ActivatePlayers as the cone
	/// that fielders are tested against.
	/// </summary>
	Vector3 ConePos;
    public static PlayerManagement Instance
    {
        get
        {
            return _instance;
        }
    }
    Vector3 ConeDir;
    /// <summary>
    /// Order matches the star rating slots used in UpdatePlayerRatingUI: batsman 0, runner 1,
    /// bowler 2.
    /// </summary>
    public enum RatingPlayerIndex
    {
        Batsman,
        Runner,
        Bowler,
    }

    public enum fState
    {
        None,
        Idle,
        Calculate,
        WaitForDefelect,
    }
    /// <summary>
    /// Filled by InitStarRating at the end of Start; until then UpdatePlayerRatingUI does nothing.
    /// </summary>
    PlayerRating[] ratings;

    public bool isShowBatsmanInfo;
    private float EstimatedTime;
    private bool isreachable;
    /// <summary>
    /// Uniform scales applied each ball; the batsman's x scale is negated for left-handers in
    /// SetBatsmanPosition.
    /// </summary>
    private float keeperScale = 1f;
    private float batsmanScale = 1f;

    public void ChangeState(fState state)
	{
		_state = state;
	}

	/// <summary>
	/// Batsman's base texture captured in Start and used as the tinting source for every generated
	/// shirt and pant texture.
	/// </summary>
	Texture2D jersyTexture;
    Texture2D teamA_shirtTexture;
    Texture2D teamA_pantTexture;

    Texture2D teamB_shirtTexture;
    Texture2D teamB_pantTexture;


    public Texture2D TeamA_shirtTexture { get{ return teamA_shirtTexture; } }
    public Texture2D TeamA_pantTexture  { get{ return teamA_pantTexture; } }
    public Texture2D TeamB_shirtTexture { get{ return teamB_shirtTexture; } }
    public Texture2D TeamB_pantTexture  { get{ return teamB_pantTexture; } }

    string teamA;
    string teamB;
    public string TeamA{get { return teamA; } }
    public string TeamB { get { return teamB; } }
    public Umpire umpire
    {
        get
        {
            return _umpire;
        }
    }
    void Awake()
	{
		// Runs before any Start, so other components can use Instance and the named players from
		// their own Start.
		_instance = this;
		// Each lookup expects a child with this exact name carrying the component; a missing child
		// makes GetComponent fail here.
		_batsman = GlobalHelper.FindChildGameObject (transform, "Batsman", true).GetComponent<MyPlayer> ();
		_bowler = GlobalHelper.FindChildGameObject (transform, "Bowler", true).GetComponent<MyPlayer> ();
		_keeper= GlobalHelper.FindChildGameObject (transform, "Keeper", true).GetComponent<MyPlayer> ();
		_runner = GlobalHelper.FindChildGameObject (transform, "Runner", true).GetComponent<MyPlayer> ();
		_umpire = GlobalHelper.FindChildGameObject (transform, "Umpire", true).GetComponent<Umpire> ();

    }

    public void OnMSPelrirenSelected(int batsmanId,int runnerId)
    {
    }

    public void AssignBatsmanProperties()
	{
		// Both records are fetched before the special mode check, but the runner's is applied only
		// outside special modes, where the runner is shown.
		DataManager.PlayerData dataBatsman = DataManager.Instance.GetPlayerData (SessionManager.Instance.ActiveBatsmanID);
        DataManager.PlayerData dataRunner = DataManager.Instance.GetPlayerData(SessionManager.Instance.RunnerBatsmanID);
        if (dataBatsman != null) {
			_batsman.PlayerId = SessionManager.Instance.ActiveBatsmanID;
			_batsman.Properties= dataBatsman;
			if(GameManager.Instance.GameMode != GameMode.Dominator)
				UpdatePlayerRatingUI (_batsman);
		}
        if (GameManager.Instance.IsSpecialMode ())
            return;
        if (dataRunner != null) {
			_runner.PlayerId = SessionManager.Instance.RunnerBatsmanID;
			_runner.Properties=dataRunner;
			if(GameManager.Instance.GameMode != GameMode.Dominator)
				UpdatePlayerRatingUI (_runner);
		}
	}

	/// <summary>
	/// Fills up to fieldersCount slots with fielders that are neither the selected player nor
	/// already active; if too few qualify, the trailing slots stay null.
	/// </summary>
	public MyPlayer[] ChooseFielderOtherThanSelected(int fieldersCount)
	{
		MyPlayer[] copiedArray = new MyPlayer[fieldersCount];
		// Starts at 2 to skip the bowler and keeper that Start places in the first two slots of
		// currentPlayers.
		int index=2;

		for (int i = 0, n = index; n < currentPlayers.Length && i < fieldersCount; n++) {
			if(currentPlayers[n] != SelectedPlayer  && !activePlayers.Contains(currentPlayers[n]))
				copiedArray[i++] = currentPlayers[n];
		}

		return copiedArray;	
	}

	public void EnableShadow(bool isEnable)
	{
		keeper.EnableShadow (isEnable);
		foreach(var fielder in Fielders)
			fielder.EnableShadow (isEnable);
	}

	public void ShowAllPlayers(bool isEnabled)
	{
		currentBatsman.gameObject.SetActive( isEnabled); 
		currentBowler.gameObject.SetActive(isEnabled);
		Runner.gameObject.SetActive(isEnabled);
		keeper.gameObject.SetActive(isEnabled);
		
		for(int i=0; i<Fielders.Length; i++)
		{
			Fielders[i].gameObject.SetActive(isEnabled);
			if(isEnabled)
				Fielders[i].SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
		}

		if (isEnabled) {
            currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
            currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
            // The keeper is put through the spawned state before settling into keeping idle.
            keeper.SetStateTo(MyPlayer.PlayerAction.PA_Spawned);
            _runner.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
            keeper.SetStateTo(MyPlayer.PlayerAction.PA_KeepingIdle);
        }
	}

	/// <summary>
	/// Decides whether the batsman or the runner has just reached their next run milestone and, if
	/// so, plays commentary, updates stats, starts the celebration animation and repositions them;
	/// returns true when a celebration happens.
	/// </summary>
	public bool CelebrateBatsmanIfNeeded()
	{
		bool isBatsman = false;
		InGameManager.Instance.isBatsmanCelebration = false;
		// No celebration in special modes or when the batsman is AI controlled, and the
		// celebration flag stays cleared.
		if(GameManager.Instance.IsSpecialMode ()||PlayerManagement.Instance.currentBatsman.IsAIPlayer()) return isBatsman;
		PlayerSession ps;
		isBatsman = false;
		ps=SessionManager.Instance.GetPlayerSession(PlayerManagement.Instance.currentBatsman.PlayerId);
		if (ps != null) {
			// The striker is checked first; isBatsman records that the striker's session was
			// found, and it is flipped to false if the runner's session is checked next.
			InGameManager.Instance.isBatsmanCelebration = ps.IsNextTargetReached();
			isBatsman = true;
		}
		if (!InGameManager.Instance.isBatsmanCelebration) {
			ps = SessionManager.Instance.GetPlayerSession (PlayerManagement.Instance.Runner.PlayerId);
			if (ps != null) {
				InGameManager.Instance.isBatsmanCelebration = ps.IsNextTargetReached ();
				isBatsman = false;
			}
		}
		// ps is the session that was last checked, so it belongs to whichever player triggered the
		// celebration.
		if (InGameManager.Instance.isBatsmanCelebration && ps != null) {
			// Bands are half-open, so 99 runs counts as a fifty and 100 as a hundred; anything at
			// 300 or above falls into the last branch.
			if(ps.RunsScored >= 50 && ps.RunsScored < 100) {
				PlayerStats.TotalNoOf_HalfCenturies++;
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_Fifty,true);
			} else if(ps.RunsScored >= 100 && ps.RunsScored < 150) {
                // Reaching a hundred moves one count from half-centuries to centuries, so each
                // innings adds to only one of the two totals.
                PlayerStats.TotalNoOf_HalfCenturies--;
                PlayerStats.TotalNoOf_Centuries++;
                
                PluginController.CallAchivementID (Privador.GameConsts.Enums.AchievementNames.Centurion, false);
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_Hundred,true);
			} else if(ps.RunsScored >= 150 && ps.RunsScored < 200) {
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_150,true);
			} else if(ps.RunsScored >= 200 && ps.RunsScored < 250) {
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_TwoHundred,true);
			} else if(ps.RunsScored >= 250 && ps.RunsScored < 300) {
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_250,true);
			} else {	//300
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_300,true);
			}
			

			if (isBatsman) {
				if (PlayerManagement.Instance.currentBatsman.PlayerId == GameManager.Instance.ProjectSettings.specificPlayerId) {
                    // The configured special player always uses celebration angle 2.
                    PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetAngle  (2);
				} else {
					// Alternates angle by milestone: 50 runs gives 50/50=1, odd, so 0; 100 gives
					// 2, even, so 1; 150 gives 3, so 0.
					PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetAngle  ((ps.RunsScored/50)%2==0?1:0);
				}
				PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetPlayerState (MyPlayer.PlayerAction.PA_BatsmanCelebration);
			} else {
				if ( PlayerManagement.Instance.Runner.PlayerId == GameManager.Instance.ProjectSettings.specificPlayerId) {
					PlayerManagement.Instance.Runner.PlayerAnimationSys.SetAngle  (2);
				} else {
					PlayerManagement.Instance.Runner.PlayerAnimationSys.SetAngle  ((ps.RunsScored/50)%2==0?1:0);
				}
				PlayerManagement.Instance.Runner.PlayerAnimationSys.SetPlayerState (MyPlayer.PlayerAction.PA_BatsmanCelebration);
			}
			HUD.Instance.EnableBatsmanScore (true, ps.name, ps.RunsScored);

			ParticleManager.Instance.EnableCelebrationParticles (true);
		}
		
		if (InGameManager.Instance.isBatsmanCelebration) { 
			CameraManager.Instance.currentCamera.StartBowlingIdleAnim (5, currentBowler.BowlerCurrentSide);
			// The celebrating player is placed 1.5 units behind the right-hand crease position,
			// facing the umpire.
			Vector3 newPos = SceneData.Instance.GetRightHandBatsmanPos();
			newPos.z -= 1.5f;
            if (isBatsman)
            {
				currentBatsman.transform.position = newPos;
				currentBatsman.transform.LookAt(_umpire.transform.position);
			} else {
				// When the runner celebrates, the batsman takes the runner's spot and the runner
				// moves to the crease spot.
				currentBatsman.transform.position = Runner.transform.position;
				Runner.transform.position = newPos;
				Runner.transform.LookAt(_umpire.transform.position);
			}
		}

		return InGameManager.Instance.isBatsmanCelebration;
	}

    /// <summary>
    /// Maps the player type to a rating slot and skill value, then applies stars for that value;
    /// keeper and fielder types leave index at -1 and are skipped.
    /// </summary>
    void UpdatePlayerRatingUI(MyPlayer player)
	{
		if (ratings != null) {
			int index = -1;
			float rank = 0;
			switch (player.playerType) {
			case MyPlayer.PlayerType.PT_Batsman:
				index = 0;
				rank = player.GetBattingParam ();
				break;
			case MyPlayer.PlayerType.PT_Runner:
				index = 1;
				rank = player.GetBattingParam ();
				break;
			case MyPlayer.PlayerType.PT_Bowler:
				index = 2;
				rank = player.GetBowlingParam ();
				break;
			}
			if (ratings.Length > index && index >= 0) {
				StarType starType = GameManager.Instance.GetStarsByRating (rank);
				ratings [index].ApplyStarRating (player, starType);
			}
		}
	}

	/// <summary>
	/// Spreads the bowling team across the bowler, keeper and fielder slots in the order the
	/// session lists the players.
	/// </summary>
	public void AssignBowlingProperties()
	{
		if (GameManager.Instance.IsSpecialMode ())
			return;
		Nation _team = SessionManager.Instance.GetCurrentBowlingTeam ();
		if (_team == Nation.None)
			return;
		List<int> ids = SessionManager.Instance.GetAllTeamPlayers (SessionType.Bowling);
		if (ids != null) {
			int indexMarker=0;
			// A running count of bowlers seen so far in the list, not the team total, so the
			// keeper fallback below sees only those already counted.
			int bCount = 0;
			bool _isWiketkeeperSpawned = false;
			for (int i = 0; i < ids.Count; i++) {
				
				DataManager.PlayerData data = DataManager.Instance.GetPlayerData (ids [i]);
				if (data.IsBowler ()) {
					bCount++;
				}
				if (ids [i] == SessionManager.Instance.ActiveBowlerID) {
					// During the stumping tutorial a fixed tutorial bowler's data and id replace
					// the session's active bowler.
					if (TutorialManager.Instance.IsTutorialActive () && TutorialManager.Instance.currentState == TutorialStates.Stumping) {
						int tutorialBowlerId = 351;
						DataManager.PlayerData tutorialBowlerData = DataManager.Instance.GetPlayerData (tutorialBowlerId);
						Instance.currentBowler.Properties = tutorialBowlerData;
						_bowler.Properties = tutorialBowlerData;
						_bowler.PlayerId = tutorialBowlerId;
					} else {
						_bowler.Properties = data;
						_bowler.PlayerId = ids [i];
					}
					if(GameManager.Instance.GameMode != GameMode.Dominator)
						UpdatePlayerRatingUI (_bowler);
				}
				else if (data.playerType == Privador.GameConsts.Enums.PlayerType.WicketKeeper && !_isWiketkeeperSpawned)
				{
					_keeper.Properties = data;
					_keeper.PlayerId = ids[i];
					_isWiketkeeperSpawned = true;
				}
				else {
					
					// Fielder slots are filled in list order; once they are full, extra players
					// can only become the keeper.
					if (_fielders.Length > indexMarker) {
						_fielders [indexMarker].PlayerId = ids [i];
						_fielders [indexMarker++].Properties = data;
						
					} else if (_keeper.PlayerId == 0) {
						// The extra player becomes keeper directly if not a bowler, or if more
						// than 9 bowlers have been counted and this one's first bowling stat is
						// below 30.
						if(!data.IsBowler () || (bCount > 9 && data.bowlingParam1<30)){
							_keeper.Properties = data;
							_keeper.PlayerId = ids [i];	
						}else{
							float breakCoef = 30; 
							// Otherwise swaps in a fielder who qualifies as keeper and gives the
							// fielder slot to the extra player; each failed pass relaxes the
							// bowling stat threshold from 30 to 70 and then 100.
							while (_keeper.PlayerId == 0) {
								
								for(int j=0; j < _fielders.Length; j++)
								{
									if(!_fielders [j].Properties.IsBowler () || (bCount > 9 && _fielders [j].Properties.bowlingParam1<breakCoef)){
										
										_keeper.PlayerId = _fielders [j].PlayerId;
										_keeper.Properties = _fielders [j].Properties;

										_fielders[j].PlayerId = ids [i];
										_fielders[j].Properties = data;
										
										// Leaves only the inner scan; the while condition then
										// ends the loop because the keeper now has an id.
										break;
									}
								}

								if(breakCoef < 70)
								{
									breakCoef = 70;
								}
								else
								{
									breakCoef = 100;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Slip positions are any within 10 units of the scene's slip origin, the same radius drawn in
	/// OnDrawGizmos.
	/// </summary>
	public bool IsInsieSlipOrigin(Vector3 pos)
	{
		Vector3 slipOrigin = SceneData.Instance.GetSlipFielderOrigin ();
		return (Vector3.Distance (slipOrigin, pos) < 10);
	}

	public void DelayedSetSlip()
	{
		// Invoke looks up the method by name, so renaming ActivateSlip breaks this call; Update's
		// CancelInvoke also cancels it if still pending.
		Invoke ("ActivateSlip", 0.5f);
	}

	public void ActivateSlip()
	{
		SetSlipFielders (true);
	}

	/// <summary>
	/// Every fielder's slip flag is recomputed from its current position; isEnable only controls
	/// whether the slip animation is switched on for those inside the radius.
	/// </summary>
	public void SetSlipFielders(bool isEnable)
	{
		for(int i=0; i<_fielders.Length;i++)
		{
			MyPlayer fe2 = _fielders [i];
			Vector3 pos = fe2.transform.position;
			if (IsInsieSlipOrigin (pos))
			{
				fe2.IsSlipFielder = true;
				fe2.PlayerAnimationSys.SetAsSlipFielder (isEnable);
			}
			else
			{
				fe2.IsSlipFielder = false;
				fe2.PlayerAnimationSys.SetAsSlipFielder (false);
			}
		}		
	}

	private void InitStarRating()
	{
		if (InGameManager.Instance != null) {
			ratings = InGameManager.Instance.GetComponentsInChildren<PlayerRating> ();
		}
	}

	void Start()
	{
		// Batsman and bowler are forced active before types are assigned, since later setup reads
		// from them.
		currentBatsman.gameObject.SetActive(true);
		currentBowler.gameObject.SetActive(true);

		currentBatsman.SetPlayerType(MyPlayer.PlayerType.PT_Batsman);
		currentBowler.SetPlayerType(MyPlayer.PlayerType.PT_Bowler);
		keeper.SetPlayerType(MyPlayer.PlayerType.PT_Keeper);
		Runner.SetPlayerType(MyPlayer.PlayerType.PT_Runner);

		// Fielders are whatever scene objects carry the Fielder tag; one without a MyPlayer
		// component leaves null slots in both arrays.
		GameObject[] fieldersArr = GameObject.FindGameObjectsWithTag("Fielder");
		_fielders = new MyPlayer[fieldersArr.Length];
        currentPlayers = new MyPlayer[fieldersArr.Length+2];
        currentPlayers[0] = currentBowler;
        currentPlayers[1] = keeper;
        for (int i =0; i<fieldersArr.Length; i++)
		{
			MyPlayer p = fieldersArr[i].GetComponent<MyPlayer>();
			if (p)
			{
				_fielders[i] = p;
				p.SetPlayerType (MyPlayer.PlayerType.PT_Fielder);
                currentPlayers[i + 2] = p;
            }
		}

		activePlayers = new List<MyPlayer>();
		movement = GameMechanics.Instance._ballMovementScriptObj;

		// Reseeds Unity's random generator from the current tick count cast to int, so AI preset
		// choices differ between runs.
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

		// Special modes hide the fielders, runner, umpire and keeper and move the bowler away,
		// except in HitSixer where the bowler stays.
		if (GameManager.Instance.IsSpecialMode ())
			SetupForTimerMode ();

		// Must be read before any jersey is built, because PrepareJersy tints this base texture.
		jersyTexture = _batsman.GetMainTexture();

        if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            // For server values 0 and 1 the team A slot always receives GetMultiplayerTeam(true)
            // and team B GetMultiplayerTeam(false): with 0 the pair is passed as is, with 1 it is
            // swapped.
            SceneData.TeamJerseyData TJD_A = SceneData.Instance.GetMultiplayerTeam(NetworkEventManager.Instance.isServer == 0);
            SceneData.TeamJerseyData TJD_B = SceneData.Instance.GetMultiplayerTeam(NetworkEventManager.Instance.isServer == 1);

            if (NetworkEventManager.Instance.isServer == 0)
                CreateJerseyInternal(TJD_A, TJD_B);
            else
                CreateJerseyInternal(TJD_B, TJD_A);
        }
        else
            CreateJersyTexture(GameManager.Instance.TeamA, GameManager.Instance.TeamB);
		// Run last, after InGameManager's rating children can be found; until then rating updates
		// are skipped.
		InitStarRating();
	}

	/// <summary>
	/// Returns 0 when there is no wicket, in timer, Dominator or HitSixer modes, in the batting
	/// tutorial, or when ball data is incomplete; otherwise 1 if the last wicket flag marks the
	/// batsman and 2 if not.
	/// </summary>
	public int IsLastBallWicket()
	{
		if (GameManager.Instance.GameMode == GameMode.TimerMode
			|| GameManager.Instance.GameMode == GameMode.Dominator
			|| GameManager.Instance.GameMode == GameMode.HitSixer)
		{
			return 0;
		}

		BallData _ballData = GameMechanics.Instance._ballData;
		if (_ballData == null || _ballData.ScoreInfo == null || _ballData.WicketInfo == null)
			return 0;
		if(!GameManager.Instance.IsTutorialActive || !TutorialManager.Instance.IsBattingTutorial()){
			if (_ballData.WicketInfo.WicketType != WicketType.None)
			{
				if (GameMechanics.Instance.isLastWicketBatsman)
				{
					return 1;
				}
				else
				{
					return 2;
				}
			}
		}
		return 0;
	}

	public void ShowThirdUmpireDecision()
	{
		if(_umpire)
			_umpire.PerformThirdUmpire ();
	}

	/// <summary>
	/// Sends the umpire the extras and scoring signals for the last ball and returns how many
	/// sentences the umpire will give, or 0 when no signal is needed or no umpire exists.
	/// </summary>
	public int ShowUmpireDecision()
	{

		int numsetences=0;
		Umpire.ExtrasAction eAction = Umpire.ExtrasAction.Valid;
		Umpire.ScoreAction playerScored = Umpire.ScoreAction.NONE;

		BallData _ballData = GameMechanics.Instance._ballData;
		if (_ballData == null || _ballData.ScoreInfo == null || _ballData.WicketInfo == null)
			return 0;
		// Wide and high no-ball count one sentence and leg no-ball two, so a leg no-ball hit for
		// four adds up to 3.
		switch (_ballData.BallType) {
		case BallType.HighNoBall:
		case BallType.Wide:
			eAction = Umpire.ExtrasAction.Wide;
			numsetences++;
			break;
		case BallType.LegNoBall:
			eAction = Umpire.ExtrasAction.LineNoball;
			numsetences+=2;
			break;
		}

		switch (_ballData.ScoreInfo.PlayerScored) {
		case 4:
			playerScored = Umpire.ScoreAction.Four;
			numsetences++;
			break;
		case 6:
			playerScored = Umpire.ScoreAction.Six;
			numsetences++;
			break;
		}

		// A wicket replaces any four or six as the scoring signal; outside the batting tutorial it
		// also sets the crowd animating.
		if (_ballData.WicketInfo.WicketType != WicketType.None) {
			if(!GameManager.Instance.IsTutorialActive || !TutorialManager.Instance.IsBattingTutorial()){
				playerScored = Umpire.ScoreAction.OUT;
				GameManager.Instance.animateCrowd=true;
				numsetences++;
			}
		}else if (GameMechanics.Instance.IsStumped) {
			playerScored = Umpire.ScoreAction.NOTOUT;
			GameManager.Instance.animateCrowd=true;
			numsetences++;
		}


		if (eAction == Umpire.ExtrasAction.Valid && playerScored == Umpire.ScoreAction.NONE)
			return 0;
		if(_umpire) {
			_umpire.SetAction (eAction, playerScored, _ballData.WicketInfo.WicketType);
			return numsetences;
		}
		return 0;
	}

	public void SkipUmpire()
	{
		if(_umpire)
			_umpire.SkipUmpire ();
	}



	/// <summary>
	/// Test matches always use white kit; story and daily challenge modes use it when the player's
	/// side maps to Nation.None.
	/// </summary>
	public bool IsWhiteJersy()
	{
        if(GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            return true;
        }
		if (GameManager.Instance.GameMode == GameMode.Story || GameManager.Instance.GameMode == GameMode.DailyChallenge) {
                return ConvertToNation(GetStoryModePlayerNation()) == Nation.None;
		}
		return false;
	}

    /// <summary>
    /// Returns the human side's team for the active daily, story or series challenge: the player
    /// nation in batting challenges, the opponent nation otherwise, and EastZone for any challenge
    /// over 50 overs.
    /// </summary>
    public StoryModeNations GetStoryModePlayerNation()
    {
        if(GameManager.Instance.GameMode == GameMode.DailyChallenge && DailyTaskManager.Instance != null
            && DailyTaskManager.Instance.currentTask != null)
        {
            if (DailyTaskManager.Instance.currentTask.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (DailyTaskManager.Instance.currentTask.IsBattingChallenge())
                return DailyTaskManager.Instance.currentTask.playerNation;
            else
                return DailyTaskManager.Instance.currentTask.opponentNation;
        }
        else if (GameManager.Instance.GameMode == GameMode.Story && StoryModeManager.Instance!=null
            && StoryModeManager.Instance.currentStoryChallenge !=null)
        {
            if (StoryModeManager.Instance.currentStoryChallenge.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (StoryModeManager.Instance.currentStoryChallenge.IsBattingChallenge())
                return StoryModeManager.Instance.currentStoryChallenge.playerNation;
            else
                return StoryModeManager.Instance.currentStoryChallenge.opponentNation;
        }else if (GameManager.Instance.GameMode == GameMode.Series && SeriesModeManager.Instance != null
            && SeriesModeManager.Instance.currentSeriesChallenges != null)
        {
            if (SeriesModeManager.Instance.currentSeriesChallenges.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (SeriesModeManager.Instance.currentSeriesChallenges.IsBattingChallenge())
                return SeriesModeManager.Instance.currentSeriesChallenges.playerNation;
            else
                return SeriesModeManager.Instance.currentSeriesChallenges.opponentNation;
        }

        return StoryModeNations.None;
    }

    /// <summary>
    /// Mirror of GetStoryModePlayerNation that returns the opposing side, with the same 50 over
    /// rule.
    /// </summary>
    StoryModeNations GetStoryModeOpponentNation()
    {
        if (GameManager.Instance.GameMode == GameMode.DailyChallenge && DailyTaskManager.Instance != null
            && DailyTaskManager.Instance.currentTask != null)
        {
            if (DailyTaskManager.Instance.currentTask.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (DailyTaskManager.Instance.currentTask.IsBattingChallenge())
                return DailyTaskManager.Instance.currentTask.opponentNation;
            else
                return DailyTaskManager.Instance.currentTask.playerNation;
        }
        else if (GameManager.Instance.GameMode == GameMode.Story && StoryModeManager.Instance != null
            && StoryModeManager.Instance.currentStoryChallenge != null)
        {
            if (StoryModeManager.Instance.currentStoryChallenge.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (StoryModeManager.Instance.currentStoryChallenge.IsBattingChallenge())
                return StoryModeManager.Instance.currentStoryChallenge.opponentNation;
            else
                return StoryModeManager.Instance.currentStoryChallenge.playerNation;
        }else if (GameManager.Instance.GameMode == GameMode.Series && SeriesModeManager.Instance != null
            && SeriesModeManager.Instance.currentSeriesChallenges != null)
        {
            if (SeriesModeManager.Instance.currentSeriesChallenges.primaryConditions.oversLimit > 50)
                return StoryModeNations.EastZone;
            if (SeriesModeManager.Instance.currentSeriesChallenges.IsBattingChallenge())
                return SeriesModeManager.Instance.currentSeriesChallenges.opponentNation;
            else
                return SeriesModeManager.Instance.currentSeriesChallenges.playerNation;
        }

        return StoryModeNations.None;
    }

    bool IsDailyChallenge()
    {
        if (GameManager.Instance.GameMode == GameMode.DailyChallenge && DailyTaskManager.Instance != null
          && DailyTaskManager.Instance.currentTask != null)
            return true;
        return false;
    }

    bool IsStoryChallenge()
    {
        if (GameManager.Instance.GameMode == GameMode.Story && StoryModeManager.Instance != null
          && StoryModeManager.Instance.currentStoryChallenge != null)
            return true;
        return false;
    }

    bool IsSeriesChallenge()
    {
        if (GameManager.Instance.GameMode == GameMode.Series && SeriesModeManager.Instance != null
          && SeriesModeManager.Instance.currentSeriesChallenges != null)
            return true;
        return false;
    }

    /// <summary>
    /// Values below 11 are cast straight to Nation, so those StoryModeNations entries must keep the
    /// same numbers as their Nation counterparts; higher values go through the explicit table, and
    /// any not listed stay Nation.None.
    /// </summary>
    public Nation ConvertToNation(StoryModeNations nation)
    {
        Nation _nation = Nation.None;
        if ((int)nation < 11)
        {
            _nation = (Nation)nation;
        }
        else
        {
            switch(nation)
            {
                case StoryModeNations.Assam:
                case StoryModeNations.Bihar:
                case StoryModeNations.Bengal:
                case StoryModeNations.EastZone:
                case StoryModeNations.Ranchi:
                case StoryModeNations.Baroda:
                    _nation = Nation.None;
                    break;
                case StoryModeNations.Pune:
                    _nation = Nation.PuneSupergiant;
                    break;
                case StoryModeNations.Chennai:
                    _nation = Nation.ChennaiKings;
                    break;
                case StoryModeNations.Bangaluru:
                case StoryModeNations.BangaloreChallengers:
                    _nation = Nation.BangaloreChallengers;
                    break;
                case StoryModeNations.Punjab:
                    _nation = Nation.PunjabXIKings;
                    break;
                case StoryModeNations.Mumbai:
                    _nation = Nation.MumbaiBlasters;
                    break;
                case StoryModeNations.Rajasthan:
                    _nation = Nation.RoyalRajasthan;
                    break;
                case StoryModeNations.Hyderabad:
                    _nation = Nation.HyderabadSunrisers;
                    break;
                case StoryModeNations.Zimbabwe:
                    _nation = Nation.Zimbabwe;
                    break;
                case StoryModeNations.KolkataRiders:
                    _nation = Nation.KolkataRiders;
                    break;
                case StoryModeNations.DelhiLions:
                    _nation = Nation.DelhiLions;
                    break;	
                case StoryModeNations.GujaratTigers:
                    _nation = Nation.GujaratTigers;
                    break;
            }
        }
        return _nation;
    }

    /// <summary>
    /// Dresses the batsman, and the runner outside special modes, in the batting side's kit, then
    /// sets AI control; the runner is always AI driven.
    /// </summary>
    public void EnableBatsmanAI(bool isAIPlayer)
	{
		
        if (IsStoryChallenge() || IsDailyChallenge() || IsSeriesChallenge())
		{
			currentBatsman.SetMaterial(ConvertToNation(GetStoryModePlayerNation()));
		}
        else if(GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            currentBatsman.SetMaterial(Nation.None);
        }
		else
        {
            currentBatsman.SetMaterial(SessionManager.Instance.GetCurrentBattingTeam());
        }
		currentBatsman.SetAsAIPlayer (isAIPlayer);

		if (!GameManager.Instance.IsSpecialMode () && Runner) {
            if (IsStoryChallenge() || IsDailyChallenge() || IsSeriesChallenge())
            {
				Runner.SetMaterial (ConvertToNation(GetStoryModePlayerNation()));
			} else if(GameManager.Instance.GameMode == GameMode.TestMatch) {
                Runner.SetMaterial(Nation.None);
            }
            else {
				Runner.SetMaterial (SessionManager.Instance.GetCurrentBattingTeam ());
			}
			Runner.SetAsAIPlayer (true);
		}		
	}

	/// <summary>
	/// Dresses the bowler, keeper and every fielder in the bowling side's kit using the opponent
	/// nation in challenge modes, then sets only the bowler's AI control.
	/// </summary>
	public void EnableBowlerAI(bool isAIPlayer)
	{
        if (IsStoryChallenge()|| IsDailyChallenge() || IsSeriesChallenge())
        {
			currentBowler.SetMaterial(ConvertToNation(GetStoryModeOpponentNation()));
		}
        else if (GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            currentBowler.SetMaterial(Nation.None);
        }

        else {
			currentBowler.SetMaterial(SessionManager.Instance.GetCurrentBowlingTeam());
		}

		if (keeper)  {
            if (IsStoryChallenge() || IsDailyChallenge() || IsSeriesChallenge())
            {
				keeper.SetMaterial (ConvertToNation(GetStoryModeOpponentNation()));
			} else if(GameManager.Instance.GameMode == GameMode.TestMatch) {
                keeper.SetMaterial(Nation.None);
            }
            else {
				keeper.SetMaterial (SessionManager.Instance.GetCurrentBowlingTeam ());
			}
		}		

		for(int i=0; i<_fielders.Length; i++)
		{
            if (IsStoryChallenge() || IsDailyChallenge() || IsSeriesChallenge())
            {
				_fielders [i].SetMaterial (ConvertToNation(GetStoryModeOpponentNation()));
			} else if(GameManager.Instance.GameMode == GameMode.TestMatch) {
                _fielders[i].SetMaterial(Nation.None);
            }
            else {
				_fielders [i].SetMaterial (SessionManager.Instance.GetCurrentBowlingTeam ());
			}
		}
		currentBowler.SetAsAIPlayer (isAIPlayer);
	}

	void OnDrawGizmos()
	{
		if (SelectedPlayer) {
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere (SelectedPlayer.FieldingTarget, 1  );
		}

        if (SceneData.Instance != null)
        {
            // Radius 10 matches the slip test in IsInsieSlipOrigin.
            DebugDraw.DrawCircle(SceneData.Instance.GetSlipFielderOrigin(), 10, Vector3.up, 50, Color.green);
        }
	}

	/// <summary>
	/// Must run after AssignBatsmanProperties, since the crease side and mirroring come from the
	/// batting style in Properties.
	/// </summary>
	public void SetBatsmanPosition()
	{
		if (currentBatsman.Properties.battingStyle == BattingStyle.LeftHand) {
			currentBatsman.transform.position = SceneData.Instance.GetLeftHandBatsmanPos ();
			// Left-handers are mirrored by a negative x scale instead of a separate model, and the
			// scoring grid is switched to match.
			currentBatsman.transform.localScale = new Vector3(-batsmanScale,batsmanScale,batsmanScale);
			GameMechanics.Instance.SetGridCalculationForLefty (true);					
		} else {
			currentBatsman.transform.position = SceneData.Instance.GetRightHandBatsmanPos ();
			currentBatsman.transform.localScale = new Vector3(batsmanScale,batsmanScale,batsmanScale);
			GameMechanics.Instance.SetGridCalculationForLefty (false);					
		}
		currentBatsman.SetNumPlateUV ();

		Vector3 angle = new Vector3(0,180,0);
		currentBatsman.transform.eulerAngles = angle;
	}


	/// <summary>
	/// Picks the AI bowler's fielding preset for the next ball from the batsman's previous swipe
	/// direction.
	/// </summary>
	void AIPresetSelection()
	{
		// A bowler rated above one star always adjusts the field; a one-star bowler adjusts only
		// on an even number of balls bowled.
		bool condition = GameManager.Instance.GetStarsByRating(currentBowler.Properties.bowlingParam1) != StarType.OneStar;
		if(!condition)
		{
			condition = (SessionManager.Instance.GetNumberOfBallsBowled() %2 == 0);
		}

		if( currentBowler.IsAIPlayer() && condition)
		{
			switch(InGameManager.Instance.PreviousDirection)
			{
				case SwipeDirection.Right:
					_presetType = Presets.PresetType.P1;
					break;
				case SwipeDirection.Down:
					_presetType = Presets.PresetType.P12;
					break;
				case SwipeDirection.Left:
					// Random.Range with ints excludes 100, so values 0 to 99 give an even split
					// between the two presets.
					_presetType = (UnityEngine.Random.Range(0, 100 ) % 2 == 0) ? Presets.PresetType.P1 : Presets.PresetType.P2;
					break;
				case SwipeDirection.UpRight:
					_presetType = (UnityEngine.Random.Range(0, 100 ) % 2 == 0) ? Presets.PresetType.P10 : Presets.PresetType.P4;
					break;
				case SwipeDirection.Upleft:
					_presetType = Presets.PresetType.P12;
					break;
				case SwipeDirection.DownRight:
					_presetType = Presets.PresetType.P4;
					break;
				case SwipeDirection.DownLeft:
					_presetType = (UnityEngine.Random.Range(0, 100 ) % 2 == 0) ? Presets.PresetType.P5 : Presets.PresetType.P2;
					break;
				case SwipeDirection.Up:
				default:
					// Over 0 to 99, remainder 0 occurs 34 times and 1 and 2 occur 33 times each,
					// so P10 is very slightly favoured.
					switch (UnityEngine.Random.Range(0, 100 ) % 3)
					{

						case 0:
							_presetType = Presets.PresetType.P10;
							break;
						case 1:
							_presetType = Presets.PresetType.P8;
							break;
						default:
							_presetType = Presets.PresetType.P9;
							break;
							
					}
					break;
			}
		}
		// The tutorial always uses P1 whatever was chosen above.
		if(GameManager.Instance.IsTutorialActive)
			 _presetType = Presets.PresetType.P1;
	}
    
	/// <summary>
	/// Resets every player for the next delivery; the order matters because later steps read data
	/// loaded by earlier ones.
	/// </summary>
	public void OnCompleteSequence()
	{
		AIPresetSelection ();
		EnableRunButton = true;
		GameMechanics.Instance.PlayStumps (0);
		currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_Spawned);
		keeper.SetStateTo(MyPlayer.PlayerAction.PA_KeepingIdle);
        PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.ResetTrigger("QuitHit");

		currentBatsman.PlayerPosition = PlayerPosition.Batting;
		currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);

		UpdateRunnerPos ();

		Runner.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);

		// Properties are loaded before SetBatsmanPosition, which reads the batting style, and
		// before the keeper is placed from the bowler's bowling style.
		AssignBatsmanProperties ();
		AssignBowlingProperties ();
		SetBatsmanPosition ();
		GameMechanics.Instance.SetBattingTimingsForPlayer (currentBatsman.BattingSkill);


		keeper.transform.position = SceneData.Instance.GetKeeperPos (currentBowler.Properties.bowlingStyle);
		keeper.transform.localScale = new Vector3 (keeperScale, keeperScale, keeperScale);
		Vector3 angle = new Vector3(0,180,0);
        keeper.transform.eulerAngles = angle;
        InGameManager.Instance.ActivatePowerShot(false);
        angle.y = 180;

        currentBatsman.transform.eulerAngles = angle;

		currentBowler.transform.eulerAngles = Vector3.zero;


		// Applied after the AI preset choice so the new field uses this ball's _presetType.
		ApplyFieldingPreset(_presetType);

		selectedPlayer = null;

		
		// Remove any players left in active list
		for(int i=0;i<activePlayers.Count; i++)
		{
			activePlayers[i].SetCullingMode(false);
		}
		activePlayers.Clear();
        

		if (HUD.Instance != null && HUD.Instance.GetBattingControlsUI() != null && !currentBatsman.IsAIPlayer()) {
			HUD.Instance.EnableRunButton (false);
		}
		if (SessionManager.Instance) {
			SessionManager.Instance.RefreshHUD ();
		}

        if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            NetworkEventManager.Instance.Reset();
        }
    }

    /// <summary>
    /// Puts the runner on the opposite side to the bowler's current side, facing yaw 180, or 268
    /// for the Ralvozo game type.
    /// </summary>
    public void UpdateRunnerPos()
    {
        float bowlerDir = 180;
        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
        {
            bowlerDir = 268;
        }
        PlayerSide side = (currentBowler.BowlerCurrentSide == PlayerSide.Right ? PlayerSide.Left : PlayerSide.Right);
        if (side == PlayerSide.Left)	{
            Runner.PlayerPosition = PlayerPosition.RunnerLeft;
            Runner.PlayerAnimationSys.SetRunnerSide  ((int) side);
            Runner.transform.eulerAngles = new Vector3 (0, bowlerDir, 0);

        } else {
            Runner.PlayerPosition = PlayerPosition.RunnerRight;
            Runner.PlayerAnimationSys.SetRunnerSide ((int)side);
            Runner.transform.eulerAngles = new Vector3 (0, bowlerDir, 0);
        }
        Runner.transform.position = SceneData.Instance.GetRunnerPos (side);
    }

	/// <summary>
	/// With stopSelectedtoo every active fielder goes idle; without it only running fielders other
	/// than the selected one are stopped.
	/// </summary>
	public void StopActivePlayers(bool stopSelectedtoo)
	{
		for(int i=0; i<activePlayers.Count; i++)
		{
			MyPlayer player = activePlayers [i];
			if (player.playerType == MyPlayer.PlayerType.PT_Fielder) {
				
				if (stopSelectedtoo) {
					player.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
				} else if (player.CurrentPlayerAction == MyPlayer.PlayerAction.PA_FieldingRun && player != SelectedPlayer) {
					player.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
				}
			}
		}	
	}

	/// <summary>
	/// Walks the predicted ball points backwards from the last one considered and returns the first
	/// index whose ground position lies inside the boundary radius less offset; if none does, it
	/// returns the last index, and -1 only when there are no points.
	/// </summary>
	public int FindFarthestPointInsideGround(float offset){
		int arrayValue = GameMechanics.Instance.arrayValToConsider - 1;
		for(int i = arrayValue ; i >= 0 ; i--) {
			var calculatedPos = GameMechanics.Instance.pointsArr [i].pos;
			calculatedPos.y = 0;
			if (IsInsideBoundary(calculatedPos, offset)) {
				arrayValue = i;
				break;
			}
		}
		return arrayValue;
	}

	bool IsInsideBoundary(Vector3 pos, float offset)
	{
		// A positive offset tightens the test and a negative one extends it: with fourRadius 70,
		// offset 4 gives 66 and offset -2 gives 72.
		float radius = ScoreManager.Instance.fourRadius - offset;
		if (Vector3.Distance (pos, ScoreManager.Instance.scoringCenter.position) < radius)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// On any of the listed dismissals, keeper, bowler and fielders appeal or celebrate, except
	/// whichever player is handling the ball; the tutorial skips this.
	/// </summary>
	public void CelebratePlayers(WicketType type)
	{
		if(GameManager.Instance.IsTutorialActive){
			return;
		}
		switch (type)
		{
			case WicketType.Bowled:
			case WicketType.LBW:
			case WicketType.Caught:
			case WicketType.Runout:
			case WicketType.Stumped:
				// The keeper and bowler are switched to the fielder animation type before their
				// state is set.
				if(SelectedPlayer != keeper ){
					keeper.PlayerAnimationSys.SetPlayerType (MyPlayer.PlayerType.PT_Fielder);
					keeper.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderAppealing);
				}
				if(SelectedPlayer != currentBowler ){
					if(type == WicketType.Bowled) {
						currentBowler.PlayerAnimationSys.SetPlayerType (MyPlayer.PlayerType.PT_Fielder);
						currentBowler.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderGratification);
					} else if(type == WicketType.LBW){
						currentBowler.transform.LookAt(_umpire.transform.position);
						currentBowler.PlayerAnimationSys.SetPlayerType (MyPlayer.PlayerType.PT_Fielder);
						currentBowler.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderAppealing);
					} else {
						currentBowler.PlayerAnimationSys.SetPlayerType (MyPlayer.PlayerType.PT_Fielder);
						currentBowler.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderAppealing);			
					}
				}
					for(int i=0; i<Fielders.Length; i++) {
            		MyPlayer fielder = Fielders [i];
					if(SelectedPlayer != fielder ){
						fielder.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderAppealing);
					}
				}

				break;

		}
	}

	/// <summary>
	/// Finds the earliest predicted ball point that an active player can reach before the ball does
	/// and makes that player the chaser; others run to their nearest point.
	/// </summary>
	void ChoosePlayer()
	{
		float minDist=5000.0f;
		isreachable = false;
		// Offset 4 keeps the search to points at least 4 units inside the boundary.
		int arrayValue = FindFarthestPointInsideGround(4.0f);
		int arrayTemp = arrayValue;
		float selectedTargetDist = GameMechanics.Instance.pointsArr [arrayTemp].time;
		Vector3 finalTargetPos = GameMechanics.Instance.pointsArr [arrayTemp].pos;
		var minimumTime=selectedTargetDist;
		bool _canSelectedCatch = false;
		for (int i = 0; i < activePlayers.Count; i++) {
			MyPlayer player = activePlayers [i];
			player.FakeFileder = false;
			int arrayPos = arrayTemp;
			minDist= 1000f;
			// arrayTemp shrinks whenever a point is reachable, so a later player only replaces the
			// selection by reaching an earlier point.
			for (int j = 0; j < arrayTemp; j++) {
				// Points above 2.7 units are treated as out of reach and skipped.
				if (GameMechanics.Instance.pointsArr [j].pos.y > 2.7f)
					continue;
				Vector3 currentPos = GameMechanics.Instance.pointsArr [j].pos;
				currentPos.y = player.transform.position.y;
				float dist = Vector3.Distance (player.transform.position, currentPos);
				// Time to run there versus the ball's time at that point less waiter: 20 units at
				// speed 8 takes 2.5, reachable if the point's time is 3 and waiter 0.4.
				float minTime = dist / player.GetRunningSpeed ();
				var timedinPoint=GameMechanics.Instance.pointsArr [j].time-waiter;
				// The target point also fixes whether this is a catch, being airborne when it is
				// not grounded.
				if (minTime <= timedinPoint && j < arrayTemp) {
					isreachable = true;
						arrayTemp = j;
						finalTargetPos = GameMechanics.Instance.pointsArr [j].pos;
						selectedTargetDist = GameMechanics.Instance.pointsArr [j].time;
						_canSelectedCatch = !GameMechanics.Instance.pointsArr [j].isgrounded;
						selectedPlayer = player;
						minimumTime=selectedTargetDist;
                    
				}
				// Independently tracks the point this player can reach fastest, used as their fake
				// chase target below.
				if (minTime < minDist)
				{
						minDist = minTime;
						arrayPos = j;
				}
			}

            // Each active fielder is sent towards its own fastest point as a fake fielder; the
            // selected player is corrected after the loop.
            if (player != null && player.playerType == MyPlayer.PlayerType.PT_Fielder)
            {
					Vector3 _finalpos = GameMechanics.Instance.pointsArr[arrayPos].pos;
					player.FieldingTarget = _finalpos;
					player.TimeLeft = GameMechanics.Instance.pointsArr[arrayPos].time;
					player.FakeFileder = true;
					player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingRun);
            }
            Debug.Log("Predict Player Time  :" + minDist + ", Waiter :" + waiter + ", TimeLeft for player: " + selectedTargetDist);
        }

		if (selectedPlayer != null)
		{
			selectedPlayer.IsCatch = _canSelectedCatch;

			selectedPlayer.FakeFileder = false;
			selectedPlayer.IsBoundary = false;
			selectedPlayer.IsSix = false;
			// If nobody can reach the ball before the boundary, the chaser runs to a parking spot
			// instead and the shot is a six or a four.
			if (!isreachable) {
				int boundaryVal = FindFarthestPointInsideGround (-2.0f);
				selectedPlayer.ParkingSpot = GameMechanics.Instance.pointsArr [boundaryVal].pos;
				// Takes the point just past the boundary and pulls it 26 units back towards the
				// batting stumps: a point 70 units out parks the fielder about 44 units out.
				Vector3 diff = (selectedPlayer.ParkingSpot - SceneData.Instance.BattingStumpsPos).normalized * 26;
				selectedPlayer.ParkingSpot += (diff * -1);
				// Six or four is judged by whether the ball is airborne at the last point inside
				// the boundary.
				if (!GameMechanics.Instance.pointsArr [arrayValue].isgrounded) {
					selectedPlayer.IsSix = true;
					GameMechanics.Instance.StartSixSound (!currentBatsman.IsAIPlayer ());
				} else {
					selectedPlayer.IsBoundary = true;
				}
				GameManager.Instance.animateCrowd = true;
            }
			// The chase is also fake when the only target found is the last inside point, it is
			// high above 2 units, airborne, and not the final predicted point.
			if (!isreachable ||
				(arrayTemp == arrayValue 
					&& finalTargetPos.y > 2.0f 
					&& arrayValue != GameMechanics.Instance.arrayValToConsider - 1 
					&& !GameMechanics.Instance.pointsArr [arrayValue].isgrounded)
				) {
				selectedPlayer.FakeFileder = true;
			}

			selectedPlayer.TimeLeft = selectedTargetDist;
			EstimatedTime = selectedTargetDist;
            // A target more than three points before the end of the prediction marks the pickup as
            // a dive.
            if (arrayTemp < GameMechanics.Instance.arrayValToConsider - 3)
            {
                selectedPlayer.DivePickUp = true;
            }
            else
            {
                selectedPlayer.DivePickUp = false;
            }
            selectedPlayer.FieldingTarget = finalTargetPos;

			// Setting idle first restarts the run state for a player who may already be running as
			// a fake fielder.
			selectedPlayer.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
			selectedPlayer.SetStateTo(MyPlayer.PlayerAction.PA_FieldingRun);
			// Invoke calls by method name; Update's CancelInvoke removes these pending calls when
			// the ball is deflected.
			Invoke ("MovePlayerToStumps", 1);
			CameraManager.Instance.FollowBall = GameMechanics.Instance.bowlingBallObj.transform;
			// Catch commentary is queued only for a real catch off the bat that is not a dive,
			// boundary or six.
			if(selectedPlayer.IsCatch && !selectedPlayer.FakeFileder && !selectedPlayer.IsSix && !selectedPlayer.IsBoundary && GameMechanics.Instance.IsConnectedWithBat && !selectedPlayer.DivePickUp){
				Invoke ("PlayBowlerAudio", 0.3f);
			}
		} else {
			// With no chaser at all, the bowler returns to the mark after 5 seconds.
			Invoke ("RaiseEventOnBallStop", 5.0f);
		}
	}

	public void PlayBowlerAudio()
	{
		if (!InGameManager.Instance.IsFreeHit){
			InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Catch_out);
        }
	}

	public void OnBowled()
	{
        _keeper.SetStateTo(MyPlayer.PlayerAction.PA_FielderAppealing);
        _bowler.SetStateTo(MyPlayer.PlayerAction.PA_FielderAppealing);
	}
	/// <summary>
	/// Sends the keeper and bowler to guard the stumps unless one of them is the chaser.
	/// </summary>
	void MovePlayerToStumps()
	{
		if (selectedPlayer != keeper) {
			keeper.SetStateTo (MyPlayer.PlayerAction.PA_BatsmanSideKeeping);
		}
		if (selectedPlayer != _bowler) {
			_bowler.SetStateTo (MyPlayer.PlayerAction.PA_BatsmanSideKeeping);
		}
	}

	void RaiseEventOnBallStop()
	{
		var movement = GameMechanics.Instance._ballMovementScriptObj;
		movement.BowlerBackToBowlingMark ();
    }
    /// <summary>
    /// Builds the set of fielders in the ball's path, picks the player nearest the farthest landing
    /// point inside the boundary, then hands over to ChoosePlayer.
    /// </summary>
    void ActivatePlayers()
	{
		float minDist=5000.0f;

		int arrayValue = FindFarthestPointInsideGround(4.0f);
		if (arrayValue == -1) return;
		var calculatedPos = GameMechanics.Instance.pointsArr [arrayValue].pos;
		Vector3 currentMoveOffset = movement.velocityVector; 
		currentMoveOffset.y = 0;

		ConePos = currentBatsman.transform.position;
		ConeDir = currentMoveOffset;
		currentMoveOffset = currentMoveOffset.normalized;
		// The keeper is removed each pass so it rejoins only if it still falls inside the cone,
		// and is skipped outright after a deflection.
		activePlayers.Remove(keeper);
		for(int i=0; i<currentPlayers.Length; i++)
		{
            MyPlayer player = currentPlayers[i];
            
            if (movement.curBallState == BallMovement.BallState.DEFLECTED && player == keeper)
                continue;

            calculatedPos = GameMechanics.Instance.pointsArr [arrayValue].pos;
            calculatedPos.y = player.transform.position.y;
            
			float dist = Vector3.Distance (player.transform.position, calculatedPos);
			if (dist < minDist) {
				minDist = dist;
				selectedPlayer = player;
			}
			player.FielderDirection = player.transform.position - currentBatsman.transform.position;
			// A player is active when the angle between the ball's horizontal direction and the
			// direction from batsman to player is below that player's fielding range.
			float angle = Vector3.Angle (currentMoveOffset, player.FielderDirection);
			if (angle < player.GetFeilderRange() && !activePlayers.Contains(player)) {
				player.SetCullingMode(true);
				activePlayers.Add (player);
			}
		}

		bool _isSelectedInList = false;
		for (int i = 0; i < activePlayers.Count; i++) {
			MyPlayer p = activePlayers [i];
			if (p == SelectedPlayer) {
				_isSelectedInList = true;
				break;
			}
		}
		// Guarantees the nearest player is in the list ChoosePlayer scans.
		if (!_isSelectedInList) {
			activePlayers.Add (SelectedPlayer);
		}
		ChoosePlayer ();
	}

	/// <summary>
	/// Stores the preset, lets Presets place the field, then puts every fielder into fielding idle
	/// in both the animation system and the player state.
	/// </summary>
	public void ApplyFieldingPreset(Presets.PresetType type)
	{
		_presetType = type;
		Presets.Instance.FieldingSetUp (type);
		for(int i=0; i<_fielders.Length; i++)
		{
			_fielders [i].PlayerAnimationSys.SetPlayerState (MyPlayer.PlayerAction.PA_FieldingIdle);
			_fielders [i].SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
		}

		if (HUD.Instance) {
			HUD.Instance.HudController.RefreshFieldersPreset ();			
		}
	}

	/// <summary>
	/// Hides everything not needed in special modes; the bowler is moved far away rather than
	/// disabled, except in HitSixer where it stays put.
	/// </summary>
	public void SetupForTimerMode()
	{
		for(int i=0; i<_fielders.Length; i++)
		{
			MyPlayer fielder = _fielders [i];
			fielder.gameObject.SetActive (false);
		}
        if (GameManager.Instance.GameMode == GameMode.HitSixer)
        {
        }
        else if (_bowler)
            _bowler.transform.position = new Vector3(10000, 10000, 10000);


        if (_runner) {
			_runner.gameObject.SetActive (false);
		}
		if (_umpire) {
			_umpire.gameObject.SetActive (false);
		}
		if (_keeper) {
			_keeper.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Special modes never leave the idle path since fielding is skipped entirely.
	/// </summary>
	void Update()
	{
		if (GameManager.Instance.IsSpecialMode ())
			return;
		
		switch (_state)
		{
			case fState.Idle:
				if (movement.curBallState == BallMovement.BallState.BAT_HIT) {
					// After a bat hit or deflection the timing offset is the grab frame time;
					// after a keeper miss it is the keeper's remaining time.
					waiter = PlayerActionImp.FrameTimeToGrab;
					ChangeState (fState.Calculate);
				} else if (movement.curBallState == BallMovement.BallState.KEEPER_MISSED) {
					if (SelectedPlayer != keeper) {
						keeper.SetStateTo (MyPlayer.PlayerAction.PA_KeepingIdle);
					}
					waiter = keeper.TimeLeft;
					ChangeState (fState.Calculate);

				} else if (movement.curBallState == BallMovement.BallState.DEFLECTED) {

					// CancelInvoke with no arguments cancels every pending Invoke on this
					// component, including MovePlayerToStumps and slip activation.
					CancelInvoke ();

					if (SelectedPlayer != null) {
						SelectedPlayer.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
					}
					if(SelectedPlayer != keeper)
						keeper.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
					ChangeState (fState.Calculate);
					waiter = PlayerActionImp.FrameTimeToGrab;
				}
				break;
			case fState.Calculate:
				if (movement.PredictionDone) {
					// Once prediction finishes, the offset includes the ball's elapsed flight
					// time, so ChoosePlayer compares running times against what is left.
					waiter = PlayerActionImp.FrameTimeToGrab + GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed;
					Instance.SetSlipFielders (false);
					ActivatePlayers ();
					// After a deflection the machine stops at None; otherwise it waits up to two
					// seconds for one.
					if (movement.curBallState == BallMovement.BallState.DEFLECTED) {
						ChangeState (fState.None);
					} else {
						ChangeState (fState.WaitForDefelect);
					}
					waiter = 0f;
				} else {
					waiter += Time.deltaTime;
				}
				break;
			case fState.WaitForDefelect:
				waiter += Time.deltaTime;
				// A deflection within two seconds cancels the current chase and restarts the
				// prediction; after that the state ends at None.
				if (waiter > 2.0f) {
					ChangeState (fState.None);
				} else if (movement.curBallState == BallMovement.BallState.DEFLECTED) {

					CancelInvoke ();

					if(SelectedPlayer != keeper)
						keeper.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
					
					if (SelectedPlayer != null) {
						SelectedPlayer.SetStateTo (MyPlayer.PlayerAction.PA_FieldingIdle);
					}
					ChangeState (fState.Calculate);
					waiter = PlayerActionImp.FrameTimeToGrab;

				}

                break;
			case fState.None:
				break;

		}
	}

	/// <summary>
	/// Tints each base pixel by mainColor, and wherever the pattern pixel has any alpha uses
	/// patterColor instead.
	/// </summary>
	public Texture2D PrepareJersy(Texture2D mainTexture,Texture2D patternTex,Color mainColor,Color patterColor)
	{
		// Both textures must be readable and the pattern must have at least as many pixels as the
		// base, since it is indexed by the base's pixel index; mipmaps are generated only if the
		// base has them.
		Texture2D _jersyTexture = new Texture2D(mainTexture.width,mainTexture.height,TextureFormat.ARGB32, (mainTexture.mipmapCount > 1) );
		Color[] tex = mainTexture.GetPixels();
		Color[] txture_2 = patternTex.GetPixels ();
		for(int j = 0; j < tex.Length; j++)
		{
			Color p = tex [j] * mainColor;
			if (txture_2[j].a > 0)
			{
				tex[j] = patterColor;
			}
			else
			{
				tex[j] = p;
			}
		}
		_jersyTexture.SetPixels(tex);
		_jersyTexture.Apply();
		return _jersyTexture;
	}

	/// <summary>
	/// A team with a ready nation texture uses it for both shirt and pants; otherwise shirt and
	/// pants are generated separately from the base texture with their own colours.
	/// </summary>
	void CreateJerseyInternal(SceneData.TeamJerseyData tJerseyData_A, SceneData.TeamJerseyData tJerseyData_B){

		Debug.Log ("tJerseyData_A" + (tJerseyData_A != null ? tJerseyData_A.name : "") + (tJerseyData_B != null ? tJerseyData_B.name : "") + "");
        if (tJerseyData_A != null) {
            if (tJerseyData_A.nationTex != null)
            {
                teamA_shirtTexture = teamA_pantTexture = tJerseyData_A.nationTex as Texture2D;
            }
            else
            {
                teamA_shirtTexture = PrepareJersy(jersyTexture, tJerseyData_A.patternTex as Texture2D, tJerseyData_A.jerseyMat, tJerseyData_A.patternColor);
                teamA_pantTexture = PrepareJersy(jersyTexture , tJerseyData_A.patternTex as Texture2D, tJerseyData_A.pantColor, tJerseyData_A.patternColor);
            }
            teamA = tJerseyData_A.name;            
        } else {
			Debug.Log ("For IPL - Jersey_A date is null");
		}

        if (tJerseyData_B != null) {

			if (tJerseyData_B.nationTex != null) {
				teamB_shirtTexture = teamB_pantTexture = tJerseyData_B.nationTex as Texture2D;
			} else {
				teamB_shirtTexture = PrepareJersy (jersyTexture, tJerseyData_B.patternTex as Texture2D, tJerseyData_B.jerseyMat, tJerseyData_B.patternColor);
				teamB_pantTexture = PrepareJersy (jersyTexture, tJerseyData_B.patternTex as Texture2D, tJerseyData_B.pantColor, tJerseyData_B.patternColor);
			}
			teamB = tJerseyData_B.name;
        } else {
			Debug.Log ("For IPL - Jersey_B date is null");
		}
    }

    /// <summary>
    /// Looks up each nation's jersey data and builds the team textures; used outside multiplayer.
    /// </summary>
    public void CreateJersyTexture (Nation _teamA, Nation _teamB)
    {
        Debug.Log ("Team A:" + _teamA + " Team B:" + _teamB);
        SceneData.TeamJerseyData TJD_A = SceneData.Instance.GetTeamMaterials (_teamA);
        SceneData.TeamJerseyData TJD_B = SceneData.Instance.GetTeamMaterials (_teamB);
        CreateJerseyInternal(TJD_A,TJD_B);
    }
}
