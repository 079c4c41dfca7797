/*
 * Sets up and drives one computer-controlled drag-race rider: at start it picks a bike by saved
 * rank, spawns the bike and rider, copies tuning values and builds per-gear shift points. Each
 * running frame a state machine moves it through idle animations, prelaunch, launch and racing,
 * mostly following the JohnPlayer singleton's state and IGameManager's race state. While racing it
 * feeds RPM_Calculation, Shift_Checker and SPEED results into the static _Gear and _BikeSpeed,
 * then pushes the transform forward by _BikeSpeed each frame. Shifts come from artificial_shifter,
 * which times them differently depending on whether JohnPlayer is ahead. Past the win line it
 * slows the bike to a stop.
 */
using UnityEngine;
using System;
using Privador;
using System.Xml;

namespace DragRacing {
	public class AiPlayer : MonoBehaviour {

		#region "Variable Declerations"

		/// <summary>
		/// Bike clip names used for SPORTS bikes by Install_Animations. Bike_Loose holds the same
		/// clip name as Bike_Acceleration, so LOSE on such a bike crossfades to that clip.
		/// </summary>
		const string Bike_Acceleration = "B_V1_A01";
		const string Bike_GearShift ="B_V1_A03";
		const string Bike_IdleV01 = "B_V1_A05";
		const string Bike_IdleV02 = "B_V1_A06";
		const string Bike_Loose = "B_V1_A01";
		const string Bike_StartIdle = "B_V1_A14";
		const string Bike_StartJerk = "B_V1_A02";
		const string Bike_Wheelie = "B_V1_A13";

		/// <summary>
		/// Rider clip names for SPORTS bikes; every Install_Animations_* variant picks these for
		/// the rider when _basicBikeTypes is SPORTS.
		/// </summary>
		const string Player_Acceleration = "C_B1_A01";
		const string Player_GearShift = "C_B1_A03";
		const string Player_HalfWheelie = "C_B1_A04";
		const string Player_IdleV01 = "C_B1_A05";
		const string Player_IdleV02 = "C_B1_A06";
		const string Player_Loose = "C_B1_A01";
		const string Player_StartIdle = "C_B1_A14";
		const string Player_StartJerk = "C_B1_A02";
		const string Player_Wheelie = "C_B1_A13";
		
		/// <summary>
		/// Set by the first instance to run Awake; later instances do not replace it.
		/// </summary>
		public static AiPlayer aiPlayer;
		private Transform mytransform;

		public GameObject _prefabPlayer;

		/// <summary>
		/// Requests passed to Animations_Calls; several values only record the state and start no
		/// clip.
		/// </summary>
		public enum ANIMATIONSTATES {PRELAUNCH, BURNOUT, ACCELERATION, DEACCELERATION, STARTJERK, HALFWHEELIE, FULLWHEELIE,
						GEARSHIFT, NITRO, WIN, LOSE, IDLE1, IDLE2, STARTIDLE, STOPPIE};
		public enum BASIC_BIKE_TYPES{SPORTS, CHOPPER, RAJPUTANA};

		/// <summary>
		/// _animationState steps the pre-race idle sequence, while current holds the last state
		/// Animations_Calls accepted so repeated requests are ignored.
		/// </summary>
		public ANIMATIONSTATES _animationState;
		public ANIMATIONSTATES current;

		/// <summary>
		/// Per-frame dispatch states for update(); ENDRACE, FADEOUT, GAMEOVERSTATES and IDLE-like
		/// waits do no motion work of their own.
		/// </summary>
		public enum GAMESTATES{ANIMATION, IDLE, PRELAUNCH, ONLAUNCH, ONGAME, GEARSHIFT, NITRO,WINLINE, ENDRACE, FADEOUT, GAMEOVERSTATES };

		public GAMESTATES _gameState;
		public BASIC_BIKE_TYPES _basicBikeTypes;

		#region "Animations String Veriables"
		/// <summary>
		/// Bike clip names filled by one of the Install_Animations_* methods; a slot left null is
		/// skipped by Animation_Crossfade.
		/// </summary>
		private string _Acceleration, 
						_Burnout,
						_GearShift,
						_IdleV01,
						_IdleV02,
						_Loose,
						_Prelaunch,
						_StartIdle,
						_StartJerk,
						_Stoppie,
						_Wheelie,
						_removeWin,
						_blendStart,
						_deAcceleration,
						_nitro;
		/// <summary>
		/// Rider clip names, set alongside the bike names and chosen by _basicBikeTypes.
		/// </summary>
		private string  _aAcceleration,
						_aBurnout,
						_aGearShift,
						_aHalfWheelie,
						_aIdleV01,
						_aIdleV02,
						_aLoose,
						_aPrelaunch,
						_aStartIdle,
						_aStartJerk,
						_aStoppie,
						_aWheelie,
						_aremoveWin,
						_ablendStart,
						_adeAcceleration,
						_anitro;
		#endregion

		#region "Formula Variables"
		public GameObject _bike;
		private GameObject _Ai;

		public float _weight;
		public float _grip;
		public float _wheelDiameter;
		public float _manualAcceleration;
		public float _manualDeacceleration;
		public float _autoAcceleration;
		public float _autoDeacceleration;
		public float _rpmLimit;
		public float _rpmPeak;
		public float _frontSprocket;
		public float _rearSprocket;
		public float _overHeatRPM;

