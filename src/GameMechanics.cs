/*
 * Runs one ball of a cricket match as a scene-wide singleton: it records how the ball is bowled,
 * places it on a 3x3 batting grid, turns the swipe timing into bat speed and angle, and packages
 * the result into BallData. Start subscribes OnSwipe to batsman swipes. ReleaseTheBall puts the
 * bowling ball in play, and FindTheExpectedGrid sets the length and direction of the delivery.
 * While startTimer is set, Update counts timeToPlayShotAnimation down. BattingDecision then grades
 * that remaining time through CheckTimingForPlayer and SetShotParameters, EnableBattingBall hands
 * the speed and elevation to BallMovement, and SetBallData scores the ball and raises the
 * completion events. Most per-ball fields are shared across these calls and cleared again in
 * BackToDirectionSelection, so the order of the calls matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;

public class GameMechanics : MonoBehaviour
{
	public Material 				trailMat;
	public Transform				bowlingMarkerTransform;         //position of marker on the pitch
	public Transform 				ballPostionsTransform;         //posistions of the position on GroundAid

	/// <summary>
	/// Clips are played by PlayAudio by index. AudioType and literal indices such as 3, 4, 8, 9,
	/// 10, 11, 14 and 17 pick entries here, so reordering the array changes which sound each event
	/// plays.
	/// </summary>
	public AudioClip[]										AudioFiles;
	public AudioManager 									audio;
	public bool 											crowdaudioControl;
	/// <summary>
	/// Start and stop flags for the crowd fade in Update. ReleaseTheBall clears StartbowlingAudio
	/// and sets StopbowlingAudio, so the crowd level climbs back toward 0 once the ball leaves the
	/// bowler's hand.
	/// </summary>
	public bool 											StartbowlingAudio;
	public bool 											StopbowlingAudio;
	/// <summary>
	/// Current level of the "Crowd_Cheering" mixer. Update lowers it by 10 per second toward -14 or
	/// raises it toward 0, depending on which of the two flags above is set.
	/// </summary>
	public float 											volume;

	public GameObject 										fakeBall;           //fake ball that is used for bowling to enable animation view
	public Slider 											timeScaleSlider;
	/// <summary>
	/// Written by GetExpectedPos as the bowling speed interpolated from the speed meter, so it
	/// holds the last predicted delivery speed.
	/// </summary>
	public float 											randomballSpeed;

	/// <summary>
	/// SetEquippedItems uses indices 0 and 1 for the plain balls (1 when the white-jersey kit is
	/// on). Store balls use ballId + 2 - Length, and index 7 is the fallback for the timer-mode
	/// ball, so the array needs at least eight entries.
	/// </summary>
	public Texture[] _ballTextures;
	public Texture	timerModeBallTex;
	public Texture[]  _batTextures;
	/// <summary>
	/// Player ID of the batsman whose running state stumping and run-out logic looks at. It is
	/// matched against the active and runner batsman IDs, and SetBallData clears it to 0 once a
	/// run-out assigns the outgoing batsman.
	/// </summary>
	public int batsmanIDRunnigToWickets;

	public GameObject timerModeBallInitialPos;
	public GameObject[] timerModeElements;
	public bool IsCommentary;

	/// <summary>
	/// Swipe that drives the shot direction. For an AI left-hander it is the mirrored swipe, while
	/// for a human left-hander it stays raw and userSwipeInput is mirrored instead.
	/// </summary>
	public SwipeDirection 									battingBallDir;

	public int 												 intro;
	public bool 											 playbatmanspecificintro;
	public GameObject 										crowdCameraFlashEffect;
	public int 												RewardCoins;

	public GameObject										bowlingWickets;
	public bool 											isLastWicketBatsman;
	public Material[]				decisionPendingMaterials;			// 0 -EN, 1 - HI

	[HideInInspector]
	private Vector3 batsmanIdlePos;
	/// <summary>
	/// Index into AudioFiles that EnableBattingBall plays at bat contact. SetShotParameters sets it
	/// per timing, and an Up swipe forces it to 10.
	/// </summary>
	public int AudioType;
	/// <summary>
	/// Acceleration used by both GetExpectedPos and ProjectilePosition. Changing it moves every
	/// predicted ball position.
	/// </summary>
	public Vector3 gravity	= new Vector3(0, -9.8f, 0);
	/// <summary>
	/// Swipe as checked against playable shots. For human left-handers it is mirrored, and
	/// BattingDecision resets it to None once the decision is made.
	/// </summary>
	SwipeDirection											userSwipeInput;
	public bool playaudioonce;
	/// <summary>
	/// While true, Update counts down timeToPlayShotAnimation. The StartTimer setter turns it on,
	/// and it is turned off when the shot resolves or the bowling ball is hidden.
	/// </summary>
	private bool startTimer;
	/// <summary>
	/// Set by SetShotParameters for every timing except a human MISS. It gates bat contact in
	/// BattingDecision and chooses between the shot and miss branches in Update.
	/// </summary>
	private bool swippedInRightTime;

    #region public getters and setters

    /// <summary>
    /// Passed into BallData by SetBallData as the caught-by-keeper flag.
    /// </summary>
    public bool IsKeeperCaught
	{
		get { return isKeeperCaught; }
		set { isKeeperCaught = value; }
	}

	public GameObject TargetObject { get => targetObject; }

    /// <summary>
    /// Looks up the hoarding by child name on first use and caches it in the field that
    /// PlayThirdUmpireHoardingAnim also fills, so both paths share a single lookup.
    /// </summary>
    public GameObject GetThirdumpireHoarding
    {
        get
        {
			if (thirdUmpireHoarding == null)
			{
				thirdUmpireHoarding = GlobalHelper.FindChildGameObject(transform, "ThirdUmpire_Hoarding", true);
                }
                return thirdUmpireHoarding;
            }
        }

	/// <summary>
	/// BattingDecision starts each swipe at Bye and lowers it to None only for a playable,
	/// well-timed shot. SetBallData records this value in the score info.
	/// </summary>
	public ByesType ByesOfType
	{
		get { return _byesType; }
		set { _byesType = value; }
	}
	
	/// <summary>
	/// Read by EnableBattingBall. Only when this is true is the ball moved to the bat, given bat
	/// speed and switched to the bat-hit state.
	/// </summary>
	public bool IsConnectionPossibleWithBat
	{
		get { return _isConnectionPossibleWithBat; }
		set { _isConnectionPossibleWithBat = value; }
	}

	public float SwipeSpeedFactor
	{
		get { return swipeSpeedFactor; }
		set { swipeSpeedFactor = value; }
	}
	
	public Vector3 BallVelocityAtFirstBounce
	{
		get { return _ballVelocityAtFirstBounce; }
		set { _ballVelocityAtFirstBounce = value; }
	}

	//triggered while stumping the batting player
	public bool IsStumped
	{
		get { return isStumped; }
		// Setting true stamps the current time and records the running batsman's distance from the
		// stumps. Setting false clears all three stumping values so that CanShowThirdUmpire starts
		// fresh.
		set {
			isStumped = value;
			if (value) {
				_timeWhenStumped = Time.time;
				RecordPlayerDistWhenStumped();
			} else {
				_timeWhenStumped = 0;
				_timeWhenPlayerReachedStumps = 0;
				_playerDistWhenStumped = null;
			}
		}
	}

	//triggered while stumping the batting player
	public void RecordTimeWhenPlayerReachedStumps(float time)
	{
		// Stored for CanShowThirdUmpire, which compares it with the time the stumping was set.
		_timeWhenPlayerReachedStumps = time;
	}

	/// <summary>
	/// Allows a referral only if the batsman was under 3 units from the stumps, or exactly at 0,
	/// when stumped, and the stumping came less than 1.15 s after he reached the stumps. Example:
	/// stumped at 10.0 s after reaching the stumps at 9.0 s gives 1.0 &lt; 1.15, so the result is
	/// true. If the reach time was never recorded it is 0, so the gap is the whole game time.
	/// </summary>
	public bool CanShowThirdUmpire()
	{
		bool ret = false;
		// && binds tighter than ||, so this reads as (known and under 3) or (exactly 0). A null
		// distance fails both tests, because a lifted comparison with null is false.
		if (_playerDistWhenStumped != null && _playerDistWhenStumped < 3.0f || (_playerDistWhenStumped == 0.0f)) {
			if (_timeWhenStumped - _timeWhenPlayerReachedStumps < 1.15f) {
				ret = true;
			}
		}
		return ret;
	}

	/// <summary>
	/// Chooses the striker or the runner by comparing batsmanIDRunnigToWickets with the session IDs
	/// and reads that player's running state. The distance is left null when neither ID matches or
	/// that player has no running state.
	/// </summary>
	private void RecordPlayerDistWhenStumped()
	{
		FSMState state = null;
		if (batsmanIDRunnigToWickets == SingleTon<SessionManager>.Instance.ActiveBatsmanID) {
			state = playerManagementInstance.currentBatsman.GetComponent<MyPlayer>().PlayersFSMObject.GetState((uint)MyPlayer.PlayerAction.PA_BatsmanRunning);
		} else if (batsmanIDRunnigToWickets == SingleTon<SessionManager>.Instance.RunnerBatsmanID) {
			state = playerManagementInstance.Runner.GetComponent<MyPlayer>().PlayersFSMObject.GetState((uint)MyPlayer.PlayerAction.PA_BatsmanRunning);
		}
		if (state != null) {
			PlayerActionImp.BatsmanRunning batsmanRunning = (PlayerActionImp.BatsmanRunning)state;
			_playerDistWhenStumped = batsmanRunning.GetPlayerDistFromStumpes();
		} else {
			_playerDistWhenStumped = null;
		}
	}

	/// <summary>
	/// Lateral swing set by SetSwing and added to the x velocity in GetExpectedPos.
	/// </summary>
	public float Swing
	{
		get { return _swing; }
	}

	public bool AllowGridMovement
	{
		get { return allowGridMovement; }
	}

	public int RunsScoredForTheBall
	{
		get { return _runsScoredForTheBall; }
		set { _runsScoredForTheBall = value; }
	}

	public BallLength CurrentBallLengthType
	{
		get { return currentBallLengthType; }
	}

	/// <summary>
	/// Any value other than None also turns on crowd animation. Setting None does not turn it off
	/// again.
	/// </summary>
	public WicketType WicketType
	{
		get { return wicketType; }
		set
		{
			if (value != WicketType.None)
			{
				SingleTon<GameManager>.Instance.animateCrowd = true;
			}
			wicketType = value;
		}
	}

	public Vector3 VelocityFromBat
	{
		get { return velocityFromBat; }
		set { velocityFromBat = value; }
	}

	public BallType BallType
	{
		get { return ballType; }
		set { ballType = value; }
	}

	public Vector3 MarkerPos
	{
		get { return _markerPos; }
		set { _markerPos = value; }
	}

	public Vector3 BowlerBallReleaseVelocity
	{
		get { return _bowlerBallReleaseVelocity; }
		set { _bowlerBallReleaseVelocity = value; }
	}

	public ShotType SelectedShotType
	{
		get { return _selectedShotType; }
		set { _selectedShotType = value; }
	}

	public float CurrBallSpeed
	{
		get { return currBallSpeed; }
		set { currBallSpeed = value; }
	}

	public bool IsCatch
	{
		get { return _isCatch; }
		set
		{
			_isCatch = value;
		}
	}

	/// <summary>
	/// Where the ball reaches the batting crease. The wide checks, the LBW check and the gizmo
	/// drawing all read it.
	/// </summary>
	public Vector3 BallPosAtStumps
	{
		get { return ballPosAtTheBatsman; }
		set { ballPosAtTheBatsman = value; }
	}

	public float TimeToPlayShotAnimation
	{
		get { return timeToPlayShotAnimation; }
		set { timeToPlayShotAnimation = value; }
	}


	public BallDirection CurBallDir
	{
		get { return curBallDir; }
	}

	public float ShotDirectionAngle
	{
		get { return _shotDirectionAngle; }
	}

	/// <summary>
	/// Speed-meter reading in the range the HUD supplies. GetExpectedPos uses it to interpolate
	/// between the min and max ball speed, and a value over 0.72 makes the ball a leg no-ball.
	/// </summary>
	public float BowlingMeterVal
	{
		get { return bowlingMeterVal; }
	}

	public bool StartTimer
	{
		set
		{
			startTimer = value;
		}
	}

	/// <summary>
	/// Assigned in Awake, so the most recently awoken instance wins.
	/// </summary>
	public static GameMechanics Instance
	{
		get { return _instance; }
	}

	public SwipeDirection UserSwipeInput
	{
		get { return userSwipeInput; }
	}

	public bool IsConnectedWithBat
	{
		get { return isConnectedWithBat; }
	}

	/// <summary>
	/// When true, non-zero PlayStumps calls animate the bowling-end stumps instead of the
	/// batting-end stumps.
	/// </summary>
	public bool IsBowlideSideStump
	{
		get { return isBowlideSideStump; }
		set { isBowlideSideStump = value; }
	}

	#endregion

	private static GameMechanics		_instance = null;

	#region editor visible members

	/// <summary>
	/// Lofted by default. For a PERFECT timing a lofted shot adds 20 to bat speed, and
	/// ShowTimingText uses it to flag a six attempt.
	/// </summary>
	[SerializeField]
	private ShotType 					_selectedShotType = ShotType.LOFT;

	#endregion

	#region private members

    private int early_ShaderID = Shader.PropertyToID("early");
	private int good_ShaderID = Shader.PropertyToID("good");
	private int perfect_ShaderID = Shader.PropertyToID("perfect");
	private int lateButGood_ShaderID = Shader.PropertyToID("lateButGood");
	private int late_ShaderID = Shader.PropertyToID("late");
	private int veryLate_ShaderID = Shader.PropertyToID("veryLate");
	
	/// <summary>
	/// Hashed Animator parameter names. The third-umpire hoarding uses the first two and the
	/// bowling machine uses Shoot.
	/// </summary>
	private int					IsOut_AnimID = Animator.StringToHash("IsOut");
    private int                 Play_AnimID = Animator.StringToHash("Play");
	private int                 Shoot_AnimID = Animator.StringToHash("Shoot");

	private bool 				_isConnectionPossibleWithBat;   //all communication with bat class
	/// <summary>
	/// SetBallData picks one of these at random for a human batsman's four or six popup.
	/// </summary>
	private string[] 			fourMessages = { "Punished", "Firing up" };
	private string[] 			sixMessages = { "Pumped", "Massive", "Tonked", "Go Fetch" };
	private string 				scoreMsg = string.Empty;

	private bool 				isConnectedWithBat;
	private PlayerManagement 	playerManagementInstance;
	private bool 				_isTutorialSet;
	private float 				swipeSpeedFactor;

	/// <summary>
	/// For the bat, added directly to bat speed and to the batting rating. For the ball, read as a
	/// percentage boost to swing. SetShotParameters forces the bat value to 20 while a bought power
	/// shot is active.
	/// </summary>
	private int 				_equippedBatEffectVal;
	private int 				_equippedBallEffectVal;

	private BatSkillType 		_equippedBatType;
	private BallSkillType 		_equippedBallType;
	private bool 				playShotAnim;
	private string 				timingMsg;
	private PlayableShots 		_playableShots;
	/// <summary>
	/// Grid cell after the left-hander mirroring in GetTheGrid. It is used to check which shots are
	/// playable.
	/// </summary>
	private GridPos 			currGridVal;
	/// <summary>
	/// Unmirrored grid cell. EnableBattingBall uses it to index gridPosList for the bat contact
	/// point.
	/// </summary>
	private GridPos 			actualGridVal;
	private float 				ballSpeedOfTheBat;   //speed with which ball move after hitting the bat
	private float 				angleOfElevation ;   //angle with which ball moves with ball after bat
	/// <summary>
	/// Degrees added to the shot direction. EARLY and LATE timings seed it with a random spread,
	/// and SetBattingShotDirection then adds jitter and the swipe offset.
	/// </summary>
	private int 				_shotDirectionAngle;
	private bool 				isStumped;
	private bool 				_isCatch;
	private float 				timeToPlayShotAnimation;
	private BallDirection 		curBallDir;
	private Vector3 			ballPosAtTheBatsman;
	private float 				bowlingMeterVal;   //distance travelled by the needle
	private float 				currBallSpeed;
	private int 				_runsScoredForTheBall;   //runs scored on the ball
	private Vector3 			_bowlerBallReleaseVelocity;   //velocity with which ball is thrown by bowler
	private Vector3 			_ballVelocityAtFirstBounce;   //velocity off ball when it first hit the ground
	private bool 				allowGridMovement;   //enable or disable gridmovement
	private GameObject 			targetObject;
    private GridFollowBatsman 	gridFollowScriptObj;
	private Stumps 				stumpsSciptObj;
	private Stumps 				bowlingStumps;
	private Vector3 			_markerPos;
	private float 				_swing;
	private BallType 			ballType;
	private Vector3 			_batContactPos;
	private Vector3 			velocityFromBat;
	private bool 				_isLeftHanded;
	private bool 				isKeeperCaught;
	/// <summary>
	/// Multiplier on swing chosen by SetBowlingParameters from the bowling style: 3 or 6 for spin,
	/// 1.2 for pace and 2 for medium.
	/// </summary>
	public float spinFactor;

	private BallState			currentBallState;
	private BallLength 			currentBallLengthType;

	private int 				_extraScoredForTheBall;   //extras scored on the ball for wides and noballs

	private ByesType 			_byesType;

	WicketType 					wicketType;

	public PlayerStats 			ps;

	public int sixdistance;

	#endregion

	/// <summary>
	/// Cells of the 3x3 batting grid, numbered length row * 3 + direction column as GetTheGrid
	/// builds them. Example: row 1 and column 1 give 4, GOOD_STRAIGHT. OUT_OF_RANGE marks a ball
	/// outside the grid.
	/// </summary>
	public enum GridPos
	{
		OUT_OF_RANGE = -1,
		SHORT_LEFT,
		SHORT_STRAIGHT,
		SHORT_RIGHT,
		GOOD_LEFT,
		GOOD_STRAIGHT,
		GOOD_RIGHT,
		FULL_LEFT,
		FULL_STRAIGHT,
		FULL_RIGHT,
		COUNT
	}

	public enum ShotType
	{
		GROUNDED,
		LOFT
	}

	public enum BallState
	{
		NONE,
		BOWLING,
		INPLAY,
	}

	/// <summary>
	/// Grades how much time was left on the shot countdown when the swipe came. The order runs from
	/// earliest to latest, with MISS for anything outside the windows.
	/// </summary>
	public enum ShotTiming  //timing of shots placed
	{
		NONE,
		EARLY,
		GOOD,
		PERFECT,
		LATE_BUT_GOOD,
		LATE,
		MISS
	}

	/// <summary>
	/// Splits the PERFECT window into thirds. GetTheSubPart picks the third, and SetShotParameters
	/// uses it to choose bat speed and elevation.
	/// </summary>
	public enum SubDivision  // sub-division for SHOT TIMING PERFECT SELECTED
	{
		NONE,
		LOW,
		MID,
		HIGH
	}
	
	/// <summary>
	/// Lower bounds, in seconds of countdown remaining, for each timing window, checked from early
	/// down to veryLate. With the defaults, 0.25 s left falls between good 0.3 and perfect 0.2 and
	/// grades GOOD. There is one entry per Difficulty value.
	/// </summary>
	[Serializable]
	public class SwipeTimings
	{
		public float early = 0.5f;
		public float good = 0.3f;
		public float perfect = 0.2f;
		public float lateButGood = 0.1f;
		public float late;
		public float veryLate = -0.1f;
	}

	//swipe timings per difficulty
	public SwipeTimings[] 		swipeTimings = new SwipeTimings[Enum.GetNames(typeof(Difficulty)).Length];

	/// <summary>
	/// Base bat speeds per timing that SetShotParameters hands to BallMovement. GOOD and
	/// LATE_BUT_GOOD are jittered by GetRandomSpeed.
	/// </summary>
	[Serializable]
	public class BallSpeedForBatting
	{
		public int early = 15;
		public int good = 35;
		public int perfect = 40;
		public int lateButGood = 35;
		public int late = 10;
		public int veryLate = 10;
	}

	public BallSpeedForBatting _ballSpeedForBatting;
	
	//time interval between each stage in pitch's journey from stage 1 - bowling(bowler), 2 - hit by the batsman(before ball hit the ground
	//3- after hitting the ground(bounce), 4 - after stop(no velocity)
	public float timeInterval = 0.2f;
	public float ballMovementSpeed = 1f;
	
	public BallData _ballData;
	public int arrayValToConsider;                 //val that determines what part of the pitch's journey track and visible	

	/// <summary>
	/// One sample of the ball's path: a time, a position and whether it touched the ground. Start
	/// allocates 500 of them in pointsArr, and OnDrawGizmos draws them.
	/// </summary>
	[Serializable]
	public struct PosNTime
	{
		public float time;
		public Vector3 pos;
		public bool isgrounded;
	}
	public PosNTime[] 				pointsArr;

	#region inspector objs
	
	public GameObject 				bowlingBallObj;    //object of the pitch's ball which starts the bowling
	public List<Transform> 			gridPosList;
	public BallMovement 			_ballMovementScriptObj;
	public Slider 					timingMeter;   //timing meter visible near marker
	public Image 					background;

	#endregion

	/// <summary>
	/// Null means no running batsman state was found when the stumping was recorded.
	/// </summary>
	private float? 					_playerDistWhenStumped;
	private float					 _timeWhenStumped;
	private float					_timeWhenPlayerReachedStumps;
	private bool 					isBowlideSideStump;
	public bool 					FielderDive;
	public bool 					crowdshout;

	/// <summary>
	/// Set when a human plays a perfectly timed lofted shot in any direction other than Up.
	/// </summary>
	public bool 					IsGoingForSIX;

	private int no;

	/// <summary>
	/// Finds the marker and player stats by name, caps the frame rate at 30 and keeps the screen
	/// awake. timeInterval is overwritten to 0.02 here, so the inspector value has no effect.
	/// </summary>
	private void Awake()
	{
		bowlingMarkerTransform = GameObject.Find("BowlingMarker").transform;
		ps = GlobalHelper.FindChildGameObject(transform, "PlayerStats", true).GetComponent<PlayerStats>();
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		_instance = this;
		timeInterval = 0.02f;
		_ballMovementScriptObj = bowlingBallObj.GetComponent<BallMovement>();

	}

/// <summary>
/// Fires the Shoot trigger on the Animator attached to the timer-mode launch point.
/// </summary>
public void AnimateBowlingMachine()
{
	Animator BM_Anim = timerModeBallInitialPos.GetComponent<Animator>();
	BM_Anim.SetTrigger(Shoot_AnimID);
}



	/// <summary>
	/// Each re-enable allows grid movement again and marks no ball in play.
	/// </summary>
	private void OnEnable()
	{
		allowGridMovement = true;
		currentBallState = BallState.NONE;
	}

	/// <summary>
	/// Loads the skill type, effect value and ball texture for the side now playing. Bowling uses
	/// the equipped store ball, and batting uses the equipped bat and clears any ball skill. The
	/// white-jersey kit forces the plain ball and texture index 1.
	/// </summary>
	public void SetEquippedItems(bool isBatting)
	{
		int ballId = SingleTon<StoreManager>.Instance.EquippedBallId;
		int batId = SingleTon<StoreManager>.Instance.EquippedBatId;

		int index = 0;
		if (PlayerManagement.Instance.IsWhiteJersy())
		{
			ballId = 0;
			index = 1;
		}

		if (!isBatting)
		{
			if (ballId != 0)
			{
				_equippedBallType = SingleTon<DataManager>.Instance.GetStoreData(ballId).BallSkillType;
				_equippedBallEffectVal = SingleTon<DataManager>.Instance.GetStoreData(ballId).EffectVal;
				// Store ball IDs are shifted into the array's tail. Example: with 8 textures, ball
				// ID 7 gives 7 + 2 - 8 = index 1.
				fakeBall.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", _ballTextures[ballId + 2 - _ballTextures.Length]);
			}
			else
			{
				fakeBall.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", _ballTextures[index]);
			}
			_equippedBatType = BatSkillType.None;
			_equippedBatEffectVal = 0;
		}
		else
		{
			if (batId != 0)
			{
				_equippedBatType = SingleTon<DataManager>.Instance.GetStoreData(batId).BatSkillType;
				_equippedBatEffectVal = SingleTon<DataManager>.Instance.GetStoreData(batId).EffectVal;
			}
			_equippedBallType = BallSkillType.None;
			_equippedBallEffectVal = 0;

			if (SingleTon<GameManager>.Instance.IsSpecialMode() && SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
			{
				_equippedBatType = BatSkillType.None;
				// Set Red ball for TimerMode
				Texture tex_BallSix = timerModeBallTex == null ? _ballTextures[7] : timerModeBallTex;

			 // Special modes other than HitSixer show the timer ball, falling back to texture 7
			 // when none is assigned. HitSixer leaves the texture as it was.
			 fakeBall.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", tex_BallSix);
			}
			else if (SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
			{
				fakeBall.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", _ballTextures[index]);
			}
		}
	}

	public void SetBowlingSideStumping()
	{
		isBowlideSideStump = true;
	}
	
	/// <summary>
	/// Needs PlayerManagement ready, because most methods dereference its current players. It
	/// subscribes OnSwipe, caches the child objects by name, sets difficulty and hides the bowling
	/// ball until ReleaseTheBall shows it.
	/// </summary>
	private void Start()
	{
		playerManagementInstance = PlayerManagement.Instance;
		// Fixed buffer of 500 path samples for PosNTime.
		pointsArr = new PosNTime[500];
		
		_playableShots = GetComponent<PlayableShots>();
		_swing = 0.0f;
		curBallDir = BallDirection.WIDE;

		EventManager.Instance.AddListener<BatsmanSwipeEvent>(OnSwipe);
		
		_ballData = new BallData();
		ballPostionsTransform = GlobalHelper.FindChildGameObject(transform, "BallPositions", true).transform;
		gridFollowScriptObj = ballPostionsTransform.transform.GetComponent<GridFollowBatsman>();
		stumpsSciptObj = GlobalHelper.FindChildGameObject(transform, "pfWickets", true).GetComponent<Stumps>();
		
		GameObject goTemp = GlobalHelper.FindChildGameObject(transform, "pfBowlingWickets", true);
		if (goTemp != null)
		{
			bowlingStumps = goTemp.GetComponent<Stumps>();
		}
		
		timingMeter = GlobalHelper.FindChildGameObject(transform.parent, "BattingTimingSlider", true).GetComponent<Slider>();

		targetObject = GlobalHelper.FindChildGameObject(transform.parent, "Target", true);

		// Update and CheckTimingForPlayer index swipeTimings by this difficulty, while
		// SetBattingTimingsForPlayer writes entry 0.
		SetGameDifficulty();

		audio = SingleTon<AudioManager>.Instance;

		if (SingleTon<GameManager>.Instance.IsSpecialMode())
		{
			// Special modes show the ball at 1.8 times its size. Other modes hide the timer-mode
			// props instead.
			_ballMovementScriptObj.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
		}
		else
		{
			EnableTimerModeElements(false);
		}
		bowlingBallObj.SetActive(false);
	}
	/// <summary>
	/// Plays at 0.45 volume, and does nothing when there is no AudioManager. input must be a valid
	/// AudioFiles index.
	/// </summary>
	public void PlayAudio(int input)
	{
		if (audio)
		{
			audio.Play(AudioFiles[input], transform, 0.45f);
		}
	}
	
	public void PlayAudio(int input, float volume)
	{
		if (audio)
		{
			audio.Play(AudioFiles[input], transform, volume);
		}
	}

	void SetGameDifficulty()
	{
		SingleTon<GameManager>.Instance.Difficulty = Difficulty.Standard;

		SetTimingMeter();
	}

	private void SetTimingMeter()
	{
	}

	/// <summary>
	/// Shows the batting timer and runs the slider down from its maximum by one unit per second
	/// until it reaches value. Example: max 1 and value 0.3 take about 0.7 s.
	/// </summary>
	private IEnumerator SetTimingMeterMarker (float value)
	{
		HUD.Instance.ShowControl(HUD.ControlType.BattingTimer, true);   

		float meterValue = timingMeter.maxValue;

		timingMeter.value = meterValue;

		while (meterValue > value)
		{
			meterValue -= Time.deltaTime;

			if (meterValue < value)
			{
				meterValue = value;
			}
			timingMeter.value = meterValue;

			yield return new WaitForEndOfFrame();
		}
	}
	//Enable 
	public void EnableTimerModeElements(bool val)
	{
		if (bowlingWickets)
		{
			bowlingWickets.SetActive(!val);
		}
		foreach (GameObject obj in timerModeElements)
		{
			obj.SetActive(val);
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer && obj.name.Equals("TimerModeBallInitialPos"))
			{
                obj.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Returns null for a ball outside the grid. GetTheGrid also refreshes currGridVal as a side
	/// effect.
	/// </summary>
	public SwipeDirection[] GetCurrentPlayableShotList()
	{
		GridPos gridPos = GetTheGrid();
		if (gridPos == GridPos.OUT_OF_RANGE)
		{
			return null;
		}
		return _playableShots.GetShotsList(gridPos);
	}

	/// <summary>
	/// Applies the opponent's batting decision received over the network in place of a local swipe.
	/// Returns false without changes unless the batsman is ready to bat.
	/// </summary>
	public bool MultiplayerBattingDecision()
	{
		InGameManager.Instance.PreviousDirection = (SwipeDirection)SingleTon<NetworkEventManager>.Instance.BattingAttribs.swipe;
		if (playerManagementInstance.currentBatsman != null && playerManagementInstance.currentBatsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_ReadyToBat)
		{
			playShotAnim = true;
			NetworkEventManager.BattingAttributes attribs = SingleTon<NetworkEventManager>.Instance.BattingAttribs;

			// The network sends loft as a bool, so true maps to 1, LOFT.
			SelectedShotType = (ShotType)(attribs.isloft ? 1:0);
			_isConnectionPossibleWithBat = attribs.connectionWithBat;

			battingBallDir = userSwipeInput = (SwipeDirection)attribs.swipe;
			ByesOfType = ByesType.None;
			_shotDirectionAngle = 0;
			// The grid is taken from local length and direction before the network values
			// overwrite curBallDir and currentBallLengthType below.
			currGridVal = GetTheGrid();

			SetShotParameters((ShotTiming)attribs.timing, (SubDivision)attribs.subPart);
			if (userSwipeInput == SwipeDirection.Up )
			{
				AudioType = 10;
			}

			playerManagementInstance.currentBatsman.SetPredefinedBattingParams(attribs.swipe, attribs.ballLengthType, attribs.ballDirection, attribs.randomFactor);
			battingBallDir = (SwipeDirection)attribs.swipe;
			curBallDir = (BallDirection)attribs.ballDirection;
			currentBallLengthType = (BallLength)attribs.ballLengthType;

			return true;
		}
		else
		{
			return false;
		}

	}

	/// <summary>
	/// Handles a swipe only while the batsman is ready to bat. It grades timing, sets shot speed
	/// and angle, and decides whether bat and ball can meet, storing the result in
	/// _isConnectionPossibleWithBat and ByesOfType.
	/// </summary>
	public void BattingDecision(BatsmanSwipeEvent swipeEvent, ShotTiming timing = ShotTiming.NONE)
	{
		if (playerManagementInstance.currentBatsman != null && playerManagementInstance.currentBatsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_ReadyToBat)
		{
			InGameManager.Instance.PreviousDirection = swipeEvent.swipeDirection;
			playShotAnim = true;
			battingBallDir = userSwipeInput = swipeEvent.swipeDirection;
			
			// Only one of the two swipe fields is mirrored: battingBallDir for an AI left-hander,
			// userSwipeInput for a human one.
			if (_isLeftHanded && playerManagementInstance.currentBatsman.IsAIPlayer())
			{
				battingBallDir = InvertSwipeInput(userSwipeInput);//for left handers we have to invert input, but not for AI
			}
			else if (_isLeftHanded)
			{
				userSwipeInput = InvertSwipeInput(userSwipeInput);
			}

			ByesOfType = ByesType.Bye;
			_isConnectionPossibleWithBat = false;
			_shotDirectionAngle = 0;

			// A human swipe is graded from the countdown. AI swipes and callers that pass a timing
			// skip grading and keep the currGridVal from the last GetTheGrid call.
			if (timing == ShotTiming.NONE && !playerManagementInstance.currentBatsman.IsAIPlayer())
			{
				currGridVal = GetTheGrid();
				CheckTimingForPlayer();
			}
			else
			{
				SetShotParameters(timing);
			}

			// Runs after SetShotParameters, so an Up swipe always becomes a soft push at speed 5
			// and elevation 2 whatever the timing, replacing any power-shot bonus.
			if (userSwipeInput == SwipeDirection.Up)
			{ 
				AudioType = 10;
				angleOfElevation = 2;
				ballSpeedOfTheBat = 5;
			}
			
			playerManagementInstance.currentBatsman.SetBattingAnimParams();
			
			// OUT_OF_RANGE is -1, so a ball outside the grid never connects and stays a bye.
			if(currGridVal>=0)
			{
				if (PlayerManagement.Instance.currentBatsman.IsAIPlayer() && timing == ShotTiming.MISS) 
				{
					_isConnectionPossibleWithBat = false;
				}
				else if (_playableShots.IsShotAvailable(currGridVal, userSwipeInput) && swippedInRightTime)
				{
					// Grid names starting with SHORT cover the three short-pitched cells, where a
					// straight Up block is never allowed to connect.
					if ((Enum.GetName(typeof(GridPos), currGridVal)).Contains("SHORT") && userSwipeInput == SwipeDirection.Up)
					{
						_isConnectionPossibleWithBat = false;
					}
					else
					{
						_isConnectionPossibleWithBat = true;
					}
					ByesOfType = ByesType.None;
				}
				else if (swippedInRightTime)
				{
					_isConnectionPossibleWithBat = false;
				}
			}

			if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
			{
				SingleTon<NetworkEventManager>.Instance.OnSwipeSelected(Instance.SelectedShotType == ShotType.LOFT, (int)UserSwipeInput, _isConnectionPossibleWithBat, angleOfElevation, ballSpeedOfTheBat);
				
			}
			
			// Cleared after use, so UserSwipeInput reads None until the next swipe.
			userSwipeInput = SwipeDirection.None;
		}
		
	}
	
	/// <summary>
	/// Toggles the flash effect only when its active state differs from val.
	/// </summary>
	public void EnableCrowdCameraFlashes(bool val)
	{
		if (crowdCameraFlashEffect)
		{
			if(crowdCameraFlashEffect.activeSelf != val)
			crowdCameraFlashEffect.SetActive(val);
		}
	}
	
	/// <summary>
	/// Mirrors left and right, including the diagonals. Up, Down and None pass through unchanged.
	/// </summary>
	private SwipeDirection InvertSwipeInput(SwipeDirection dir)
	{
		//useful if you are playing or batting in 3rd person perspective
		switch (dir)
		{
			case SwipeDirection.Right:
				dir = SwipeDirection.Left;
				break;
			case SwipeDirection.Left:
				dir = SwipeDirection.Right;
				break;
			case SwipeDirection.DownRight:
				dir = SwipeDirection.DownLeft;
				break;
			case SwipeDirection.DownLeft:
				dir = SwipeDirection.DownRight;
				break;
			case SwipeDirection.Upleft:
				dir = SwipeDirection.UpRight;
				break;
			case SwipeDirection.UpRight:
				dir = SwipeDirection.Upleft;
				break;
		}
		return dir;
	}
	
	/// <summary>
	/// Rotates userSwipeInput by 180 degrees, so every direction, including Up and Down, becomes
	/// its opposite.
	/// </summary>
	private void InvertToThirdPersonControls()
	{
		switch (userSwipeInput)
		{
			case SwipeDirection.Right:
				userSwipeInput = SwipeDirection.Left;
				break;
			case SwipeDirection.Left:
				userSwipeInput = SwipeDirection.Right;
				break;
			case SwipeDirection.Up:
				userSwipeInput = SwipeDirection.Down;
				break;
			case SwipeDirection.Down:
				userSwipeInput = SwipeDirection.Up;
				break;
			case SwipeDirection.DownRight:
				userSwipeInput = SwipeDirection.Upleft;
				break;
			case SwipeDirection.DownLeft:
				userSwipeInput = SwipeDirection.UpRight;
				break;
			case SwipeDirection.Upleft:
				userSwipeInput = SwipeDirection.DownRight;
				break;
			case SwipeDirection.UpRight:
				userSwipeInput = SwipeDirection.DownLeft;
				break;
		}
	}
	/// <summary>
	/// Ignores swipes while the AI is batting, and in multiplayer while this client is bowling.
	/// </summary>
	public void OnSwipe(BatsmanSwipeEvent swipeEvent)
	{
		if (!playerManagementInstance.currentBatsman.IsAIPlayer())
		{
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
			{
				return;
			}
			BattingDecision(swipeEvent);
		}
	}

	/// <summary>
	/// Also stops the shot countdown, so a hidden ball can never trigger a shot in Update.
	/// </summary>
	public void HideBowlingBall()
	{
		startTimer = false;
		bowlingBallObj.gameObject.SetActive(false);
	}

	public void SetHighScore(int x, int y)
	{
		TScore = x;
		THighscore = y;
	}
	
	/// <summary>
	/// Builds the cell as length * 3 + direction. Example: length 1 and direction 2 give 5. A
	/// direction past LEG, such as WIDE, leaves -1. For a left-hander the off and leg columns swap,
	/// and curBallDir itself is rewritten, so a second call starts from the swapped column.
	/// </summary>
	public GridPos GetTheGrid()
	{
		int gridPos = -1;

		if (currentBallLengthType >= 0)
		{
			if (curBallDir <= BallDirection.LEG)
			{
				gridPos = (((int)currentBallLengthType) * 3 + ((int)curBallDir));
				
				actualGridVal = (GridPos) gridPos;
				
				if (_isLeftHanded)
				{
					//for lefty things are inverted, needed as the animation goes in reverse
					if (curBallDir == BallDirection.OFF)
					{
						gridPos = gridPos + 2;
						curBallDir = BallDirection.LEG;
					}
					else if (curBallDir == BallDirection.LEG)
					{
						gridPos = gridPos - 2;
						curBallDir = BallDirection.OFF;
					}
				}
			}
		}
		// Also caches the result in currGridVal, which BattingDecision checks.
		return currGridVal = (GridPos)gridPos;
	}

	/// <summary>
	/// Puts the real ball at the bowler's wrist, hides the animation ball, readies the batsman and
	/// idles the bowler. The replay point is recorded so a no-ball can be replayed.
	/// </summary>
	public void ReleaseTheBall(Vector3 wristPos = default)
	{
		
		StartbowlingAudio = false;
		StopbowlingAudio = true;

		bowlingBallObj.transform.position = wristPos;

		ShowFakeBall(false);

		bowlingBallObj.SetActive(true);

		playerManagementInstance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_ReadyToBat);
		playerManagementInstance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);

		currentBallState = BallState.BOWLING;

		ReplaySystem.RecordCriticalPoint(ReplaySystem.ReplayType.NoBall);
	}
	/// <summary>
	/// Invoke finds the method by name, so renaming BackToDirectionSelection silently breaks this
	/// 0.1 s delayed reset.
	/// </summary>
	public void SetToDirectionSelection()
	{
		Invoke("BackToDirectionSelection", 0.1f);
	}
	/// <summary>
	/// Clears the per-ball batting state so the next delivery starts with no swipe, no pending shot
	/// and a full, hidden timing meter.
	/// </summary>
	public void BackToDirectionSelection()
	{
		allowGridMovement = true;
		BowlingMarker.Instance.ChangeColor(Color.white);
		InGameManager.Instance.ResetToDefaults(false);
		battingBallDir = userSwipeInput = SwipeDirection.None;
		playShotAnim = false;
		swippedInRightTime = false;
		ResetTimingMeter();
		_isTutorialSet = false;
	}

	public void ResetPlayerStates()
	{
		playerManagementInstance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_Spawned);
		playerManagementInstance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
		playerManagementInstance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
		playerManagementInstance.keeper.SetStateTo(MyPlayer.PlayerAction.PA_KeepingIdle);
	}

	/// <summary>
	/// True for wides, leg or high no-balls and boundaries. It is false when no BallData exists
	/// yet.
	/// </summary>
	public bool ShowUmpire()
	{
		if (_ballData == null)
		{
			return false;
		}
		if (_ballData.BallType == BallType.Wide || (_ballData.BallType == BallType.LegNoBall) || _ballData.BallType == BallType.HighNoBall || _ballData.ScoreInfo.PlayerScored == 4 || _ballData.ScoreInfo.PlayerScored == 6)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// Restores normal time scale. If the shot can connect, it moves the ball to the unmirrored
	/// grid cell's contact point and hands bat speed and elevation to BallMovement. AI running
	/// starts 0.5 s later.
	/// </summary>
	public void EnableBattingBall()
	{
		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
		{
			SingleTon<NetworkEventManager>.Instance.StartRunCounter();
		}
		Time.timeScale = 1;

		if (_isConnectionPossibleWithBat)
		{
			isConnectedWithBat = true;

			PlayAudio(AudioType, 1f);//changed for all over the ball hitting sounds
		playaudioonce = false;
			// A leg no-ball stays a no-ball even when hit, while any other type becomes valid on
			// contact.
			if (ballType != BallType.LegNoBall)
			{
				ballType = BallType.Valid;
			}
			Vector3 pos = gridPosList[(int)actualGridVal].position;
			bowlingBallObj.transform.position = pos;
			_batContactPos = pos;
			
			ParticleManager.Instance.PlayParticles(ParticleManager.ParticleType.BAT_HIT, _batContactPos,0);

			_ballMovementScriptObj.AngleOfElevationFromBat = angleOfElevation;
			_ballMovementScriptObj.BatSpeed = ballSpeedOfTheBat;
			_ballMovementScriptObj.ChangeBallState(BallMovement.BallState.BAT_HIT);
			Invoke("StartAIRun", 0.5f);
			ShowTimingText();
		}
	}
	
	/// <summary>
	/// For a human, shows the timing text, vibrates and flags six attempts, or plays miss sound and
	/// commentary. For AI only sounds play. The checks compare timingMsg with fixed English text,
	/// so they match only when TextUtils returns exactly these strings.
	/// </summary>
	private void ShowTimingText()
	{
		if (!playerManagementInstance.currentBatsman.IsAIPlayer())
		{
			if (isConnectedWithBat)
			{
				HUD.Instance.UpdateTimingText(timingMsg);

				if (String.Compare(timingMsg, "Perfect Timing!") == 0)
				{
					if (battingBallDir != SwipeDirection.Up)
					{
						InitiateDeviceVibration();
					}

					if (_selectedShotType == ShotType.LOFT)
					{
						if (battingBallDir != SwipeDirection.Up)
						{
							IsGoingForSIX = true;
							_ballMovementScriptObj.EnableBallTrail(true);
						}
					}
					else if (!SingleTon<GameManager>.Instance.ProjectSettings.enableBallTrailAlways)
					{
						_ballMovementScriptObj.EnableBallTrail(false);
					}
				}
				else if (String.Compare(timingMsg, "Good Timing!") == 0 && battingBallDir != SwipeDirection.Up)
				{
					InitiateDeviceVibration();
				}
			}
			else if (battingBallDir != SwipeDirection.None && !InGameManager.Instance.isLastBallHitBatsman && Instance.WicketType == WicketType.None)
			{
				PlayAudio(14);
				if (Instance.WicketType == WicketType.None)
				{
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BallMiss, false);
				}
			}
		}
		else 
		{
			if (isConnectedWithBat)
			{
				if (String.Compare(timingMsg, "Perfect Timing!") == 0)
				{
					PlayAudio(4);
				}
				if (String.Compare(timingMsg, "Timed Early!") == 0 || String.Compare(timingMsg, "Good Timing!") == 0 || String.Compare(timingMsg, "Late Timing!") == 0)
				{
					PlayAudio(11);
				}
			}
		}
	}

	public void InitiateDeviceVibration()
	{
		if (SingleTon<GameManager>.Instance.DeviceVibration)
		{
			Handheld.Vibrate();
		}
	}

	/// <summary>
	/// Only after bat contact. A player six plays clip 9 after 0.1 s, otherwise clip 8 plays after
	/// 1.25 s.
	/// </summary>
	public void StartSixSound(bool player)
	{
		if (isConnectedWithBat)
		{
			StartCoroutine(PlaySixSound(player));
		}
	}
	
	private IEnumerator PlaySixSound(bool player)
	{
		if (player)
		{
			yield return new WaitForSeconds(0.1f);
			PlayAudio(9, 1f);
		}
		else 
		{
			yield return new WaitForSeconds(1.25f);
			PlayAudio(8, 1f);
		}
	}
	
	/// <summary>
	/// Classifies the delivery at the batsman into a length row by height and a direction column by
	/// x, using grid marker positions. The off-side wide check runs first unless the ball is
	/// already a leg no-ball.
	/// </summary>
	public void FindTheExpectedGrid(float heightOfBallAtBatsman, float ballPosX)
	{
		if (ballType != BallType.LegNoBall)
		{
			 CheckForOffSideWide();
		}

		//for length
		float length = (gridPosList[4].position.x - gridPosList[3].position.x) / 2;
	   // Rows come from markers 1 (short), 4 (good) and 7 (full). Example: y1 = 1.2 and y4 = 0.8
	   // give height 0.2, so above 1.4 is a high no-ball and above 0.9 is short.
	   float height = (gridPosList[1].position.y - gridPosList[4].position.y) / 2;
		if (heightOfBallAtBatsman > (gridPosList[4].position.y + height*0.5f))
		{
			if (heightOfBallAtBatsman > (gridPosList[1].position.y + height))
			{
				ballType = BallType.HighNoBall;
				currentBallLengthType = BallLength.HEIGHT_WIDE;
			}
			else
			{
				currentBallLengthType = BallLength.SHORT_LENGTH;
			}
		}
		else if (heightOfBallAtBatsman > gridPosList[7].position.y)
		{
			currentBallLengthType = BallLength.GOOD_LENGTH;
		}
		else
		{
			currentBallLengthType = BallLength.FULL_LENGTH;
		}
		
		//for direction
		float mid = gridPosList[4].position.x;
		float left = gridPosList[3].position.x;
		float right = gridPosList[5].position.x;

		//direction
		if (ballPosX >= mid - length * 1.5f && ballPosX <= mid + length * 1.5f)
		{
			curBallDir = BallDirection.STRAIGHT;
		}
		else if (ballPosX >= left - length && ballPosX <= left + length)
		{
			curBallDir = BallDirection.OFF;
		}
		else if (ballPosX >= right - length && ballPosX <= right + length)
		{
			curBallDir = BallDirection.LEG;
		}
		else
		{
			curBallDir = BallDirection.WIDE;
		}
	}
	
	/// <summary>
	/// For an AI bowler the speed and swing controls are always hidden, since val is false. Every
	/// other control follows isEnabled.
	/// </summary>
	public void EnableBowlingControls(HUD.ControlType type, bool isEnabled)
	{
		bool val  = false;
		bool _isEnabled = isEnabled;
		
		if (playerManagementInstance.currentBowler.IsAIPlayer())
		{
			if (type == HUD.ControlType.SpeedControl || type == HUD.ControlType.SwingControl)
			{
				_isEnabled = val ? isEnabled : false;
			}
		}
		
		HUD.Instance.ShowControl(type, _isEnabled);         //enable controls
	}

	/// <summary>
	/// Sets where the swing needle stops and swings from, based on the bowling style's name.
	/// Example: a human leg spinner gets 0 and 0.5, and an off spinner gets 0.5 and 1. AI spinners
	/// are fixed at 0 for leg spin or 1 for off spin.
	/// </summary>
	public void AnimateDirectionSelection(bool enable, float speed = 1)       //moves the marker
	{
		float stopPoint = 0f;            //point where marker stops
		float swingPoint = 1f;          //for swing - depends on the bowling style of player - straight(1), leg or off side bowling - as per the story mode

		if (playerManagementInstance.currentBowler.Properties.bowlingStyle.ToString().Contains("LegSpin")) 
		{
			swingPoint = 0.5f;
		}
		else if (playerManagementInstance.currentBowler.Properties.bowlingStyle.ToString().Contains("OffSpin"))
		{
			stopPoint = 0.5f;
		}

		if (playerManagementInstance.currentBowler.IsAIPlayer())
		{
			if (playerManagementInstance.currentBowler.Properties.bowlingStyle.ToString().Contains("LegSpin")) 
			{
				stopPoint = swingPoint = 0f;
			}

			else if (playerManagementInstance.currentBowler.Properties.bowlingStyle.ToString().Contains("OffSpin")) 
			{
				stopPoint = swingPoint = 1f;
			}
		}
		
		if (HUD.Instance)
		{
			if (enable)
			{
				HUD.Instance.ActivateSwingDirectionControl(speed, stopPoint, swingPoint);
			}
			else
			{
				HUD.Instance.StopBowlingControl();
			}
		}
	}

	public void AnimateBallSpeedSelection(bool enable, float speed = 1f, float stopAt = 0f)
	{
		if (enable)
		{
			HUD.Instance.ActivateSpeedControl(speed, stopAt);
		}
		else 
		{
			HUD.Instance.StopBowlingControl();
		}
	}
	
	/// <summary>
	/// Returns -1 as a sentinel when no HUD exists.
	/// </summary>
	public float GetBowlingSpeed()
	{
		if (HUD.Instance)
		{
			return HUD.Instance.SpeedValue;
		}
		else
		{
			return -1;
		}
	}
	public bool IsBallSpeedControlStopped()
	{
		return (HUD.Instance.IsStateStopped);
	}
	
	/// <summary>
	/// Takes the bowling speed from the opponent's network data. Above 0.72 it is a leg no-ball
	/// worth one extra, matching SetBowlingSpeed.
	/// </summary>
	public void SetBowlingSpeedMultiplayer()
	{
		float speed = SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.speed;
		if (speed > 0.72f)
		{
			Debug.Log("NO Balll SetBowlingSpeedMultiplayer"+ speed);
			ballType = BallType.LegNoBall;
			_extraScoredForTheBall = 1;
		}
		else
		{
			ballType = BallType.Valid;
			_extraScoredForTheBall = 0;
		}
		bowlingMeterVal = speed;
	}
	
	/// <summary>
	/// A speed reading above 0.72 means the bowler overstepped, so the ball becomes a leg no-ball
	/// worth one extra. In multiplayer the reading is also sent to the opponent.
	/// </summary>
	public void SetBowlingSpeed()
	{
		if (HUD.Instance.SpeedValue > 0.72f)
		{
			Debug.Log("NO Ball SetBowlingSpeed" + HUD.Instance.SpeedValue);
			ballType = BallType.LegNoBall;
			_extraScoredForTheBall = 1;
		}
		else
		{
			ballType = BallType.Valid;
			_extraScoredForTheBall = 0;
		}
		bowlingMeterVal = HUD.Instance.SpeedValue;
		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
		{
			SingleTon<NetworkEventManager>.Instance.OnSpeedSelected(HUD.Instance.SpeedValue);
		}
	}
	
	/// <summary>
	/// Player swing is scaled by the tutorial state or spinFactor, boosted by a swing ball and
	/// clamped to ±5. HUD swing is centred on 0.5, and in multiplayer the bowler sends it while the
	/// batter reads it. For AI bowlers this also picks and applies a random speed.
	/// </summary>
	public void SetSwing(float swing = 0, bool playerSwing = false)
	{
		if (playerSwing)
		{
			_swing = swing;
			if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.FULL_LENGTH))
			{
				_swing *= 2f;
			}
			else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.INSWINGER) || SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.LEGSPIN))
			{
				_swing *= 5f;
			}
			else
			{
				_swing *= spinFactor;
			}

			if (_equippedBallType == BallSkillType.Swing || _equippedBallType == BallSkillType.Both)
			{
				if (!playerManagementInstance.currentBowler.IsAIPlayer())
				{
					// A swing ball adds its effect as a percentage. Example: swing 1.0 with effect
					// 20 becomes 1.2.
					_swing += (_equippedBallEffectVal) * 0.01f * _swing;
				}
			}
			_swing = Mathf.Clamp(_swing, -5f, 5f);
		} 
		else if (HUD.Instance)
		{
			float val = HUD.Instance.SwingValue;
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
			{
				if (!SingleTon<NetworkEventManager>.Instance.isBatting)
				{
					SingleTon<NetworkEventManager>.Instance.OnSwingSelected(val);
				}
				else
				{
					val = SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.swing;
				}
			}
			// Example: a HUD value of 0.8 with spinFactor 6 gives (0.8 - 0.5) * 6 = 1.8. Active
			// tutorials reset it to 0.
			_swing = val - 0.5f;
			_swing *= spinFactor;
			
			if (SingleTon<TutorialManager>.Instance.IsTutorialActive())
			{
				_swing = 0f;
			}
		}
		if (playerManagementInstance.currentBowler.IsAIPlayer()) //set variable randoms speeds
		{
			HUD.Instance.PickRandomSpeed();
			SetBowlingSpeed();
		}
	}
	
	public void CurrBallVelocity(float speed)
	{
		currBallSpeed = speed;
	}

	/// <summary>
	/// Must run before grid calculations for a batsman, because GetTheGrid mirrors columns from
	/// this flag.
	/// </summary>
	public void SetGridCalculationForLefty(bool isLefty)
	{
		_isLeftHanded = isLefty;
		gridFollowScriptObj.SetGridOffset();
	}
	
	private void UpdateTimingMeter()
	{
		timingMeter.value = timeToPlayShotAnimation;
	} 
	
	/// <summary>
	/// Refills the meter to 1 and hides it until the next delivery.
	/// </summary>
	public void ResetTimingMeter()
	{ 
		timingMeter.value = 1f; 
		HUD.Instance.ShowControl(HUD.ControlType.BattingTimer,false);
	}	
	
	/// <summary>
	/// Counts the shot window down each frame, triggers the shot or the miss, fades crowd audio
	/// and, in HitSixer, shows the black panel except while a hit ball is active.
	/// </summary>
	private void Update()
	{
		if (startTimer)
		{
			timeToPlayShotAnimation -= Time.deltaTime;
			
			// With the default timings this fires between 0.1 s and 0.2 s remaining, the PERFECT
			// window, to move the batting tutorial to PlayShot once per ball.
			if (timeToPlayShotAnimation >= swipeTimings[(int)SingleTon<GameManager>.Instance.Difficulty].lateButGood && 
			    timeToPlayShotAnimation <= swipeTimings[(int)SingleTon<GameManager>.Instance.Difficulty].perfect &&
			    SingleTon<TutorialManager>.Instance.IsBattingTutorial() &&
			    !_isTutorialSet && SingleTon<GameManager>.Instance.IsTutorialActive &&
			    SingleTon<TutorialManager>.Instance.currentState != TutorialStates.TutorialComplete &&
			    SingleTon<TutorialManager>.Instance.currentState != TutorialStates.Stumping &&
				SingleTon<TutorialManager>.Instance.currentState != TutorialStates.TrailABall)
			{
				if (SingleTon<TutorialManager>.Instance.currentState != TutorialStates.PlayShot)
				{
					SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.PlayShot);
				}
				_isTutorialSet = true;
			}

			if (!swippedInRightTime)
			{
				UpdateTimingMeter();
			}

			if (timeToPlayShotAnimation >= 0 && timeToPlayShotAnimation <= 0.5f)
			{
				BowlingMarker.Instance.ChangeColor(Color.green);
			}

			// A well-timed swipe waits for the countdown to reach zero before the batting
			// animation starts.
			if (timeToPlayShotAnimation <= 0 && swippedInRightTime && playShotAnim)
			{
				playerManagementInstance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_Batting);
				
				startTimer = false;
				
				DisableBowlingCtrls();
			}
			else if (!swippedInRightTime && playShotAnim)
			{
				PlayAudio(14);
				StartCoroutine(PlayBallMissAudio());
				playerManagementInstance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_Batting);
				
				startTimer = false;

				DisableBowlingCtrls();
			}
		}

		if (!IsCommentary)
		{
			if (StartbowlingAudio && volume > -14f)
			{
				volume -= Time.deltaTime * 10;
				if (audio)
				{
					audio.SetControlAudioMixer("Crowd_Cheering", volume);
				}
			}
			if (StopbowlingAudio && volume < 0.0f)
			{
				volume += Time.deltaTime * 10;
				if (audio)
				{
					audio.SetControlAudioMixer("Crowd_Cheering", volume);
				}
			}
		}

		if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
		{
			if (_ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT && bowlingBallObj != null && bowlingBallObj.activeInHierarchy)
			{
				_blackPanel.SetActive(false);
			}
			else
			{
				_blackPanel.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Delayed 0.13 s. It voices the miss only when no wicket fell and the last ball hit the
	/// batsman.
	/// </summary>
	private IEnumerator PlayBallMissAudio()
	{
		yield return new WaitForSeconds(0.13f);
		if (Instance.WicketType == WicketType.None && InGameManager.Instance.isLastBallHitBatsman)
		{
			InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BallMiss, false);
		}
	}

	void DisableBowlingCtrls()
	{
		Instance.EnableBowlingControls(HUD.ControlType.SwingControl, false);
		Instance.EnableBowlingControls(HUD.ControlType.SpeedControl, false);
		BowlingMarker.Instance.ShowMarker(false);
		HUD.Instance.EnableBattingUI(false);
		HUD.Instance.ShowSideSelectionBtns(false);
	}

	/// <summary>
	/// Sets the camera's target first and enables following only after the delay.
	/// </summary>
	IEnumerator FollowBowlingBall(Transform ball, float timeInSeconds = 0.2f )
	{
		CameraManager.Instance.FollowBall = ball;
		yield return new WaitForSeconds(timeInSeconds);
		CameraManager.Instance.StartCameraFollow = true;
	}
	/// <summary>
	/// Starts running for an AI batsman, or for a bot opponent while this client bowls, if the ball
	/// is still in its bat-hit state. Running is skipped when the selected fielder's target is
	/// within 15 units of the scoring centre.
	/// </summary>
	private void StartAIRun()
	{
		bool lable = true;

		if (playerManagementInstance.SelectedPlayer != null && Vector3.Distance(SingleTon<ScoreManager>.Instance.scoringCenter.position, playerManagementInstance.SelectedPlayer.FieldingTarget) < 15.0f)
		{
			lable = false;
		}

		bool isAIClient = false;
		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting && MatchMaker.Instance.IsBot ())
		{
			isAIClient = true;
		}
		
		if (isAIClient || playerManagementInstance.currentBatsman.IsAIPlayer())
		{
			if (_ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT && lable == true)
			{
				playerManagementInstance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
				playerManagementInstance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
			}
		}
	}


	/// <summary>
	/// Maps the remaining countdown onto the timing windows. Example with the defaults: 0.4 is
	/// EARLY, 0.15 is PERFECT, 0.05 is LATE_BUT_GOOD, -0.05 is LATE, and 0.6 or -0.2 is a MISS. A
	/// value on a shared bound takes the earlier window, because that test comes first.
	/// </summary>
	private void CheckTimingForPlayer()
	{
		ShotTiming timing;
		SubDivision subPart = SubDivision.NONE;
		int difficulty = (int)SingleTon<GameManager>.Instance.Difficulty;//sets difficulty to int

		if (timeToPlayShotAnimation >= swipeTimings[difficulty].good && timeToPlayShotAnimation <= (swipeTimings[difficulty].early))
		{	
			timing = ShotTiming.EARLY;
			// Integer Range excludes its maximum, so an early shot is pushed -90 to -11 degrees,
			// and a late one below gets 10 to 89.
			_shotDirectionAngle = UnityEngine.Random.Range(-90, -10);
		}
		else if (timeToPlayShotAnimation >= swipeTimings[difficulty].perfect && timeToPlayShotAnimation <= (swipeTimings[difficulty].good))
		{
			timing = ShotTiming.GOOD;
		}
		else if (timeToPlayShotAnimation >= swipeTimings[difficulty].lateButGood && timeToPlayShotAnimation <= (swipeTimings[difficulty].perfect))
		{
			subPart = GetTheSubPart(swipeTimings[difficulty].lateButGood, swipeTimings[difficulty].perfect, timeToPlayShotAnimation);
			timing = ShotTiming.PERFECT;
		}
		else if (timeToPlayShotAnimation >= swipeTimings[difficulty].late && timeToPlayShotAnimation <= (swipeTimings[difficulty].lateButGood))
		{
			timing = ShotTiming.LATE_BUT_GOOD;
		}
		else if (timeToPlayShotAnimation <= swipeTimings[difficulty].late && timeToPlayShotAnimation > (swipeTimings[difficulty].veryLate))
		{
			timing = ShotTiming.LATE;
			_shotDirectionAngle = UnityEngine.Random.Range(10, 90);
		}
		else
		{
			timing = ShotTiming.MISS;
		}

		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
		{
			SingleTon<NetworkEventManager>.Instance.OnTimingSelected((int)timing ,(int)subPart);
		}

		SetShotParameters(timing, subPart);
	}
	
	/// <summary>
	/// Splits the band into thirds measured up from min. Example: min 0.1 and max 0.2 give LOW up
	/// to 0.133, MID up to 0.166 and HIGH above. LOW is therefore the latest part of the perfect
	/// window.
	/// </summary>
	private SubDivision GetTheSubPart(float min, float max, float cur)
	{
		float middle1 = (max - min);
		middle1 = middle1 > 0 ? middle1 : -middle1;

		if (cur <= (min + (middle1 * 0.33f)))
		{
			return SubDivision.LOW;
		}
		else if (cur <= (min + (middle1 * 0.66f)))
		{
			return SubDivision.MID;
		}
		else
		{
			return SubDivision.HIGH;
		}
	}
	
	/// <summary>
	/// Integer Range excludes the upper bound, so the result lies from val - 5 to val + 4.
	/// </summary>
	private int GetRandomSpeed(int val)
	{
		// 5 is just a random value, we calculated the speeds via trial and error, and there are no hard rules there, you can keep any random speed
		return (UnityEngine.Random.Range((val - 5), (val + 5)));
	}

	/// <summary>
	/// Sets the timing text, contact sound, bat speed and elevation for a timing, after first
	/// fixing the shot direction. Power bats and bought power shots then add speed for a human
	/// batsman, spending one power shot per shot.
	/// </summary>
	private void SetShotParameters(ShotTiming timing, SubDivision val = SubDivision.NONE)
	{
		SetBattingShotDirection(battingBallDir);
		SingleTon<TutorialManager>.Instance.SetShotType(timing);
		switch (timing)
		{
			case ShotTiming.EARLY:
				timingMsg = TextUtils.Get(Locale.TIMING_EARLY);
				AudioType = 11;
				swippedInRightTime = true;

				ballSpeedOfTheBat = _ballSpeedForBatting.early;
				if(SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
				{ 
				angleOfElevation = UnityEngine.Random.Range(40, 70);
				}
				else
				{ 
				angleOfElevation = UnityEngine.Random.Range(20, 40); // timmed miscue
				}
				break;
			
			case ShotTiming.GOOD:
				timingMsg = TextUtils.Get(Locale.TIMING_GOOD);
				AudioType = 11;
				swippedInRightTime = true;
				ballSpeedOfTheBat = GetRandomSpeed(_ballSpeedForBatting.good);
				angleOfElevation = 20;
				ShotConnectedProperly();
				break;
			
			// Example: a MID lofted shot gets 40 + 20 + 20 = 80 speed and 50 / 2 = 25 elevation
			// outside HitSixer. An Up swipe keeps earlier values here, because BattingDecision
			// overrides them.
			case ShotTiming.PERFECT:
				timingMsg = TextUtils.Get(Locale.TIMING_PERFECT);
				AudioType = 4;
				swippedInRightTime = true;
				ShotConnectedProperly();
				if (battingBallDir != SwipeDirection.Up)
				{
					switch (val)
					{
						case SubDivision.LOW:
							ballSpeedOfTheBat = _ballSpeedForBatting.perfect;
							angleOfElevation = 25;
							break;
						case SubDivision.MID:
							ballSpeedOfTheBat = _ballSpeedForBatting.perfect + 20;
							if (SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
							{
							angleOfElevation = 50;
							}
							else
							{
							angleOfElevation = 30;
							}
							break;
						case SubDivision.HIGH:
							ballSpeedOfTheBat = _ballSpeedForBatting.perfect + 5;
							angleOfElevation = 30;
							break;
						case SubDivision.NONE:
							ballSpeedOfTheBat = _ballSpeedForBatting.perfect;
							angleOfElevation = 20;
							break;
					}
					if (SelectedShotType == ShotType.LOFT)
					{
						ballSpeedOfTheBat += 20;
					}
					angleOfElevation /= 2;
				}
				break;
			
			case ShotTiming.LATE_BUT_GOOD:
				timingMsg = TextUtils.Get(Locale.TIMING_GOOD);
				AudioType = 11;
				swippedInRightTime = true;
				ShotConnectedProperly();
				if (battingBallDir != SwipeDirection.Up)
				{
					ballSpeedOfTheBat = (GetRandomSpeed(_ballSpeedForBatting.lateButGood));
					angleOfElevation = 25;
				}
				break;
			
			case ShotTiming.LATE:
				timingMsg = TextUtils.Get(Locale.TIMING_LATE);
				AudioType = 11;
				swippedInRightTime = true;
				ballSpeedOfTheBat = _ballSpeedForBatting.late;
				// Range(1, 3) returns 1 or 2, so half of late shots become miscues. On 2 only the
				// speed is set, and angleOfElevation keeps its previous value.
				int ra = UnityEngine.Random.Range(1, 3);
				if (ra == 1)
				{
					// timmed miscue
					ballSpeedOfTheBat = UnityEngine.Random.Range(10, 15);
					if(SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
					{
					angleOfElevation = UnityEngine.Random.Range(45, 70);
					}
					else
					{
						angleOfElevation = UnityEngine.Random.Range(20, 30);
					}
				}
				break;
			case ShotTiming.MISS:
				timingMsg = "Miss Timed!";
				AudioType = 3;
				// AI swipes count as in time even on a miss. BattingDecision separately stops an
				// AI MISS from connecting.
				if (PlayerManagement.Instance.currentBatsman.IsAIPlayer()){
				swippedInRightTime = true;
				}
				else {
				swippedInRightTime = false;
				}
				break;
		}
		bool bShopIsOpen = SingleTon<StoreManager>.Instance.IsPowerShotsAvailable() && InGameManager.Instance.IsPowerShotActivated;
		if (bShopIsOpen)
		{
			_equippedBatEffectVal = 20;
		}

		if (_equippedBatType == BatSkillType.Power || _equippedBatType == BatSkillType.Both || bShopIsOpen)
		{
			if (!playerManagementInstance.currentBatsman.IsAIPlayer())
			{
				SingleTon<StoreManager>.Instance.AddPowerShots(-1);
				ballSpeedOfTheBat += (_equippedBatEffectVal);
			}
		}
	}

	/// <summary>
	/// During the trail-a-ball tutorial, reports a connected shot so the tutorial can advance.
	/// </summary>
	void ShotConnectedProperly()
	{
		if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.currentState == TutorialStates.TrailABall)
		{
			EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.ConnectShot));
		}
	}

	/// <summary>
	/// Adds -15 to 14 degrees of jitter, then a fixed offset per swipe, on top of any timing
	/// spread. Example: a late spread of 50 with jitter 5 and a Right swipe gives 145. Up and Down
	/// both add 180.
	/// </summary>
	private void SetBattingShotDirection(SwipeDirection dir)
	{
		_shotDirectionAngle += UnityEngine.Random.Range(-15, 15);
		switch (dir)
		{
			case SwipeDirection.Up:
				_shotDirectionAngle += 180;
				break;
			case SwipeDirection.Down:
				_shotDirectionAngle += 180;
				break;
			case SwipeDirection.Left:
				_shotDirectionAngle += -90;
				break;
			case SwipeDirection.Right:
				_shotDirectionAngle += 90;
				break;
			case SwipeDirection.DownLeft:
				_shotDirectionAngle += -135;
				break;
			case SwipeDirection.DownRight:
				_shotDirectionAngle += 135;
				break;
			case SwipeDirection.Upleft:
				_shotDirectionAngle += -45;
				break;
			case SwipeDirection.UpRight:
				_shotDirectionAngle += 45;
				break;
		}
	}

	/// <summary>
	/// Must run once per ball after play ends, because it ends by clearing isConnectedWithBat. It
	/// sets extras and wickets, moves runs into extras where needed, updates stats and commentary,
	/// and in multiplayer raises or posts the BallData.
	/// </summary>
	public void SetBallData()
	{
		if (InGameManager.Instance.IsFreeHit)
		{
			HUD.Instance.EnableFreeHIT(false);
		}

		if (Instance.WicketType != WicketType.None)
		{
			InGameManager.Instance.isLastBallHitBatsman = false;
		}

		InGameManager.Instance.PreviousScore = _runsScoredForTheBall;

		_ballData.SetBallData(SingleTon<SessionManager>.Instance.ActiveBowlerID, ballType, IsKeeperCaught);
		_ballData.SetBattingData(SingleTon<SessionManager>.Instance.ActiveBatsmanID, _batContactPos, velocityFromBat, 2.0f);

		// Wides and leg no-balls carry one extra, and a leg no-ball cancels every wicket except a
		// run-out. A high no-ball gets no automatic extra here.
		if (ballType == BallType.Wide || (ballType == BallType.LegNoBall))
		{
			_extraScoredForTheBall = 1;
			if (ballType == BallType.LegNoBall && WicketType != WicketType.Runout)
			{
				WicketType = WicketType.None;
			}
		}
		else
		{
			_extraScoredForTheBall = 0;
		}

		int outgoingBatsmanId = SingleTon<SessionManager>.Instance.ActiveBatsmanID;
		if (WicketType == WicketType.Runout)
		{
			if (batsmanIDRunnigToWickets == SingleTon<SessionManager>.Instance.ActiveBatsmanID || batsmanIDRunnigToWickets ==
			    SingleTon<SessionManager>.Instance.RunnerBatsmanID)
			{
				outgoingBatsmanId = batsmanIDRunnigToWickets;
				batsmanIDRunnigToWickets = 0;
			}
			
		}

		if (WicketType != WicketType.Runout && WicketType != WicketType.None)
		{
			_runsScoredForTheBall = 0;
		}

		if (_ballData.BallType != BallType.Wide)
		{
			InGameManager.Instance.IsFreeHit = false;
		}
		
		// || binds looser than &&, so every wide, and any no-ball not hit by the bat, has its runs
		// moved to extras. Example: a wide with 2 runs run gives 3 extras and 0 runs.
		if (ballType == BallType.Wide || ((ballType == BallType.LegNoBall) || ballType == BallType.HighNoBall) && !isConnectedWithBat)
		{
			_extraScoredForTheBall = _extraScoredForTheBall + _runsScoredForTheBall;
			_runsScoredForTheBall = 0;
		}
		
		//Runs
		if (!SingleTon<SessionManager>.Instance.IsAutoSessionInProgress && !playerManagementInstance.currentBatsman.IsAIPlayer())
		{
			PlayerStats.TotalNoOfRuns += _runsScoredForTheBall;
			PluginController.CallLeaderBoardID(LeaderboardNames.TotalScore, PlayerStats.TotalNoOfRuns);
		}
		ps.SaveUserDetails();
		_ballData.SetScoreInfo(_runsScoredForTheBall, _extraScoredForTheBall, ByesOfType);

		// Ends up false only when a wicket fell and the outgoing batsman is not the active
		// striker, which is a runner run out.
		isLastWicketBatsman = true;
		if (WicketType != WicketType.None && SingleTon<SessionManager>.Instance.ActiveBatsmanID != outgoingBatsmanId)
		{
			isLastWicketBatsman = SingleTon<SessionManager>.Instance.ActiveBatsmanID == outgoingBatsmanId;
		}
		
		// Credits the dismissal to the selected fielder when one exists, otherwise to the bowler.
		_ballData.SetWicketsInfo(WicketType, outgoingBatsmanId, (PlayerManagement.Instance.SelectedPlayer != null)? PlayerManagement.Instance.SelectedPlayer.PlayerId : SingleTon<SessionManager>.Instance.ActiveBowlerID);
		
		if (_runsScoredForTheBall <= 3 && WicketType == WicketType.None && ballType == BallType.Valid && !Instance.isStumped)
		{
			if (_runsScoredForTheBall == 0)
			{
				if (Instance.battingBallDir == SwipeDirection.Up && isConnectedWithBat)
				{
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.DEFENCE_NORMAL, false);
				}

				if (!isConnectedWithBat)
				{
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.DOT_BALL_1, 3, false);
				}
				else
				{
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.DOT_BALL_2, false);
				}
			}
			else if (SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamA)
			{
				RunScoredCOmmentary();
			}
			else if (!FielderDive)
			{
				RunScoredCOmmentary();
			}
		}

		if (!playerManagementInstance.currentBowler.IsAIPlayer() && WicketType != WicketType.None && WicketType != WicketType.Runout && ps!=null)
		{
			if (!SingleTon<SessionManager>.Instance.IsAutoSessionInProgress)
			{
				PlayerStats.TotalNoOfWickets++;

				// The achievement fires only on the exact count of 50.
				if (PlayerStats.TotalNoOfWickets == 50)
				{
					PluginController.CallAchivementID(AchievementNames.Hunger_for_wickets, false);
				}
				PluginController.CallLeaderBoardID(LeaderboardNames.Wickets, PlayerStats.TotalNoOfWickets);
			}
			ps.SaveUserDetails();
		}

		// A bowling client raises BallCompleted itself only against a bot, otherwise waiting for
		// the network data. A batting client marks the data processed, raises the event and posts
		// it.
		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
		{
			if (!SingleTon<NetworkEventManager>.Instance.isBatting)
			{
				if (MatchMaker.Instance.IsBot())
				{
					Instance.RaiseBallData();
					SingleTon<NetworkEventManager>.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_TURN);
				}
				else
				{
					if (SingleTon<NetworkEventManager>.Instance.IsBallDataDone)
					{
						SingleTon<NetworkEventManager>.Instance.BowlingSideRaiseData();
					}
				}
			}
			else
			{
				SingleTon<NetworkEventManager>.Instance.IsBallDataProcessed = true;
				Instance.RaiseBallData();
			}
			if (SingleTon<NetworkEventManager>.Instance.isBatting)
			{
				SingleTon<NetworkEventManager>.Instance.PostBallData();
			}
		}
		
		
		if (Instance.RunsScoredForTheBall > 0 && !playerManagementInstance.currentBatsman.IsAIPlayer())
		{
			if (Instance.RunsScoredForTheBall == 4)
			{
				scoreMsg = fourMessages[UnityEngine.Random.Range(0, fourMessages.Length)];
				StartCoroutine(ShowScorePopUp (scoreMsg));
			}
			else if (Instance.RunsScoredForTheBall == 6)
			{
				scoreMsg = sixMessages[UnityEngine.Random.Range(0, sixMessages.Length)];
				StartCoroutine(ShowScorePopUp(scoreMsg));
			}
		}
		isConnectedWithBat = false;
	}

	public void OverrideWicket()
	{
		_ballData.WicketInfo.ResetWicketType();
		InGameManager.Instance.IsGivenToThirdUmpire = false;
	}
	
	/// <summary>
	/// Queues a BallCompleted event carrying _ballData.
	/// </summary>
	public void RaiseBallData()
	{
		EventManager.Instance.QueueEvent(new BallCompleted(_ballData));
	}

	/// <summary>
	/// Only 1, 2 and 3 runs have commentary lines. Other scores say nothing here.
	/// </summary>
	void RunScoredCOmmentary()
	{
		switch (_runsScoredForTheBall)
		{
			case 1:
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.ONERUN_1, 4, false);
				break;
			case 2:
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.TWORUNS_1, 4, false);
				break;
			case 3:
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.THREERUNS, false);
				break;

		}
	}

	/// <summary>
	/// Waits 0.5 s, then shows the message through ScoreDisplay with timings 0.5 and 2.
	/// </summary>
	private IEnumerator ShowScorePopUp(string msg)
	{
		yield return new WaitForSeconds(0.5f);
		ScoreDisplay.Instance.ShowScorePopUp(msg, 0.5f, 2f);
	}
	
	/// <summary>
	/// Sets the ball speed range and spinFactor by matching Spin, Pace or Medium in the style's
	/// name. The range's top is then trimmed by the bowler's star rating. Example: min 100, max 140
	/// and TwoStar at 60 % give a max of 124, and any other rating keeps 20 %.
	/// </summary>
	public void SetBowlingParameters(BowlingStyle style)
	{
		if (Enum.GetName(typeof(BowlingStyle), style).Contains("Spin"))
		{
			_ballMovementScriptObj.minBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedSpinMin;
			_ballMovementScriptObj.maxBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedSpinMax;
			//modified as spin was very sharp for both arm
			if(SingleTon<GameManager>.Instance.IsSpecialMode())
			{
				spinFactor = 3f;
			}
			else
			{
				spinFactor = 6f;
			}
		}
		else if (Enum.GetName(typeof(BowlingStyle), style).Contains("Pace"))
		{
			_ballMovementScriptObj.minBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedPaceMin;
			_ballMovementScriptObj.maxBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedPaceMax;
			spinFactor = 1.2f;
		}
		else if (Enum.GetName(typeof(BowlingStyle), style).Contains("Medium"))
		{
			_ballMovementScriptObj.minBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedMediumMin;
			_ballMovementScriptObj.maxBallSpeed = SingleTon<GameManager>.Instance.ProjectSettings.ballSpeedMediumMax;
			spinFactor = 2;
		}

		StarType star = SingleTon<GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.currentBowler.Properties
		                                                                    .bowlingParam1);
		float speedPercent = 20;
		switch (star)
		{
			case StarType.OneStar:
				speedPercent = 40;
				break;
			case StarType.TwoStar:
				speedPercent = 60;
				break;
			case StarType.ThreeStar:
				speedPercent = 100;
				break;
		}

		float min = _ballMovementScriptObj.minBallSpeed;
		float max = _ballMovementScriptObj.maxBallSpeed;
		float diff = max - min;
		_ballMovementScriptObj.minBallSpeed = min;
		_ballMovementScriptObj.maxBallSpeed = min + speedPercent * 0.01f * diff;
	}
	
	/// <summary>
	/// Compares absolute x values against the stump line shifted by wideDistance toward the off
	/// side for each hand, so the results depend on the pitch's x sign. Only BallType is changed,
	/// to Wide.
	/// </summary>
	private void CheckForOffSideWide()
	{
		//Off-Side Wide
		float middleVal = 0f;
		switch (playerManagementInstance.currentBatsman.Properties.battingStyle)
		{
			case BattingStyle.LeftHand:
				middleVal = (SceneData.Instance.BattingStumpsPos.x) + SceneData.Instance.wideDistance;
				if (Mathf.Abs(BallPosAtStumps.x) < Mathf.Abs(middleVal))
				{
					BallType = BallType.Wide;
				}
				break;
			case BattingStyle.RightHand:
				middleVal = (SceneData.Instance.BattingStumpsPos.x) - SceneData.Instance.wideDistance;
				if (Mathf.Abs(BallPosAtStumps.x) > Mathf.Abs(middleVal))
				{
					BallType = BallType.Wide;
				}
				break;
		}
	}

	/// <summary>
	/// Checks only balls still valid. A wide needs the ball beyond the batsman's x and more than
	/// 0.2 outside the stumps, and test matches and the EastZone story nation also require it
	/// beyond wideDistance.
	/// </summary>
	public void CheckForLegSideWide()
	{
		//Leg-Side Wide
		if (BallType == BallType.Valid)
		{
			float middleVal = playerManagementInstance.currentBatsman.transform.position.x;
			middleVal = middleVal > 0 ? middleVal : -middleVal;

			switch (playerManagementInstance.currentBatsman.Properties.battingStyle)
			{
				case BattingStyle.LeftHand:
					if (Mathf.Abs(BallPosAtStumps.x) > Mathf.Abs(middleVal))
					{
						if (Mathf.Abs(BallPosAtStumps.x) > Mathf.Abs(SceneData.Instance.BattingStumpsPos.x - 0.2f)) 
						{
							if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch || PlayerManagement.Instance.GetStoryModePlayerNation() == StoryModeNations.EastZone )
							{
								float leftVal = (SceneData.Instance.BattingStumpsPos.x) - SceneData.Instance.wideDistance;
								if (Mathf.Abs(BallPosAtStumps.x) > Mathf.Abs(leftVal))
								{
									BallType = BallType.Wide;
								}
							}
							else
							{
								BallType = BallType.Wide;
							}

						} 
					}
					break;
			
				case BattingStyle.RightHand:
					if (Mathf.Abs(BallPosAtStumps.x) < Mathf.Abs(middleVal))
					{
						if (Mathf.Abs(BallPosAtStumps.x) < Mathf.Abs((SceneData.Instance.BattingStumpsPos.x) + 0.2f))
						{
							if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch || PlayerManagement.Instance.GetStoryModePlayerNation() == StoryModeNations.EastZone)
							{
								float rightVal =  (SceneData.Instance.BattingStumpsPos.x) + SceneData.Instance.wideDistance;
								if (Mathf.Abs(BallPosAtStumps.x) < Mathf.Abs(rightVal))
								{
									BallType = BallType.Wide;
								}
							}
							else
							{
								BallType = BallType.Wide;
							}

						}
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Not out when a non-full ball pitched outside leg for the batsman's hand, when the ball would
	/// pass above 0.8, on a leg no-ball or on a free hit. Otherwise it is out when the ball's x is
	/// within ±0.2 of the stumps, and the celebration and commentary start here.
	/// </summary>
	public bool CheckForLBW(bool hasHitOnFull, Vector3 ballPitchPos)
	{
		if (!hasHitOnFull)
		{
			if (PlayerManagement.Instance.currentBatsman.Properties.battingStyle == BattingStyle.LeftHand)
			{
				if (ballPitchPos.x < SceneData.Instance.BattingStumpsPos.x - 0.2f)
				{
					return false;
				}
			}
			else if (PlayerManagement.Instance.currentBatsman.Properties.battingStyle == BattingStyle.RightHand)
			{
				if (ballPitchPos.x > SceneData.Instance.BattingStumpsPos.x + 0.2f)
				{
					return false;
				}
			}
		}
		
		if (BallPosAtStumps.y > 0.8f || BallType == BallType.LegNoBall || InGameManager.Instance.IsFreeHit)
		{
			return false;
		}

		if (BallPosAtStumps.x > SceneData.Instance.BattingStumpsPos.x - 0.2f)
		{
			if (BallPosAtStumps.x < SceneData.Instance.BattingStumpsPos.x + 0.2f)
			{
				WicketType = WicketType.LBW;

				PlayerManagement.Instance.StopActivePlayers(true);
				PlayerManagement.Instance.CelebratePlayers(WicketType);
				PlayAudio(17);
				StartCoroutine(PlayLbwCommentary());
				return true;
			}
		}
		return false; 
	}

	private IEnumerator PlayLbwCommentary()
	{
		yield return new WaitForSeconds(2f);
		InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.LBW_1, 4, true);
	}
	
	/// <summary>
	/// 0 resets both sets of stumps. Any other value animates the bowling-end stumps when
	/// isBowlideSideStump is set, and the batting-end stumps otherwise.
	/// </summary>
	public void PlayStumps(int isPlay)
	{
		if (isPlay == 0)
		{
			if (bowlingStumps != null)
			{
				bowlingStumps.PlayStumps(isPlay);
			}
			if (stumpsSciptObj != null)
			{
				stumpsSciptObj.PlayStumps(isPlay);
			}
		}
		else if (isBowlideSideStump)
		{
			if (bowlingStumps != null)
			{
				bowlingStumps.PlayStumps(isPlay);
			}
		}
		else if (stumpsSciptObj != null)
		{
			stumpsSciptObj.PlayStumps(isPlay);
		}
	}
	
	/// <summary>
	/// Does nothing unless the batting stumps were found in Start. The batting stumps are looked up
	/// again by name on every call.
	/// </summary>
	public void ShowStumps(bool isEnabled)
	{
		if (stumpsSciptObj == null)
		{
			return;
		}
		
		if (bowlingStumps != null)
		{
			for (int i = 0; i < bowlingStumps.transform.childCount; i++)
			{
				bowlingStumps.transform.GetChild(i).gameObject.SetActive(isEnabled);
			}
		}
		
		Transform stumpsList = GlobalHelper.FindChildGameObject(transform, "pfWickets", true).transform;
		for (int i = 0; i < stumpsList.childCount; i++)
		{
			stumpsList.transform.GetChild(i).gameObject.SetActive(isEnabled);
		}
	}
	
	/// <summary>
	/// Converts the horizontal (x, z) part of the bat velocity into a swipe direction.
	/// </summary>
	public SwipeDirection GetBatHitBallDir()
	{
		return SingleTon<InputManager>.Instance.GetSwipeDir(new Vector2(velocityFromBat.x, velocityFromBat.z), true);
	}
	
	public void ShowScoreText(Vector3 pos)
	{
	}

	public void ShowFakeBall(bool flag)
	{
		fakeBall.SetActive(flag);
	}
	
	/// <summary>
	/// Rebuilds the timing windows of entry 0 from a rating scaled by 0.001. Example: rating 100
	/// gives lateButGood 0.1, with perfect 0.15 and good 0.25 without loaded parameters outside
	/// Easy. A skill bat raises the rating for a human batsman, and in multiplayer only while this
	/// client bats.
	/// </summary>
	public void SetBattingTimingsForPlayer(float batRating)
	{
		bool bMultiplayerMode = true;
		if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
		{
			bMultiplayerMode = SingleTon<NetworkEventManager>.Instance.isBatting;
		}
		if ((_equippedBatType == BatSkillType.Both || _equippedBatType == BatSkillType.Skill) && !playerManagementInstance.currentBatsman.IsAIPlayer() && bMultiplayerMode)
		{
			batRating += (_equippedBatEffectVal);
			
		}
		float r = batRating * 0.001f;
		swipeTimings[0].early = 0.5f;
		swipeTimings[0].veryLate = -0.1f;
		swipeTimings[0].late = 0;
		swipeTimings[0].lateButGood = r;

		if (GameParameters.Instance != null && GameParameters.Instance.IsLoaded)
		{
			swipeTimings[0].perfect = GameParameters.Instance.GetParamterValue(SingleTon<GameManager>.Instance.GameDifficulty, GameParameters.eType.TimingPerfect, 0f) * r;
			swipeTimings[0].good = GameParameters.Instance.GetParamterValue(SingleTon<GameManager>.Instance.GameDifficulty, GameParameters.eType.TimingGood, 0f) * r;
		}
		else
		{
			if (SingleTon<GameManager>.Instance.GameDifficulty == GameDiffulty.Easy)
			{
				swipeTimings[0].perfect = 2 * r;
				swipeTimings[0].good = 3 * r;
			}
			else
			{
				swipeTimings[0].perfect = 1.5f * r;
				swipeTimings[0].good = 2.5f * r;

			}
		}

		SetTimingMeter();
	}
	
    /// <summary>
    /// Draws every path sample in red and the ball position at the stumps in white, in the editor
    /// only.
    /// </summary>
    private void OnDrawGizmos()
    {
	    for (int i = 0; i < pointsArr.Length; i++)
	    {
		    Gizmos.color = Color.red;
            
			Gizmos.DrawSphere(pointsArr[i].pos, 0.1f);
        }
	    Gizmos.color = Color.white;
	    Gizmos.DrawSphere(BallPosAtStumps, 0.1f);
    }
    
    /// <summary>
    /// Predicts where the bowled ball reaches the z of the ball-positions object. It solves a
    /// launch velocity from the marker to pos at the meter-chosen speed, adds swing, applies
    /// friction, then steps forward by projectile motion.
    /// </summary>
    public Vector3 GetExpectedPos(Vector3 pos)
	{
		// Example: a meter of 0.5 with speeds 20 to 30 gives 25.
		randomballSpeed = (_ballMovementScriptObj.minBallSpeed + (_ballMovementScriptObj.maxBallSpeed -
		                                                          _ballMovementScriptObj.minBallSpeed) * BowlingMeterVal);
		float friction = SingleTon<GameManager>.Instance.ProjectSettings.ballFriction;
		Vector3 vel = new Vector3(0, 0, randomballSpeed);
		Vector3 InitialVelocity = Vector3.zero;
		Vector3 keeperStartPos = bowlingMarkerTransform.position;
		float startZ = ballPostionsTransform.position.z;
		float startZDiff = startZ - keeperStartPos.z;
		float z = keeperStartPos.z - pos.z;
		float x = keeperStartPos.x - pos.x;
		float y = keeperStartPos.y - pos.y;
		float time = z / vel.z;

		time = time > 0 ? time : -time;
		vel.x = (x) / time;
		// Chosen so that starting at the marker and falling under gravity reaches y over time. The
		// stored y velocity then adds gravity * time before its sign is flipped below.
		vel.y = (y - 0.5f * gravity.y * (time * time)) / time;
		InitialVelocity = new Vector3(vel.x, vel.y + gravity.y * time , vel.z);
				
		InitialVelocity.x += Swing;
		//apply friction as well
		InitialVelocity = InitialVelocity * (1 - friction);
		InitialVelocity.y *= -1; //PA only

	
		// Time for the launch velocity's z to cover the distance from the marker to the
		// ball-positions object.
		float atTime = startZDiff / InitialVelocity.z;
		Vector3 posOfTheBall = ProjectilePosition(atTime, keeperStartPos, InitialVelocity);
		
		return posOfTheBall;
	}

	//Find position of object at given time based on the formula for ball that at various stage during flight
    Vector3 ProjectilePosition( float atTime, Vector3 startPos, Vector3 initialVelocity )
    {
  	    // Standard projectile formula: pos = start + v*t + 0.5*g*t². Example: t = 1 with v = (0,
  	    // 5, 10) and g = -9.8 gives start + (0, 0.1, 10).
  	    Vector3 pos = gravity * (0.5f * atTime * atTime) + initialVelocity * atTime + startPos;
	    return pos;
    }

    /// <summary>
    /// Predicts the ball's x at the crease from a fixed release point per bowler side, shifts it by
    /// 0.4 in opposite directions for left- and right-handers, and clamps it to a 0.4-wide band
    /// around the stumps' x. Example: a right-hander with stumps at 0 is clamped to -0.1 to 0.3.
    /// </summary>
    public float GetTheXOffset()
    {
	    Vector3 target = Vector3.zero;
	    float swingRight = 0.4f;
	    
	    //if ball is swinged towards batsman
	    if (playerManagementInstance.currentBowler.BowlerCurrentSide == PlayerSide.Left)
	    {
		    target = GetExpectedPos(new Vector3(-9.77f, 2.084f, -10.739f));		//hardcoded for left bowler
	    }
	    else
	    {
		    target = GetExpectedPos(new Vector3(-7.77f, 2.084f, -10.739f));	//hardcoded for right bowler
	    }

	    //added visual compensate for stump optimization
	    if (playerManagementInstance.currentBatsman.Properties.battingStyle == BattingStyle.LeftHand)
	    {
		    return Mathf.Clamp((target.x - swingRight), (SceneData.Instance.BattingStumpsPos.x-0.3f), (SceneData.Instance.BattingStumpsPos.x+0.1f));
	    }
	    
	    return Mathf.Clamp((target.x + swingRight), (SceneData.Instance.BattingStumpsPos.x - 0.1f), (SceneData.Instance.BattingStumpsPos.x + 0.3f));
    }

	/// <summary>
	/// Shown every frame in HitSixer except while a ball hit by the bat is active.
	/// </summary>
	public GameObject 	_blackPanel;

	public bool 		IsSkipInnings;
	/// <summary>
	/// Both values are set only through SetHighScore.
	/// </summary>
	public int 			TScore;
	public int 			THighscore;
	public bool 		IsBatsmanGoingOut;
	public bool 		batsmanWentOut;
	public GameObject 	pfBattingBall;
	public GameObject 	hitSixerFakeBall;

	private GameObject 	thirdUmpireHoarding;

	/// <summary>
	/// Shows the hoarding and plays its animation with IsOut taken from GetUmpireDecisionResult, or
	/// hides it and stops the Animator. The hoarding is looked up by name on first use.
	/// </summary>
	public void PlayThirdUmpireHoardingAnim(bool StartPlay)
	{
		if (thirdUmpireHoarding == null)
		{
			thirdUmpireHoarding = GlobalHelper.FindChildGameObject(transform, "ThirdUmpire_Hoarding", true);
		}
		Animator anim = thirdUmpireHoarding.GetComponent<Animator>();
		if (StartPlay)
		{
			thirdUmpireHoarding.SetActive(true);
            bool resultOfAnim = GetUmpireDecisionResult();
			if (anim != null)
			{
				anim.SetBool(IsOut_AnimID, resultOfAnim);
				anim.SetBool(Play_AnimID, true);
				anim.enabled = true;
			}
		}
		else
		{
			thirdUmpireHoarding.SetActive(false);
			if (anim != null)
			{
                anim.SetBool(Play_AnimID, false);
				anim.enabled = false;
			}
		}

	}

	/// <summary>
	/// Shows the pending panel in the game's language for 2 s, then sets the OUT or NOT OUT text in
	/// red or green. After another 0.5 s the text scales in from zero, with a growing lerp factor
	/// that completes within about a second.
	/// </summary>
	private IEnumerator ShowUmpireDecision (Animator anim, bool isOut)
	{
        anim.enabled = true;
		GameObject pendingObj = GlobalHelper.FindChildGameObject(thirdUmpireHoarding.transform, "S@Decision_pending", true);
		MeshRenderer pendingObjRenderer = pendingObj.GetComponent<MeshRenderer>();
		// The material is swapped only when a material exists for the current language index.
		if ((pendingObjRenderer != null)&& (decisionPendingMaterials != null) && (decisionPendingMaterials.Length > (int)SingleTon<GameManager>.Instance.GameTextLanguage))
		{
			pendingObjRenderer.material = decisionPendingMaterials[(int)SingleTon<GameManager>.Instance.GameTextLanguage];
		}
		Transform decisionTextObj;
													   
		if (SingleTon<GameManager>.Instance.GameTextLanguage == Language.Hindi)
		{
			decisionTextObj = GlobalHelper.FindChildGameObject(thirdUmpireHoarding.transform, "DecisionTextHindi", true).transform;
		}
		else
		{
			decisionTextObj = GlobalHelper.FindChildGameObject(thirdUmpireHoarding.transform, "DecisionText", true).transform;
		}

        pendingObj.SetActive(true);
		decisionTextObj.gameObject.SetActive(false);
        
        yield return new WaitForSeconds(2.0f);
        pendingObj.SetActive(false);
        
		if (isOut)
		{
			decisionTextObj.GetComponent<TextMesh>().text = TextUtils.Get(Locale.OUT);
			if (anim != null)
			{
				anim.SetBool(IsOut_AnimID, true);
				anim.SetBool(Play_AnimID, true);
				anim.enabled = true;
			}
			decisionTextObj.GetComponent<TextMesh>().color = Color.red;
		}
		else
		{
			decisionTextObj.GetComponent<TextMesh>().text = TextUtils.Get(Locale.NOT_OUT);
			decisionTextObj.GetComponent<TextMesh>().color = Color.green;

		}
		yield return new WaitForSeconds(0.5f);
		pendingObj.SetActive(false);
		decisionTextObj.gameObject.SetActive(true);

		//show decisiontext
		float scaleTimer = 0f;
		decisionTextObj.localScale = new Vector3(0,0,0);
		while (decisionTextObj.localScale.x < 1.0f)
         {
            scaleTimer += Time.deltaTime;
            decisionTextObj.localScale = Vector3.Lerp(decisionTextObj.localScale, new Vector3(1,1,1), scaleTimer);
	        yield return null;
         }
        decisionTextObj.localScale = new Vector3(1,1,1);
	}

	/// <summary>
	/// Only a run-out recorded in the ball's wicket info is treated as out.
	/// </summary>
	private bool GetUmpireDecisionResult()
	{
		bool retVal = false;
		if (Instance._ballData.WicketInfo.WicketType == WicketType.Runout)
		{
			retVal = true;
		}
		else
		{
			retVal = false;
		}

		return retVal;
	}

	private void SetHitSixerHitPower ()
	{

	}
}