		public float _earlyChangeRate;
		public float _goodChangeRate;
		public float _perfectChangeRate;
		public float _lateChangeRate;

		/// <summary>
		/// Indexed directly by gear number 0 to 6; the speed formula reads _gearRatio[_Gear].
		/// </summary>
		public float[] _gearRatio = new float[7];	
		public float _rpm;
		public float _sprocketRatio;

		/// <summary>
		/// Shift points per gear: _greenZone[g + 1] is the RPM at which gear g shifts up, and
		/// _greenZone[g] is passed to the speed formula in gear g.
		/// </summary>
		public float[] _greenZone = new float[7];
		public float _greenZoneLength;

		public float _winprize;

		/// <summary>
		/// Static, so one value is shared by every AiPlayer and read by the movement code; Start
		/// resets both to 0.
		/// </summary>
		public static int _Gear;
		public static float _BikeSpeed;

		private RPM_Calculation _RPM;
		private Shift_Checker _shiftChecker;
		private SPEED _speed;
		public AiPlayerParameters _aip;

		/// <summary>
		/// Cleared in the same call that performs a shift so no second shift can happen before
		/// onGame_state_update sets it again.
		/// </summary>
		private bool GearShift;
		/// <summary>
		/// True from a shift until RPM_Calculation.Auto_Deacceleration reports the drop finished;
		/// blocks further shifts and auto acceleration above first gear.
		/// </summary>
		private bool _rpmDrop = false;
		private float speed;
		/// <summary>
		/// speed1 keeps the highest computed speed, so the eased _BikeSpeed does not fall while
		/// racing.
		/// </summary>
		private float speed1;

		/// <summary>
		/// One-shot guards: _statregister for the time-to-100 record, _statregister1 for the
		/// finish-line record.
		/// </summary>
		bool _statregister1 = false;
		bool _statregister = false;

		int _bike_number = 0;
		/// <summary>
		/// Race statistics: top speed and time are captured on the first WINLINE frame,
		/// _timeToSpeed100 when _BikeSpeed first reaches 100.
		/// </summary>
		public float _maxSpeed, _timer, _timeToSpeed100;

		Vector3 _rateofchange;
		#endregion

		#region "Texture Varibales"
		/// <summary>
		/// These initial arrays are replaced by ResourceContainer references in loadTexture.
		/// </summary>
		private Texture[] ai_Textures=new Texture[3];
		Texture vmax;
		Texture[] raj= new Texture[5];
		Texture[] Ninja= new Texture[4];
		Texture[] sport= new Texture[5];

		
#endregion
		#endregion

		/// <summary>
		/// Registers the static instance before any Start runs.
		/// </summary>
		void Awake(){
			if(aiPlayer == null){
				aiPlayer = this;
				
			}
		}

		// Use this for initialization
		void Start () {

		// Fresh parameter object per race; in career mode read_xml fills it before
		// install_careerrace_parameters copies from it.
		_aip = (AiPlayerParameters)ScriptableObject.CreateInstance ("AiPlayerParameters");
		// Default only; each install_*_parameters method overwrites it.
		_winprize = 400;
		loadTexture();
		mytransform = transform;

		// Both branches load the bike first, because Instantiate_objects renames _bike; quick mode
		// copies parameters from JohnPlayer, so JohnPlayer must already be set up.
		switch(IGameInfo.igameInfo._gamemode){
		case IGameInfo.GAMEMODE.QUICK:
			load_bikes_Quick ();	
			install_quickrace_parameters();
			Instantiate_objects(_prefabPlayer);
			break;
		case IGameInfo.GAMEMODE.CAREER:
			// Stage and race keys from PlayerPrefs select the race entry in read_xml.
			_aip.read_xml (PlayerPrefs.GetString ("stageNum"), PlayerPrefs.GetString ("raceNum"));
			
			_bike_number = _aip._bikeType;
			load_bikes_carrier (_bike_number);
			Instantiate_objects(_prefabPlayer);
			install_careerrace_parameters();
			break;
		}
			// Helpers are built after parameters are installed because Shift_Checker takes
			// _rpmPeak and the change rates.
			_animationState = ANIMATIONSTATES.IDLE1;

			_RPM = new RPM_Calculation();
			_shiftChecker = new Shift_Checker( _rpmPeak);
			_shiftChecker.change_rates( _earlyChangeRate, _goodChangeRate, _perfectChangeRate, _lateChangeRate);
			_speed = new SPEED();
			_Gear = 0;
			_BikeSpeed = 0;
		}

		// Update is called once per frame
		void Update () {

			// Only RUNNING advances the AI; while paused nothing moves, including the transform.
			switch(IGameManager.igameManager._gamePlayState){
			case IGameManager.GAMEPLAYSTATE.RUNNING:
				update ();
				break;
			case IGameManager.GAMEPLAYSTATE.PAUSE:
				break;
			}

		}

		#region Crossfade_animations
		/// <summary>
		/// For SPORTS picks the constant clip names, otherwise fixed alternative names, for bike
		/// and rider alike.
		/// </summary>
		private void Install_Animations(){
				_Acceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_Acceleration : "AI_R_B_Acceleration";
				_GearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_GearShift : "B_V1_A03";
				_IdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_IdleV01 : "AI_R_B_prelaunch01";
				_IdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_IdleV02 : "AI_R_B_StartIdle";
				_Loose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_Loose : "AI_R_B_Winning";
				_StartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_StartIdle : "B_V1_A14";
				_StartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_StartJerk : "B_V1_A02";
				_Wheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Bike_Wheelie : "AI_R_B_Acceleration";

				_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
				_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
				_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
				_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";
				_aIdleV02 =(_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";
				_aLoose =(_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";
				_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";
				_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";
				_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";
		}

		/// <summary>
		/// Switches bike and rider animation only when the requested state differs from current, so
		/// calling it every frame does not restart the crossfade.
		/// </summary>
		private void Animations_Calls(ANIMATIONSTATES state){
			
			if (current == state){
				return;
			}
			switch (state) {
			case ANIMATIONSTATES.PRELAUNCH :
				Animation_Crossfade (_Prelaunch, _aPrelaunch); 
				current =state;
				break;
			// BURNOUT neither plays nor records, so a later BURNOUT request is never filtered and
			// current keeps its old value.
			case ANIMATIONSTATES.BURNOUT :
				break;
			case ANIMATIONSTATES.ACCELERATION :
				Animation_Crossfade (_Acceleration, _aAcceleration);	
				current = state;
				break;
			// These states only record current; the clips already playing continue.
			case ANIMATIONSTATES.DEACCELERATION :
				current = state;
				break;
			case ANIMATIONSTATES.STARTJERK :
				Animation_Crossfade (_StartJerk, _aStartJerk); 
				current = state;
				break;
			case ANIMATIONSTATES.HALFWHEELIE :
				current = state;				
				break;
			case ANIMATIONSTATES.FULLWHEELIE :
				Animation_Crossfade (_Wheelie, _aWheelie); 
				current = state;
				break;
			case ANIMATIONSTATES.GEARSHIFT :
				Animation_Crossfade (_GearShift, _aGearShift);	
				current = state;
				break;
			case ANIMATIONSTATES.WIN :
				current = state;
				break;
			case ANIMATIONSTATES.LOSE :
				Animation_Crossfade (_Loose, _aLoose); 				
				current = state;
				break;
			case ANIMATIONSTATES.IDLE1:
				Animation_Crossfade(_IdleV01, _aIdleV01);
				current = state;
				break;
			case ANIMATIONSTATES.IDLE2:
				Animation_Crossfade(_IdleV02, _aIdleV02);
				current = state;
				break;
			case ANIMATIONSTATES.STARTIDLE :
				current = state;
				break;
			case ANIMATIONSTATES.STOPPIE :
				current = state;				
				break;
			}
		}
#endregion

		#region "Install parameters"
		/// <summary>
		/// Copies the career tuning from _aip and derives the values the race formulas need.
		/// </summary>
		private void install_careerrace_parameters(){
			_weight = _aip._weight;
			_grip = _aip._grip;
			_wheelDiameter = _aip._wheelDiameter;
			
			_gearRatio[0] = _aip._gearRatio0;
			_gearRatio[1] = _aip._gearRatio1;
			_gearRatio[2] = _aip._gearRatio2;
			_gearRatio[3] = _aip._gearRatio3;
			_gearRatio[4] = _aip._gearRatio4;
			_gearRatio[5] = _aip._gearRatio5;
			_gearRatio[6] = _aip._gearRatio6;
			
			_manualAcceleration = _aip._manualAcceleration;
			_manualDeacceleration = _aip._manualDeacceleration;
			_autoAcceleration = _aip._autoAcceleration;
			_autoDeacceleration = _aip._autoDeacceleration;
			_rpmLimit = _aip._rpmLimit;
			_rpmPeak = _aip._rpmPeak;
			_frontSprocket = _aip._frontSprocket;
			_rearSprocket = _aip._rearSprocket;
			_overHeatRPM = _aip._overHeatRPM;
			
			_earlyChangeRate = _aip._earlyChangeRate;
			_goodChangeRate = _aip._goodChangeRate;
			_perfectChangeRate = _aip._perfectChangeRate;
			_lateChangeRate = _aip._lateChangeRate;
			
			_winprize = _aip._racePrize;
			_greenZoneLength = (500);							
			_rpm = 1000;											
			
			// Career grip is scaled down by 1000 here; the quick-race path copies JohnPlayer's
			// grip unscaled.
			_grip = _grip / 1000;
			// A zero front sprocket gives an infinite float ratio rather than an exception.
			_sprocketRatio = _rearSprocket / _frontSprocket;						
			_autoAcceleration -= _weight/100;
			// Example with _rpmPeak 9000 and _rpmLimit 11000: zones become 9000, 10000, 9300,
			// 8600, 9800, 10700, 10400 for indexes 0 to 6.
			_greenZone[0] = _rpmPeak;
			_greenZone[1] = (_rpmLimit+_rpmPeak)*0.5f;
			_greenZone[2] = _greenZone[1] - 700;
			_greenZone[3] = _greenZone[2] - 700;
			_greenZone[4] = _greenZone[3] + 1200;
			_greenZone[5] = _greenZone[4] + 900;
			_greenZone[6] = _greenZone[5] - 300;
		}
		/// <summary>
		/// Mirrors JohnPlayer's bike tuning so the quick-race AI races an identical machine;
		/// greenZone offsets match the career version.
		/// </summary>
		private void install_quickrace_parameters(){
			_weight = JohnPlayer.johnPlayer._weight;
			_grip = JohnPlayer.johnPlayer._grip;
			_wheelDiameter = JohnPlayer.johnPlayer._wheelDiameter;

			_gearRatio[0] = JohnPlayer.johnPlayer._gearRatio[0];
			_gearRatio[1] = JohnPlayer.johnPlayer._gearRatio[1];
			_gearRatio[2] = JohnPlayer.johnPlayer._gearRatio[2];
			_gearRatio[3] = JohnPlayer.johnPlayer._gearRatio[3];
			_gearRatio[4] = JohnPlayer.johnPlayer._gearRatio[4];
			_gearRatio[5] = JohnPlayer.johnPlayer._gearRatio[5];
			_gearRatio[6] = JohnPlayer.johnPlayer._gearRatio[6];

			_manualAcceleration = JohnPlayer.johnPlayer._manualAcceleration;
			_manualDeacceleration = JohnPlayer.johnPlayer._manualDeacceleration;
			_autoAcceleration = JohnPlayer.johnPlayer._autoAcceleration;
			_autoDeacceleration = JohnPlayer.johnPlayer._autoDeacceleration;
			_rpmLimit = JohnPlayer.johnPlayer._rpmLimit;
			_rpmPeak = JohnPlayer.johnPlayer._rpmPeak;
			_frontSprocket = JohnPlayer.johnPlayer._frontSprocket;
			_rearSprocket = JohnPlayer.johnPlayer._rearSprocket;
			_overHeatRPM = JohnPlayer.johnPlayer._overHeatRPM;

			_earlyChangeRate = JohnPlayer.johnPlayer._earlyChangeRate;
			_goodChangeRate = JohnPlayer.johnPlayer._goodChangeRate;
			_perfectChangeRate = JohnPlayer.johnPlayer._perfectChangeRate;
			_lateChangeRate = JohnPlayer.johnPlayer._lateChangeRate;

			// Overrides the 400 set in Start.
			_winprize = 100;
			_greenZoneLength = (500);							
			_rpm = 1000;											


			_sprocketRatio = _rearSprocket / _frontSprocket;						
			_autoAcceleration -= _weight/100;
			_greenZone[0] = _rpmPeak;
			_greenZone[1] = (_rpmLimit+_rpmPeak)*0.5f;
			_greenZone[2] = _greenZone[1] - 700;
			_greenZone[3] = _greenZone[2] - 700;
			_greenZone[4] = _greenZone[3] + 1200;
			_greenZone[5] = _greenZone[4] + 900;
			_greenZone[6] = _greenZone[5] - 300;
		}
#endregion

		/// <summary>
		/// Spawns the rider prefab at this object's position as its child, then gives body and
		/// helmet textures.
		/// </summary>
		private void Instantiate_objects(GameObject player){

			_Ai = Instantiate(_prefabPlayer, transform.position, Quaternion.identity)as GameObject;
			_Ai.transform.parent = mytransform;

			// Random.Range with ints excludes the upper bound, so indexes 0 to 2 are picked and
			// ai_Textures needs at least three entries; the body and helmet are rolled separately
			// and can differ.
			_Ai.transform.Find("Root_J").GetComponent<Renderer>().material.mainTexture = ai_Textures[UnityEngine.Random.Range(0,3)];
			// Walks a fixed bone path; any missing name makes Find return null and the next access
			// throws.
			GameObject frmPlayer = _Ai.transform.Find("Root_J").transform.Find("Spline_01_J").transform.Find("Spline_02_J").transform.Find("Chest_J").transform.Find("Neck_J").transform.Find("Helmet_base_wear1").gameObject;
			frmPlayer.GetComponent<Renderer>().material.mainTexture = ai_Textures[UnityEngine.Random.Range(0,3)];

			// Requires loadprefab to have already set _bike.
			_bike.name = "Ai_bike";
			_Ai.name = "Ai_character";
		}

		/// <summary>
		/// Runs the current state's handler, then moves the transform by the shared _BikeSpeed.
		/// </summary>
		private void update(){
			// Checked before the dispatch each frame, so once past the line the state is forced
			// back to WINLINE even after winline_state_update sets ENDRACE.
			if(mytransform.position.z >= IGameManager.igameManager._winLine.transform.position.z){
						_gameState =  GAMESTATES.WINLINE;
			}
			switch(_gameState){
			case GAMESTATES.ANIMATION:
				Animation_state_update();
				break;
			case GAMESTATES.IDLE:
				Idle_state_update();
				break;
			case GAMESTATES.PRELAUNCH:
				prelaunch_state_update();
				break;
			case GAMESTATES.ONLAUNCH:
				onlaunch_state_update();
				break;
			case GAMESTATES.ONGAME:
				onGame_state_update();
				break;
			case GAMESTATES.WINLINE:
				winline_state_update();
				break;
			case GAMESTATES.ENDRACE:
				break;
			case GAMESTATES.FADEOUT:
				break;
			case GAMESTATES.GAMEOVERSTATES:
				break;
			}
				// Distance per frame is _BikeSpeed / 60 * deltaTime * 100; for speed 120 and
				// deltaTime 0.02 that is 4 units along z.
				_rateofchange = (Vector3.forward * (_BikeSpeed / 60) * Time.deltaTime * 100);
				
				// Wheel angle scales with the frame's distance: 4 units gives about 4 / 0.3184 *
				// 3.14 = 39.4; below 0.7 the wheels are left still.
				float angle = ((_rateofchange.z / 0.3184f)*3.14f);
				if(angle > 0.7f){
					_bike.GetComponentInChildren<WheelsRotation>().transform.RotateAroundLocal (Vector3.right, angle);
					_bike.GetComponentInChildren<WheelsRotation1>().transform.RotateAroundLocal (Vector3.right, angle);
				}

				mytransform.position +=  _rateofchange;
	
		}


#region state_updates
		/// <summary>
		/// Plays IDLE1 until the rider clip stops, then IDLE2 until it stops, then parks in
		/// STARTIDLE, which has no case here.
		/// </summary>
		private void Animation_state_update(){
			switch(_animationState){
			case ANIMATIONSTATES.IDLE1:
					Animations_Calls(ANIMATIONSTATES.IDLE1);
					if(!_Ai.GetComponent<Animation>().IsPlaying(_aIdleV01)){
						_animationState = ANIMATIONSTATES.IDLE2;
						}
					break;
			case ANIMATIONSTATES.IDLE2:
					Animations_Calls(ANIMATIONSTATES.IDLE2);
					if(!_Ai.GetComponent<Animation>().IsPlaying(_aIdleV02)){
						_animationState = ANIMATIONSTATES.STARTIDLE;
					}
					break;
			}

			// Leaves the idle sequence as soon as JohnPlayer reaches IDLE, whatever idle step is
			// playing.
			if(JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.IDLE)
				_gameState = GAMESTATES.IDLE;
		}
		/// <summary>
		/// Holds the acceleration pose until JohnPlayer enters PRELAUNCH.
		/// </summary>
		private void Idle_state_update(){
			Animations_Calls(ANIMATIONSTATES.ACCELERATION);

			if(JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.PRELAUNCH)
					_gameState = GAMESTATES.PRELAUNCH;

		}
		/// <summary>
		/// Re-rolled every frame until the race starts, so both launch flags can end up set over
		/// several frames.
		/// </summary>
		private void prelaunch_state_update(){
			// Roll 1 targets _rpmPeak - 250 (for example 8750 at peak 9000) and sets
			// perfect_launch; roll 2 targets _rpmPeak and sets Good_launch.
			switch(UnityEngine.Random.Range(1, 3)){
				case 1:
					Debug.Log("Good launch");
					_shiftChecker.perfect_launch = true;
					_RPM.Manual_Acceleration( _manualAcceleration, _rpmLimit, _rpmPeak-250);
				break;
				case 2:
					Debug.Log("perfect launch");
					_shiftChecker.Good_launch = true;
					_RPM.Manual_Acceleration( _manualAcceleration, _rpmLimit, _rpmPeak);
				break;
				case 3:
					Debug.Log("late launch");
					_RPM.Manual_Acceleration( _manualAcceleration, _rpmLimit, _rpmPeak+250);
				break;
			}
			// Waits for IGameManager's RACESTART before launching.
			if(IGameManager.igameManager._gameState == IGameManager.GAMESTATES.RACESTART)
				_gameState = GAMESTATES.ONLAUNCH;
		}
		/// <summary>
		/// Runs for exactly one frame: sets first gear, moves straight to ONGAME and sets the first
		/// speed from the launch RPM.
		/// </summary>
		private void onlaunch_state_update(){
			_Gear = 1;
			_gameState = GAMESTATES.ONGAME;
			// Shift_Checker judges the launch RPM against _greenZone[0] and returns the new auto
			// acceleration.
			_autoAcceleration = _shiftChecker.Checker( _RPM.Manual_RPM, _greenZone[_Gear-1], _autoAcceleration , _greenZoneLength);
			GearShift = true;
			if(_shiftChecker.perfect_launch)
				Animations_Calls(ANIMATIONSTATES.FULLWHEELIE);
			else
				Animations_Calls(ANIMATIONSTATES.HALFWHEELIE);
			if(_Gear > 0)
					speed = _speed.speed_calculation(_RPM.Auto_RPM, _wheelDiameter, _gearRatio[_Gear], _sprocketRatio, 
											_greenZone[_Gear], _rpmLimit, _autoAcceleration, _grip);
			
			// Lerp with t of 1 returns speed itself, so the first racing speed is applied without
			// easing.
			_BikeSpeed = Mathf.Lerp(_BikeSpeed, speed, 1f);
			
		}
		/// <summary>
		/// Main racing frame: record time to 100, maybe shift, update RPM, recompute and ease
		/// speed.
		/// </summary>
		private void onGame_state_update(){
			if(_BikeSpeed >= 100 && !_statregister){
				_timeToSpeed100 = Timer._timer.seconds;
				_statregister = true;
			}
			// Keeping _Gear below 6 before shifting keeps _greenZone[_Gear + 1] and
			// _gearRatio[_Gear] within the 7-entry arrays.
			if(_Gear < 6)
				artificial_shifter();

			// Re-enabled every frame, so after a shift only _rpmDrop holds back the next shift.
			GearShift = true;
			
			// In first gear a launch RPM above the auto RPM decays through manual deceleration;
			// otherwise _rpm follows Auto_RPM.
			if (_Gear==1 && _RPM.Manual_RPM>_RPM.Auto_RPM) 
					_rpm= _RPM.Manual_Deacceleration(_manualDeacceleration);
			else if(_Gear>1 || _RPM.Manual_RPM<=_RPM.Auto_RPM)
					_rpm = _RPM.Auto_RPM;
			
			// Auto_Deacceleration's result clears _rpmDrop once the post-shift drop is finished.
			if(_rpmDrop)
					_rpmDrop = _RPM.Auto_Deacceleration(_autoDeacceleration);
			// First gear keeps accelerating even while a drop is flagged.
			if(!_rpmDrop || _Gear==1) 
					_RPM.Auto_Acceleration(_autoAcceleration, _rpmLimit, _greenZone[_Gear], _overHeatRPM);
			
			if(_Gear > 0)
					speed = _speed.speed_calculation(_RPM.Auto_RPM, _wheelDiameter, _gearRatio[_Gear], _sprocketRatio, 
											_greenZone[_Gear], _rpmLimit, _autoAcceleration, _grip);
			if(speed>speed1)
				speed1 = speed;
			// Eases at deltaTime * 3 per frame: at deltaTime 0.02, from 0 toward 100 gives 6 after
			// one frame.
			_BikeSpeed = Mathf.Lerp(_BikeSpeed, speed1, Time.deltaTime*3f );
			
			// Uses the SPORTS rider clip names and needs both clips playing at once before
			// switching to ACCELERATION.
			if(_Ai.GetComponent<Animation>().IsPlaying(Player_HalfWheelie))
				if(_Ai.GetComponent<Animation>().IsPlaying(Player_Wheelie)){
					Animations_Calls(ANIMATIONSTATES.ACCELERATION);
			}
		}
		/// <summary>
		/// Shift timing depends on who leads: while JohnPlayer is level or ahead the AI shifts only
		/// inside a narrow RPM window, when the AI leads it shifts at any RPM at or above the
		/// point.
		/// </summary>
		private void artificial_shifter(){
			if(JohnPlayer.johnPlayer.transform.position.z >= mytransform.position.z &&  JohnPlayer.johnPlayer._gameState != JohnPlayer.GAMESTATES.WINLINE){
				// Window is _greenZone[_Gear + 1] up to that plus _autoAcceleration; for 9300 and
				// 50 a shift happens only between 9300 and 9350 RPM, and an RPM that jumps past it
				// waits for the limit rule below.
				if(_rpm >= _greenZone[_Gear + 1] && _rpm <= _greenZone[_Gear + 1] + _autoAcceleration &&  GearShift && !_rpmDrop) {
						_Gear++;
						// After incrementing, _gearRatio[_Gear - 1] is the old ratio and
						// _gearRatio[_Gear] the new one for the RPM drop.
						_RPM.RPM_Drop(_gearRatio[_Gear-1], _gearRatio[_Gear], _sprocketRatio, _RPM.Auto_RPM);
						// Fixed length 500 matches the _greenZoneLength set by both install
						// methods.
						_autoAcceleration = _shiftChecker.Checker( _RPM.Auto_RPM, _greenZone[_Gear-1], _autoAcceleration , 500);
						_rpmDrop = true;
						GearShift = false;
				}
				
			}else if(JohnPlayer.johnPlayer.transform.position.z < mytransform.position.z && JohnPlayer.johnPlayer._gameState != JohnPlayer.GAMESTATES.WINLINE){
				if(_rpm >= _greenZone[_Gear + 1] && GearShift && !_rpmDrop){
						_Gear++;
						_RPM.RPM_Drop(_gearRatio[_Gear-1], _gearRatio[_Gear], _sprocketRatio, _RPM.Auto_RPM);
						_autoAcceleration = _shiftChecker.Checker( _RPM.Auto_RPM, _greenZone[_Gear-1], _autoAcceleration , 500);
						_rpmDrop = true;
						GearShift = false;
				}
			}
			
			// Fallback that also applies once JohnPlayer is at WINLINE: above _rpmLimit - 100 the
			// AI shifts; GearShift is already false after a shift above, so only one shift happens
			// per call.
			if(_rpm>_rpmLimit-100 && GearShift && !_rpmDrop){
					_Gear++;
					_RPM.RPM_Drop(_gearRatio[_Gear-1], _gearRatio[_Gear], _sprocketRatio, _RPM.Auto_RPM);
					_autoAcceleration = _shiftChecker.Checker( _RPM.Auto_RPM, _greenZone[_Gear-1], _autoAcceleration , 500);
					_rpmDrop = true;
					GearShift = false;
			}
		}
		/// <summary>
		/// Captures final stats once, plays the lose clip on a loss, and eases RPM and speed down.
		/// </summary>
		private void winline_state_update()
		{
			if(!_statregister1){
				_maxSpeed = _BikeSpeed;
				_timer = Timer._timer.seconds;
				_statregister1 = true;
			}
			switch(IGameManager.igameManager._raceResult){
			case IGameManager.RACERESULT.WIN :
				break;
			case IGameManager.RACERESULT.LOSE:
				Animations_Calls(ANIMATIONSTATES.LOSE);
				break;
			}

			// Both ease at deltaTime * 4, so they approach 1000 RPM and zero speed without ever
			// reaching them exactly.
			_rpm = Mathf.Lerp(_rpm, 1000, Time.deltaTime*4f);
			_BikeSpeed = Mathf.Lerp(_BikeSpeed, 0f, Time.deltaTime*4f);
			
			// Threshold tied to deltaTime stops the race because the Lerp never returns exactly 0;
			// at deltaTime 0.016 this ends below 0.016.
			if(_BikeSpeed <= Time.deltaTime){
				_gameState = GAMESTATES.ENDRACE;
			}
		}
	#endregion
#region  Animations
		/// <summary>
		/// Crossfades bike and rider independently, skipping any null or empty clip name.
		/// </summary>
		private void Animation_Crossfade(string bike, string player){
			if(!string.IsNullOrEmpty(bike))
				_bike.GetComponent<Animation>().CrossFade (bike);
			if(!string.IsNullOrEmpty(player))
				_Ai.GetComponent<Animation>().CrossFade (player);
		}
	/// <summary>
	/// Sets both clips' playback speed first; the Animation indexer gives null for an unknown clip
	/// name and the assignment then throws.
	/// </summary>
	private void Animation_Crossfade(string bike, string player, float speed){
		_bike.GetComponent<Animation>()[bike].speed = speed;
		_Ai.GetComponent<Animation>()[player].speed = speed;
		_bike.GetComponent<Animation>().CrossFade (bike);
		_Ai.GetComponent<Animation>().CrossFade (player);
			
	}
		/// <summary>
		/// Bike names are fixed for this model; rider names still depend on _basicBikeTypes, so
		/// get_bacis_bike_Type must run first.
		/// </summary>
		public void Install_Animations_NINJA(){
			_Acceleration = "B_Accel";
			_GearShift = "B_GearShift";
			_IdleV01 = "B_IdleV01";
			_IdleV02 = "B_IdleV02";
			_Loose = "B_Loose";
			_StartIdle = "B_StartIdle";
			_StartJerk = "B_StartJerk";
			_Wheelie = "B_Wheelie";
			
			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";	
			
		}
		
		public void Install_Animations_VMAX(){
			_Acceleration = "B_V_Acceleration";
			_GearShift = "B_V_GearShift";
			_IdleV01 = "B_V_Idle01";
			_IdleV02 = "B_V_Idle02";
			_Loose = "B_V_Loose";
			_StartIdle = "B_V_StartIdle";
			_StartJerk = "B_V_StartJerk";
			_Wheelie = "B_V_Wheelie";
			
			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";				
			
			
		}
		
		/// <summary>
		/// Sets no _Wheelie, so that slot keeps whatever it held, and a null slot makes FULLWHEELIE
		/// play only the rider clip.
		/// </summary>
		public void Install_Animations_RAJPUTANA_SHORT(){
			_Acceleration = "B_RS_Acceleration";
			_GearShift = "B_RS_GearShift";
			_IdleV01 = "B_RS_Idle01";
			_IdleV02 = "B_RS_Idle02";
			_Loose = "B_RS_Loose";
			_StartIdle = "B_RS_StartIdle";
			_StartJerk = "B_RS_StartJerk";
			
			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";

			
		}

		/// <summary>
		/// The wheelie slot reuses the bike's first idle clip.
		/// </summary>
		public void Install_Animations_RAJPUTANA_MID(){
			_Acceleration = "B_R_Accel";
			_GearShift = "B_R_GearShift";
			_IdleV01 = "B_R_IdleV01";
			_IdleV02 = "B_R_IdleV02";
			_Loose = "B_R_loose";
			_StartIdle = "B_R_StartIdle";
			_StartJerk = "B_R_StartJerk";

			_Wheelie = "B_R_IdleV01";

			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";			
			
			
		}

		/// <summary>
		/// Lose and wheelie slots both reuse the first idle clip.
		/// </summary>
		public void Install_Animations_RAJPUTANA_LONG(){
			_Acceleration = "B_RL_Acceleration";
			_GearShift = "B_RL_GearShift";
			_IdleV01 = "B_RL_IdleV01";
			_IdleV02 = "B_RL_IdleV02";
			_Loose = "B_RL_IdleV01";
			_StartIdle = "B_RL_StartIdle";
			_StartJerk = "B_RL_StartJerk";
			_Wheelie = "B_RL_IdleV01";

			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";		
		}

		public void Install_Animations_CBR(){
			_Acceleration = "B_Accel";
			_GearShift = "B_GearShift";
			_IdleV01 = "B_IdleV01";
			_IdleV02 = "B_IdleV02";
			_Loose = "B_Loose";
			_StartIdle = "B_StartIdle";
			_StartJerk = "B_StartJerk";
			_Wheelie = "B_Wheelie";
			_aAcceleration = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Acceleration : "AI_R_C_Acceleration";
			_aGearShift = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_GearShift : "C_B2_A03";
			_aHalfWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_HalfWheelie : "AI_R_C_Acceleration";
			_aIdleV01 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV01 : "AI_R_C_prelaunch01";			
			_aIdleV02 = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_IdleV02 : "AI_R_C_StartIdle";			
			_aLoose = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Loose : "AI_R_C_Winning";			
			_aStartIdle = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartIdle : "C_B2_A14";			
			_aStartJerk = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_StartJerk : "C_B2_A02";			
			_aWheelie = (_basicBikeTypes == BASIC_BIKE_TYPES.SPORTS) ? Player_Wheelie : "AI_R_C_Acceleration";				
		}
			


#endregion

#region "bikeLoadingFunctions"
		/// <summary>
		/// Chooses the bike from the saved rank, reads its basic type, spawns its prefab and loads
		/// its clip names.
		/// </summary>
		public void load_bikes_Quick(){

			int bike_num = 5;
			string path_name = string.Empty;
			int BikeLevel =SaveManager.GetInt("D@R@Rank",10);
			// Rank 9 or more (including the default 10) gives bike1, 7-8 bike2, 5-6 bike3, 3-4
			// bike4, 2 or less bike5.
			if(BikeLevel>8)
				bike_num=1;
			else if(BikeLevel>6)
				bike_num=2;
			else if(BikeLevel>4)
				bike_num=3;
			else if(BikeLevel>2)
				bike_num=4;
			path_name = "bike" + bike_num;
			
			get_bacis_bike_Type("bike" + bike_num);
			
			string pathPrefab = "FinalBikes/" + path_name + "B";
		
			loadprefab(pathPrefab, path_name);
			
			// bike1 and bike3 share the short clip set, bike2 and bike4 the mid set, bike5 the
			// VMAX set.
			switch(path_name){
			case "bike1":
				Install_Animations_RAJPUTANA_SHORT();
				break;
			case "bike2":
				Install_Animations_RAJPUTANA_MID();
				break;
			case "bike3":
				Install_Animations_RAJPUTANA_SHORT();
				break;
			case "bike4":
				Install_Animations_RAJPUTANA_MID();
				break;
			case "bike5":
				Install_Animations_VMAX();
				break;
			}
			
		}

		/// <summary>
		/// Reads the bike's node from the Xml/Bikes resource and sets _basicBikeTypes from its
		/// basictype attribute.
		/// </summary>
		private void get_bacis_bike_Type(string bike_name){
			TextAsset bikes_Stats = (TextAsset) Resources.Load ("Xml/Bikes");
			XmlDocument doc_Bikes = new XmlDocument();
			
			// A missing resource, node or attribute throws on access, and a non-integer level
			// makes int.Parse throw.
			doc_Bikes.LoadXml(bikes_Stats.text);
			
			XmlNode node_Player = doc_Bikes.SelectSingleNode("Bikes/" + bike_name );
			
			string basicType = (node_Player.Attributes.GetNamedItem("basictype").Value);
			string bikeType = (node_Player.Attributes.GetNamedItem("biketype").Value);
			int BikeLevel = int.Parse( node_Player.Attributes.GetNamedItem("level").Value);
			// Values other than RAJPUTANA or SPORT leave _basicBikeTypes unchanged.
			switch(basicType){
				case "RAJPUTANA":
					_basicBikeTypes = BASIC_BIKE_TYPES.RAJPUTANA;
				break;
			case "SPORT":
					_basicBikeTypes = BASIC_BIKE_TYPES.SPORTS;
					break;
			}
		}

		/// <summary>
		/// Spawns the bike prefab from ResourceContainer at this position as a child and picks a
		/// body texture.
		/// </summary>
		private void loadprefab(string path, string bikename){
		
			var pref = ResourceContainer.Instance.GetBikePrefab(bikename+"B");
		
			_bike = Instantiate(pref, transform.position, Quaternion.identity)as GameObject;
			_bike.transform.parent = transform;
			GameObject frmBike = _bike.transform.Find("mesh").transform.Find("body").gameObject;
			// bike2 picks from raj[0..2], bike3 and bike4 from raj[0..3], so raj needs four
			// entries; bike1 keeps the prefab's texture.
			switch(bikename){
			case "bike2":
				frmBike.GetComponent<Renderer>().material.mainTexture = raj[UnityEngine.Random.Range(0,3)];
				break;
			case "bike3":
				frmBike.GetComponent<Renderer>().material.mainTexture = raj[UnityEngine.Random.Range(0,4)];
				break;
			case "bike4":
				frmBike.GetComponent<Renderer>().material.mainTexture = raj[UnityEngine.Random.Range(0,4)];
				break;
			case "bike5":
				frmBike.GetComponent<Renderer>().material.mainTexture = vmax;
				break;
			}
		}
		
		/// <summary>
		/// Must run before loadprefab and Instantiate_objects; the arrays are references to
		/// ResourceContainer's own, not copies.
		/// </summary>
		private void loadTexture(){
			raj = ResourceContainer.Instance.rajpootTextures ;
			vmax = ResourceContainer.Instance.vMaxTexture;

			ai_Textures = ResourceContainer.Instance.aiTextures;
		}
		/// <summary>
		/// Uses the same rank-based choice as load_bikes_Quick.
		/// </summary>
		public void load_bikes_carrier( int bike_no){
			string path_name = string.Empty;
			int bike_num = 5;
			int BikeLevel =SaveManager.GetInt("D@R@Rank",10);
			if(BikeLevel>8)
				bike_num=1;
			else if(BikeLevel>6)
				bike_num=2;
			else if(BikeLevel>4)
				bike_num=3;
			else if(BikeLevel>2)
				bike_num=4;
			path_name = "bike" + bike_num;
			
			get_bacis_bike_Type("bike" + bike_num);
			
			string pathPrefab = "FinalBikes/" + path_name + "B";
			
			loadprefab(pathPrefab, path_name);
			
			switch(path_name){
			case "bike1":
				Install_Animations_RAJPUTANA_SHORT();
				break;
			case "bike2":
				Install_Animations_RAJPUTANA_MID();
				break;
			case "bike3":
				Install_Animations_RAJPUTANA_SHORT();
				break;
			case "bike4":
				Install_Animations_RAJPUTANA_MID();
				break;
			case "bike5":
				Install_Animations_VMAX();
				break;
			}
			
		}
#endregion
		}
} // AiPlayer
