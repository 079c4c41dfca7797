/*
 * Runs the player's motorcycle and rider through a drag race as a state machine that advances once
 * per frame. Awake reads bike parameters into a JohnPlayerParameters instance and derives gear
 * ratios, shift green zones and acceleration figures from them. Start spawns the bike, its dust
 * and nitro emitters, and the rider, then chooses clip names by bike key. On each running frame,
 * update() sends control to a handler chosen by _gameState and the input type. Those handlers
 * drive RPM_Calculation, Shift_Checker and SPEED to produce _rpm and the static _BikeSpeed, which
 * then move the transform, spin the wheels and set the engine pitch. The intro plays burnout,
 * idle, helmet and start-idle clips before the IDLE, PRELAUNCH, ONLAUNCH, ONGAME and WINLINE
 * phases.
 */
using UnityEngine;

namespace DragRacing
{
    public class JohnPlayer : MonoBehaviour
    {
        /// <summary>
        /// Static handle to the first instance that reaches Awake; later instances leave it
        /// unchanged. loadprefab spawns the bike and particles at this instance's position and
        /// parents them to it, so the handle and the running instance are expected to be the same
        /// object.
        /// </summary>
        public static JohnPlayer johnPlayer;
        Transform mytransform;
       

        GameObject prefabJohn;
        GameObject prefabnitro;
        GameObject prefabdust;

        /// <summary>
        /// Per-gear ratios copied from jp in Install_Bike_parameters, with seven slots at indexes 0
        /// to 6. Launch reads index _Gear - 1, while the ONGAME handlers read index _Gear. The
        /// shift cap of 6 keeps that index inside the array.
        /// </summary>
        public float[] _gearRatio = new float[7];
        /// <summary>
        /// Per-gear RPM targets passed to Shift_Checker and SPEED. Install_Bike_parameters fills
        /// all seven from _rpmPeak and _rpmLimit, and indexing follows the same rule as _gearRatio.
        /// </summary>
        public float[] _greenZone = new float[7];
        /// <summary>
        /// Current step of the intro sequence, read by Animation_state_update. The install method
        /// that loadbike picks seeds it: BURNOUT for most bike sets, IDLE1 for one set, which skips
        /// the burnout.
        /// </summary>
        public ANIMATIONSTATES _animationState;
        /// <summary>
        /// Last state accepted by Animations_Calls. A request for the state already stored here
        /// returns at once, so handlers can ask for a state every frame without restarting its
        /// crossfade. previous keeps the state that came before it.
        /// </summary>
        public ANIMATIONSTATES current;
        public ANIMATIONSTATES previous;

        /// <summary>
        /// Player-side race phase that picks the per-frame handler. update() forces it to WINLINE
        /// once the transform's z passes the win line, unless it has already reached ENDRACE.
        /// </summary>
        public GAMESTATES _gameState;
        public BASIC_BIKE_TYPES _basicBikeTypes;
        public BIKE_TYPES _bikeTypes;
        [HideInInspector]
        public GameObject _bike;
        public GameObject _John;
        GameObject _helmet;
        GameObject _nitroparticles;
        public GameObject _dustparticles;
        GameObject _dustparticles1;
        /// <summary>
        /// Three-slot prefab array; the loading path below spawns the bike through
        /// ResourceContainer instead.
        /// </summary>
        GameObject[] prefabBike = new GameObject[3];

        GameObject stone1;
        GameObject stone2;

        public JohnPlayerParameters jp;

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
        public float _rpm;
        public float _sprocketRatio;
        public float _greenZoneLength;
        /// <summary>
        /// Current gear, held in a static field. It is 0 before launch, set to 1 on launch, and
        /// raised by one per shift up to 6. Start resets it to 0.
        /// </summary>
        public static int _Gear;
        /// <summary>
        /// Bike speed, held in a static field. update() turns it into forward movement every
        /// running frame, and Start resets it to 0.
        /// </summary>
        public static float _BikeSpeed;
        /// <summary>
        /// Multiplier on the Lerp rate that slows the bike after the win line. It starts at 1 and
        /// becomes 2 on a win or 0.1 on a loss, so a loss coasts far longer.
        /// </summary>
        float slowdownbikespeed = 1f;

        string _Acceleration;
        string _Burnout;
        string _GearShift;
        string _IdleV01;
        string _IdleV02;
        string _Loose;
        string _PrelaunchWearHelmet;
        string _StartIdle;
        string _StartJerk;
        string _Stoppie;
        string _Wheelie;
        string _removeWin;
        string _blendStart;
        string _deAcceleration;
        string _nitro;
        string _prelaunchidle1;
        string _prelaunchidle2;

        string _JAcceleration;
        string _JBurnout;
        string _JGearShift;
        string _JHalfWheelie;
        string _JIdleV01;
        string _JIdleV02;
        string _JLoose;
        string _JPrelaunchWearHelmet;
        string _JStartIdle;
        string _JStartJerk;
        string _JStoppie;
        string _JWheelie;
        string _JremoveWin;
        string _JblendStart;
        string _JdeAcceleration;
        string _Jnitro;
        string _Jprelaunchidle1;
        string _Jprelaunchidle2;

        string _Helmetwear;
        string _Helmetremove;
        string _Helmetmove;

        /// <summary>
        /// Helpers that Start creates fresh for each instance. They hold the manual and automatic
        /// RPM values that the game-state handlers read and advance.
        /// </summary>
        RPM_Calculation _RPM;
        Shift_Checker _shiftChecker;
        SPEED _speed;

        WheelsRotation frontwheel;
        WheelsRotation1 backwheel;

        float elaspedtime = 0f;
        Vector2 Mouse_Position;
        /// <summary>
        /// Set true on each gear shift. While it is true, the ONGAME handlers call
        /// Auto_Deacceleration and store its result back here, and above first gear they skip
        /// Auto_Acceleration until this turns false.
        /// </summary>
        public bool _rpmDrop = false;
        float speed = 0;
        /// <summary>
        /// One-shot guard so that time-to-100 is recorded only the first time _BikeSpeed reaches
        /// 100.
        /// </summary>
        bool _statregister = false;
        /// <summary>
        /// One-shot guard so that max speed and the timer are captured only on the first WINLINE
        /// frame.
        /// </summary>
        bool _statregister1 = false;
        /// <summary>
        /// Forward displacement for this frame, computed in update() from _BikeSpeed and also used
        /// to spin the wheels.
        /// </summary>
        public Vector3 _rateOfChange;
        bool _prelaunch_animation = false;
        /// <summary>
        /// Highest target speed seen by the touch ONGAME handler. _BikeSpeed eases toward this
        /// running maximum, so on the touch path a lower target speed never pulls the bike back.
        /// </summary>
        float speed1 = 0;
        public float _maxSpeed;
        public float _timer;
        public float _timeToSpeed100;
        /// <summary>
        /// Extra speed added to the computed target while nitro runs. nitro_update raises it toward
        /// _boostRate and then lets it fall back toward 0.
        /// </summary>
        float _speedBooster = 0;
        float _boostRate = 0;
        /// <summary>
        /// Nitro duration in seconds, set to 1.6 in Install_Bike_parameters and compared against
        /// _elapsedTime.
        /// </summary>
        float _nitroPeriod = 0;
        float _elapsedTime = 0;
        public bool _nitroEnable = false;
        /// <summary>
        /// One-shot guard so the win or lose reaction at the win line fires only once.
        /// </summary>
        bool win_animation = false;
        /// <summary>
        /// One-shot guard so the nitro clip, sound and flame start only once per race.
        /// </summary>
        bool nitro_animation = false;
        /// <summary>
        /// Scale for engine pitch, multiplied by _rpm / _rpmLimit in update(). Start sets it to 1,
        /// and each IDLE frame sets it to 3 or 1.2 depending on jp._basictype.
        /// </summary>
        float maxpitch = 0;

        float temp_speed;
        /// <summary>
        /// Makes the burnout dust and stone emitters switch on only on the first frame of the
        /// burnout camera phase.
        /// </summary>
        bool burnoutparticles = false;
        private string current_bike;
        Component com;
        /// <summary>
        /// Shared by the intro step field _animationState and by the clip requests passed to
        /// Animations_Calls.
        /// </summary>
        public enum ANIMATIONSTATES
        {
            PRELAUNCHWEARHELMET,
            BURNOUT,
            ACCELERATION,
            DEACCELERATION,
            STARTJERK,
            HALFWHEELIE,
            FULLWHEELIE,
            GEARSHIFT,
            NITRO,
            WIN,
            LOSE,
            IDLE1,
            IDLE2,
            STARTIDLE,
            STOPPIE
        }
        public enum BASIC_BIKE_TYPES
        {
            SPORTS,
            RAJPUTANA
        }
        public enum BIKE_TYPES
        {
            NINJA,
            VMAX,
            RAJPUTANA_SHORT,
            RAJPUTANA_MID,
            RAJPUTANA_LONG
        }
        /// <summary>
        /// Player race phases in their usual order of play. FADEOUT and GAMEOVERSTATES have no work
        /// in either input handler, and ENDRACE calls an empty method.
        /// </summary>
        public enum GAMESTATES
        {
            ANIMATION,

            IDLE,
            PRELAUNCH,
            ONLAUNCH,
            ONGAME,
            GEARSHIFT,
            NITRO,
            WINLINE,
            ENDRACE,
            FADEOUT,
            GAMEOVERSTATES
        }
        void Awake()
        {
            // Keeps the first instance as the static handle; a later instance still loads its own
            // parameters below.
            if (johnPlayer == null)
            {
                johnPlayer = this;
            }
            // Creates the parameter holder by type name; it must exist before the read calls below
            // fill it.
            jp = (JohnPlayerParameters)ScriptableObject.CreateInstance("JohnPlayerParameters");
            // Bike key taken from the "currBike" preference, defaulting to "bike2". The same key
            // later picks the prefab and clip set in loadbike.
            current_bike = PlayerPrefs.GetString("currBike", "bike2");
            jp.read_xml(current_bike);
            // Upgrade data is read only when a preference named by the key plus "Upg" exists, for
            // example "bike2Upg", and it is read after the base data.
            if (PlayerPrefs.HasKey(current_bike + "Upg")) jp.read_upgrade_xml(current_bike);
            // Must come after the reads above, because it copies every tuning value out of jp.
            Install_Bike_parameters();

        }

        void Start()
        {
            // Cached so the per-frame movement and the prelaunch win-line check avoid repeated
            // transform lookups.
            mytransform = transform;
            // Must run before the wheel lookups below, which search the spawned _bike, and before
            // any animation call, because it fills the clip-name fields. Only its third argument,
            // the bike key, changes what it loads.
            loadbike(jp._basictype, jp._biketype, current_bike);
            Instantiate_objects(ResourceContainer.Instance.playerPrefab);
            // Static fields outlive a single instance or scene load, so gear and speed are cleared
            // here before the race starts.
            _Gear = 0;
            _BikeSpeed = 0;
            _RPM = new RPM_Calculation();
            // Shift_Checker gets _rpmPeak and then the four change rates from
            // Install_Bike_parameters, so Awake must already have run.
            _shiftChecker = new Shift_Checker(_rpmPeak);
            _shiftChecker.change_rates(_earlyChangeRate, _goodChangeRate, _perfectChangeRate, _lateChangeRate);
            _speed = new SPEED();
            // Takes the first WheelsRotation and the first WheelsRotation1 found under the bike;
            // update() rotates their transforms.
            frontwheel = _bike.GetComponentInChildren<WheelsRotation>();
            backwheel = _bike.GetComponentInChildren<WheelsRotation1>();
            maxpitch = 1f;
            // Both branches crossfade the same helmet clip, so the bike type does not change the
            // result here.
            switch (_basicBikeTypes)
            {
                case BASIC_BIKE_TYPES.RAJPUTANA:
                    _helmet.GetComponent<Animation>().CrossFade("H_R_default");
                    break;
                case BASIC_BIKE_TYPES.SPORTS:
                    _helmet.GetComponent<Animation>().CrossFade("H_R_default");
                    break;
            }
        }
        void Update()
        {
            // Only RUNNING advances the player. PAUSE, and any other value, skips the whole frame,
            // which freezes movement, RPM, speed and engine pitch.
            switch (IGameManager.igameManager._gamePlayState)
            {
                case IGameManager.GAMEPLAYSTATE.RUNNING:
                    update();
                    break;
                case IGameManager.GAMEPLAYSTATE.PAUSE:
                    break;

            }
        }
        void update()
        {
            // Checked before the input dispatch, so the WINLINE handler runs in the same frame the
            // line is crossed. The ENDRACE test keeps a finished race from being pulled back into
            // WINLINE.
            if (mytransform.position.z >= IGameManager.igameManager._winLine.transform.position.z && _gameState != GAMESTATES.ENDRACE)
            {
                _gameState = GAMESTATES.WINLINE;
            }

            // Touch and accelerometer play differ only in their PRELAUNCH and ONGAME handlers. Any
            // other input type runs no handler, but the movement below still applies.
            switch (IGameInfo.igameInfo._inputtype)
            {
                
            
                case IGameInfo.INPUTTYPE.TOUCH:
                    Touch_update();
                    break;
                case IGameInfo.INPUTTYPE.ACCELEROMETER:
                    Accelerometer_update();
                    break;
            }
            // Speed is divided by 60 and scaled by frame time and 100. For example, _BikeSpeed 60
            // at a 0.02 s frame gives a z step of 1 × 0.02 × 100 = 2.
            _rateOfChange = Vector3.forward * (_BikeSpeed / 60) * Time.deltaTime * 100;
            // Turns the step into a rotation angle. A z step of 2 gives 2 / 0.3184 × 3.14 × 0.5 ≈
            // 9.86.
            float rotate = (_rateOfChange.z / 0.3184f) * 3.14f * 0.5f;
            // Very small steps do not turn the wheels. At 0.02 s frames the angle passes 0.5 only
            // above a speed of about 3.
            if (rotate > 0.5f)
            {
                frontwheel.transform.RotateAroundLocal(Vector3.right, rotate);
                backwheel.transform.RotateAroundLocal(Vector3.right, rotate);
            }
            mytransform.position += _rateOfChange;
            // Pitch follows RPM as a fraction of the limit. For example, maxpitch 1.2 with _rpm
            // 6000 and _rpmLimit 12000 gives 0.6.
            SFXManager._sfxManager.Engine.pitch = maxpitch * (_rpm / _rpmLimit);
        }
        /// <summary>
        /// Switches both the bike and rider clips for a named state. It returns at once when the
        /// state is already current, so per-frame callers cause one crossfade per change. previous
        /// is updated only when a real change happens.
        /// </summary>
        void Animations_Calls(ANIMATIONSTATES state)
            {
           
               if (current == state)
                return;
                 previous = current;
                   switch (state)
                   {
                       case ANIMATIONSTATES.PRELAUNCHWEARHELMET:
                           // The helmet clip uses Play rather than CrossFade, so it starts at once
                           // while the bike and rider blend in.
                           Animation_Crossfade(_PrelaunchWearHelmet, _JPrelaunchWearHelmet);
                           _helmet.GetComponent<Animation>().Play(_Helmetwear);
                           current = state;
                         
                          break;

                      case ANIMATIONSTATES.BURNOUT:
                          Animation_Crossfade(_Burnout, _JBurnout);
                          current = state;                          
                          break;

                      case ANIMATIONSTATES.ACCELERATION:
                          // Clip speed is fixed at the moment of entry, because later calls return
                          // early. For example, 6000 / 12000 × 0.6 gives speed 0.3.
                          Animation_Crossfade(_Acceleration, _JAcceleration, (_rpm / _rpmLimit * .6f));
                          current = state;
                          break;

                      case ANIMATIONSTATES.DEACCELERATION:
                          // Sets the start time of the clip instead of its speed. For example,
                          // 6000 / 12000 × 2 starts both clips 1 s in.
                          Animation_Crossfade_time(_deAcceleration, _JdeAcceleration, (_rpm / _rpmLimit*2f));
                          current = state;
                          break;

                      case ANIMATIONSTATES.STARTJERK:
                          Animation_Crossfade(_StartJerk, _JStartJerk);
                          current = state;
                          break;

                      // Records the state without changing any clip, so whatever was already
                      // playing carries on.
                      case ANIMATIONSTATES.HALFWHEELIE:
                              current = state;
                              break;

                      case ANIMATIONSTATES.FULLWHEELIE:
                        Animation_Crossfade(_Wheelie, _JWheelie);
                        current = state;
                        break;

                      case ANIMATIONSTATES.GEARSHIFT:
                          Animation_Crossfade(_GearShift, _JGearShift);
                          current = state;
                          break;

                      case ANIMATIONSTATES.NITRO:
                          Animation_Crossfade(_nitro, _Jnitro);
                          current = state;
                          break;

                      case ANIMATIONSTATES.WIN:
                          // The helmet crossfades to its removal clip alongside the bike and rider
                          // win clips.
                          Animation_Crossfade(_removeWin, _JremoveWin);                          
                          _helmet.GetComponent<Animation>().CrossFade(_Helmetremove);
                        current = state;
                        break;

                      case ANIMATIONSTATES.LOSE:
                          // The three-argument overload also drops the bike clip's weight to 0.5,
                          // and both clips play at half speed.
                          Animation_Crossfade(_Loose, _JLoose,.5f);
                          current = state;
                          break;

                      case ANIMATIONSTATES.IDLE1:
                          Animation_Crossfade(_IdleV01, _JIdleV01);
                          current = state;
                          break;

                      case ANIMATIONSTATES.IDLE2:
                          Animation_Crossfade(_IdleV02, _JIdleV02);
                          current = state;
                          break;

                      case ANIMATIONSTATES.STARTIDLE:
                          Animation_Crossfade(_StartIdle, _JStartIdle);
                          current = state;
                          break;
                      case ANIMATIONSTATES.STOPPIE:
                          Animation_Crossfade(_Stoppie, _JStoppie);
                          current = state;
                          break;
                  }
                    // Logs each accepted state change.
                    Debug.Log(current);
            }

            void Instantiate_objects(GameObject player)
            {                
                // Spawns the rider prefab at the player position and parents it to the player, so
                // it moves with the per-frame displacement.
                _John = Instantiate(player, transform.position, Quaternion.identity);                
                _John.transform.parent = mytransform;
                // Both helmet parts are found by name under this transform. By this point that
                // transform holds both the bike spawned by loadbike and the rider, so this call
                // must come after both.
                _helmet = GlobalHelper.FindChildGameObject(transform, "Helmet_base_wear", true);
                GameObject _helmetgo = GlobalHelper.FindChildGameObject(transform, "Helmet_geo", true);
               Helmet._helmet.LoadHelmets(_helmetgo, _helmet);
            }

            /// <summary>
            /// Copies tuning out of jp into the per-race fields and derives the values that depend
            /// on them. It must run after jp is read, and it resets _rpm to 1000 and _speedBooster
            /// to 0.
            /// </summary>
            void Install_Bike_parameters()
            {
                _weight = jp._weight;
                _grip = jp._grip;
                _wheelDiameter = jp._wheelDiameter;
                _gearRatio[0] = jp._gearRatio0;
                _gearRatio[1] = jp._gearRatio1;
                _gearRatio[2] = jp._gearRatio2;
                _gearRatio[3] = jp._gearRatio3;
                _gearRatio[4] = jp._gearRatio4;
                _gearRatio[5] = jp._gearRatio5;
                _gearRatio[6] = jp._gearRatio6;
                _manualAcceleration = jp._manualAcceleration;
                _manualDeacceleration = jp._manualDeacceleration;
                _autoAcceleration = jp._autoAcceleration;
                _autoDeacceleration = jp._autoDeacceleration;
                _rpmLimit = jp._rpmLimit;
                _rpmPeak = jp._rpmPeak;
                _frontSprocket = jp._frontSprocket;
                _rearSprocket = jp._rearSprocket;
                _overHeatRPM = jp._overHeatRPM;
                _earlyChangeRate = jp._earlyChangeRate;
                _goodChangeRate = jp._goodChangeRate;
                _perfectChangeRate = jp._perfectChangeRate;
                _lateChangeRate = jp._lateChangeRate;
                // Fixed zone width handed to Shift_Checker on launch and on each shift.
                _greenZoneLength = 500;
                _rpm = 1000;
                // Grip is stored scaled down by 1000. For example, 800 becomes 0.8.
                _grip = _grip / 1000f;
                // Target level that nitro_update pushes _speedBooster toward.
                _boostRate = 7;
                // Rear teeth divided by front teeth. For example, 45 / 15 gives 3.
                _sprocketRatio = _rearSprocket / _frontSprocket;
                // Heavier bikes lose auto acceleration. For example, weight 150 takes 1.5 off
                // _autoAcceleration.
                _autoAcceleration -= (_weight / 100f);
                _nitroEnable = jp._nitro;
                _nitroPeriod = 1.6f;
                // Zones begin at the peak RPM, and the second sits midway to the limit; the rest
                // step by fixed offsets. With peak 8000 and limit 12000, the values are 8000,
                // 10000, 9300, 8600, 9800, 10700 and 10400.
                _greenZone[0] = _rpmPeak;
                _greenZone[1] = (_rpmLimit + _rpmPeak) * 0.5f;
                _greenZone[2] = _greenZone[1] - 700;
                _greenZone[3] = _greenZone[2] - 700;
                _greenZone[4] = _greenZone[3] + 1200;
                _greenZone[5] = _greenZone[4] + 900; ;
                _greenZone[6] = _greenZone[5] - 300;
                _speedBooster = 0;
            }

            /// <summary>
            /// Chooses bike, rider and helmet clip names from _basicBikeTypes alone, with one name
            /// per field for sports bikes and another for the RAJPUTANA type.
            /// </summary>
            void Install_Animations()
            {
                _Acceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Accel" : "B_R_Accel";
                _Burnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_burnout" : "B_R_Burnout";
                _GearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_GearShift" : "B_R_GearShift";
                _IdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_IdleV01" : "B_R_IdleV01";
                _IdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_IdleV02" : "B_R_IdleV02";
                _Loose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Loose" : "B_R_loose";                
                _PrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_PrelaunchWearHelmet" : "B_R_prelaunch+WearHelmet";
                _StartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_StartIdle" : "B_R_StartIdle";
                _StartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_StartJerk" : "B_R_StartJerk";
                _Stoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Stoppie" : "B_R_Stop";
                _Wheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Wheelie" : "B_R_IdleV01";
                _removeWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Remove+win" : "B_R_removeHelmet+Win";
                _deAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "B_R_Deaccel";
                _nitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_Nitro" : "B_R_Nitro";
                _prelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_PrelaunchIdle" : "B_R_PrelaunchIdle01";
                _prelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_PrelaunchIdle02" : "B_R_PrelaunchIdle02";

                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }

            void Touch_update()
            {
                // Dispatches the touch-input handler for the current race phase.
                switch (_gameState)
                  {

                      case GAMESTATES.ANIMATION:
                          Animation_state_update();
                          break;
                      case GAMESTATES.IDLE:
                          Idle_state_update();
                        // Resets the pitch scale on every IDLE frame by comparing the
                        // jp._basictype string, not the _basicBikeTypes enum. "RAJPUTANA" gives 3,
                        // and anything else gives 1.2.
                        maxpitch = (jp._basictype == "RAJPUTANA") ? 3f: 1.2f;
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
                          endrace_state_update();
                          break;

                      case GAMESTATES.FADEOUT:
                          break;

                      case GAMESTATES.GAMEOVERSTATES:
                          break;
                  }
            }

            void Accelerometer_update()
            {
                // Same dispatch as Touch_update, except that PRELAUNCH and ONGAME use the
                // accelerometer variants.
                switch (_gameState)
                {

                    case GAMESTATES.ANIMATION:
                        Animation_state_update();
                        break;
                    case GAMESTATES.IDLE:
                        Idle_state_update();
                        maxpitch = (jp._basictype == "RAJPUTANA") ? 3f : 1.2f;
                        break;

                    case GAMESTATES.PRELAUNCH:
                        prelaunch_state_acc_update();

                        break;

                    case GAMESTATES.ONLAUNCH:
                        onlaunch_state_update();
                        break;

                    case GAMESTATES.ONGAME:
                        onGame_state_acc_update();
                        break;

                    case GAMESTATES.WINLINE:
                        winline_state_update();
                        break;

                    case GAMESTATES.ENDRACE:
                        endrace_state_update();
                        break;

                    case GAMESTATES.FADEOUT:
                        break;

                    case GAMESTATES.GAMEOVERSTATES:
                        break;
                }
            }

            void Animation_state_update()
            {

                // Intro sequence: BURNOUT, then IDLE1, then PRELAUNCHWEARHELMET, then STARTIDLE,
                // which finally sets _gameState to IDLE. Each step waits on a clip ending, a
                // camera flag or a fade flag.
                switch (_animationState)                
                {

                    case ANIMATIONSTATES.BURNOUT:

                    // Nothing happens in the burnout step until the start camera reports its
                    // BURNOUT state.
                    if (StartCameraAnimation.startcam._cameraStates == StartCameraAnimation.CAMERASTATES.BURNOUT)
                    {
                        Animations_Calls(ANIMATIONSTATES.BURNOUT);
                        // Spins the back wheel 20 degrees per frame about its local x axis,
                        // whatever the frame length, for as long as the burnout lasts.
                        backwheel.transform.RotateAroundLocal(Vector3.right, 20);
                        // Switches the dust and stone emitters on only once, guarded by
                        // burnoutparticles.
                        if (!burnoutparticles)
                        {
                            _dustparticles.GetComponent<ParticleEmitter>().emit = true;
                            GameObject.Find("Stone_01").GetComponent<ParticleEmitter>().emit = true;
                            burnoutparticles = true;
                        }
                        // Sets the fade flag on every burnout frame.
                        FadeIn._fadein.fading = true;
                        // Moves on once the rider's burnout clip is no longer playing.
                        if (!_John.GetComponent<Animation>().IsPlaying(_JBurnout))
                            {
                                _animationState = ANIMATIONSTATES.IDLE1;
                            }

                    }
                    break;
                    case ANIMATIONSTATES.IDLE1:
                        // Keeps both burnout emitters off on every IDLE1 frame.
                        _dustparticles.GetComponent<ParticleEmitter>().emit = false;
                    GameObject.Find("Stone_01").GetComponent<ParticleEmitter>().emit = false;
                    // Starts the first prelaunch idle only once, guarded by _prelaunch_animation.
                    if (!_prelaunch_animation)
                        {
                            Animation_Crossfade(_prelaunchidle1, _Jprelaunchidle1);
                            _prelaunch_animation = true;
                        }
                        // When the rider's first idle clip stops, the second idle is crossfaded on
                        // every following frame until the step changes.
                        if (!_John.GetComponent<Animation>().IsPlaying(_Jprelaunchidle1))
                        {
                            Animation_Crossfade(_prelaunchidle2, _Jprelaunchidle2);
                        }

                        // The start camera's wear_helmet flag ends the idle loop.
                        if (StartCameraAnimation.startcam.wear_helmet)
                        {
                            _animationState = ANIMATIONSTATES.PRELAUNCHWEARHELMET;
                        }
                    break;

                    case ANIMATIONSTATES.PRELAUNCHWEARHELMET:
                        // Starts the helmet clips once; Animations_Calls ignores the repeat
                        // requests on later frames.
                        Animations_Calls(ANIMATIONSTATES.PRELAUNCHWEARHELMET);
                        // When the rider's helmet clip ends, the screen fade is set to fade out
                        // and the step moves to STARTIDLE.
                        if (!_John.GetComponent<Animation>().IsPlaying(_JPrelaunchWearHelmet))
                        {                            
                            FadeIn._fadein._fadestate = FadeIn.FADESTATE.FADEOUT;
                            FadeIn._fadein.fadeout = true;
                            FadeIn._fadein.fadeoutspeed = 2.5f;
                            FadeIn._fadein.fadeinspeed = 3.5f;
                            _animationState = ANIMATIONSTATES.STARTIDLE;
                        }
                    break;

                    case ANIMATIONSTATES.STARTIDLE:
                        // Waits until FadeIn clears its fadeout flag before the race phase can
                        // leave ANIMATION.
                        if (!FadeIn._fadein.fadeout)
                        {
                            // Hands control to the dynamic camera only if the start camera has
                            // reached DYNAMICCAMERA. Idle_state_update makes the same swap every
                            // frame anyway.
                            if (StartCameraAnimation.startcam._cameraStates == StartCameraAnimation.CAMERASTATES.DYNAMICCAMERA)
                            {
                                Camera.main.GetComponent<StartCameraAnimation>().enabled = false;
                                Camera.main.GetComponent<Dynamic_Camera>().enabled = true;
                            }
                            _gameState = GAMESTATES.IDLE;
                        }
                        break;                 
                 }
            }

            void Idle_state_update()
            {
                // Runs on every IDLE frame. It asks for the start-idle clip, sets the fade to fade
                // in, stops the burnout sound, swaps to the dynamic camera, keeps the emitters off
                // and hides the helmet. No method here moves _gameState out of IDLE.
                Animations_Calls(ANIMATIONSTATES.STARTIDLE);
                FadeIn._fadein.fading = true;
                FadeIn._fadein.fadeout = false;
                FadeIn._fadein.fadeinspeed = 3f;
                FadeIn._fadein._fadestate = FadeIn.FADESTATE.FADEIN;

                SFXManager._sfxManager.burnout.Stop();
                elaspedtime += Time.deltaTime;
                // Idle RPM swings around 1000 by ±100. For example, at 0.2 s elapsed, cos(1) ≈
                // 0.54 gives about 1054, and one full swing takes about 1.26 s.
                _rpm = 1000 + (float)(100 * Mathf.Cos(elaspedtime * 5));
                Camera.main.GetComponent<StartCameraAnimation>().enabled = false;
                Camera.main.GetComponent<Dynamic_Camera>().enabled = true;
                _dustparticles.GetComponent<ParticleEmitter>().emit = false;
                GameObject.Find("Stone_01").GetComponent<ParticleEmitter>().emit = false;
                Helmet._helmet.hid_helmet();
            }

            /// <summary>
            /// Runs for a single frame: it sets gear 1 and switches to ONGAME at once, so the lines
            /// below execute once per race.
            /// </summary>
            void onlaunch_state_update()
            {
                
                    _Gear = 1;
                    _gameState = GAMESTATES.ONGAME;
                    // The launch is graded with the manual RPM against the first zone,
                    // _greenZone[0], which equals _rpmPeak. The result replaces _autoAcceleration.
                    _autoAcceleration = _shiftChecker.Checker(_RPM.Manual_RPM, _greenZone[_Gear - 1], _autoAcceleration, _greenZoneLength);
                    // A perfect launch plays the full wheelie. Any other launch requests
                    // HALFWHEELIE, which changes no clip.
                    if (_shiftChecker.perfect_launch)
                    {
                        Animations_Calls(ANIMATIONSTATES.FULLWHEELIE);
                    }
                    else
                    {
                        Animations_Calls(ANIMATIONSTATES.HALFWHEELIE);
                    }                
                if (_Gear > 0)
                {
                    // Launch reads ratio and zone index _Gear - 1, which is 0 here.
                    speed = _speed.speed_calculation(_RPM.Auto_RPM, _wheelDiameter, _gearRatio[_Gear - 1], _sprocketRatio, _greenZone[_Gear - 1], _rpmLimit, _autoAcceleration, _grip);
                }
                if (speed > _BikeSpeed)
                {
                    // Lerp clamps its factor to 1, so a factor of 10 sets _BikeSpeed straight to
                    // speed whenever speed is higher.
                    _BikeSpeed = Mathf.Lerp(_BikeSpeed, speed, 10);                
                }
            }
            void winline_state_update()
            {
            
                // Runs on every frame after the win line until ENDRACE. It stops dust and nitro,
                // brakes the bike, and reacts once to the race result.
                _dustparticles.GetComponent<ParticleEmitter>().emit = false;
                if (_nitroparticles != null)
                {
                    _nitroparticles.GetComponent<ParticleEmitter>().emit = false;
                }
                // Captures top speed and race time only on the first WINLINE frame.
                if (!_statregister1)
                {
                    _maxSpeed = _BikeSpeed;
                    _timer = Timer._timer.seconds;
                    _statregister1 = true;
                }
                    // Re-activates an inactive helmet with its MeshRenderer off. The WIN case
                    // later crossfades _Helmetremove on it.
                    if (!_helmet.active)
                    {
                        _helmet.active = true;
                        _helmet.GetComponent<MeshRenderer>().enabled = false;
                    }
                    // The reaction runs once for WIN or LOSE. Any other result leaves
                    // win_animation false, so the check repeats on the next frame.
                    if (!win_animation)
                    {
                        if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
                        {
                            Animations_Calls(ANIMATIONSTATES.STOPPIE);
                            SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.BREAK);
                            _dustparticles1.GetComponent<ParticleEmitter>().emit = true;
                            slowdownbikespeed = 2f;
                            win_animation = true;
                        }


                        // A loss slows the bike gently and, after 1 s, lets invokelose end the
                        // race.
                        if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.LOSE)
                        {
                            Animations_Calls(ANIMATIONSTATES.LOSE);
                            slowdownbikespeed = .1f;
                            Invoke("invokelose", 1f);
                            win_animation = true;
                        }

                    }
                    // Engine RPM eases back toward an idle of 1000.
                    _rpm = Mathf.Lerp(_rpm, 1000, Time.deltaTime);
                    // Braking is frame-rate scaled. For example, from 100 at a 0.02 s frame with a
                    // win multiplier of 2, speed drops to 100 − 100 × 0.04 = 96.
                    _BikeSpeed = Mathf.Lerp(_BikeSpeed, 0, Time.deltaTime * slowdownbikespeed);

                    // Lerp toward 0 never lands on 0 exactly, so any speed at or below 1 is cut to
                    // 0 here.
                    if (_BikeSpeed <= 1)
                    {
                        _BikeSpeed -= _BikeSpeed;
                    }
                    // Once stopped, the end camera takes over and the front dust stops. These
                    // lines repeat on every stopped frame until the state changes.
                    if (_BikeSpeed <= 0)
                    {
                        Camera.main.GetComponent<Dynamic_Camera>().enabled = false;
                        Camera.main.GetComponent<EndCameraAnimation>().enabled = true;
                        _dustparticles1.GetComponent<ParticleEmitter>().emit = false;
                        switch (IGameManager.igameManager._raceResult)
                        {
                            case IGameManager.RACERESULT.WIN:
                                // On a win, the race waits for the end camera's rollingcamera flag
                                // before the win clips, the winning sound and ENDRACE. A loss
                                // stays in WINLINE, and the global state is changed by invokelose.
                                if (EndCameraAnimation.endCamera.rollingcamera)
                                {
                                    Animations_Calls(ANIMATIONSTATES.WIN);
                                    SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.WINNING);
                                    _gameState = GAMESTATES.ENDRACE;
                                }
                                break;

                            case IGameManager.RACERESULT.LOSE:
                                break;
                        }
                    }

            }

            void nitro_update()
            {
                // Counts time since the first nitro frame. It is not reset anywhere here, so each
                // race gets one boost period.
                _elapsedTime += Time.deltaTime;
                if (_elapsedTime < _nitroPeriod)
                {
                    // During the 1.6 s period the boost climbs toward 7. For example, from 0 at a
                    // 0.02 s frame it rises to 7 × 0.2 = 1.4.
                    _speedBooster = Mathf.Lerp(_speedBooster, _boostRate, Time.deltaTime * 10);
                }

                if (_elapsedTime >= _nitroPeriod)
                {
                    // After the period the boost decays at half that rate, and the flame is
                    // switched off the first time this branch sees it emitting.
                    _speedBooster = Mathf.Lerp(_speedBooster, 0, Time.deltaTime * 5);
                    if (_nitroparticles != null && _nitroparticles.GetComponent<ParticleEmitter>().emit)
                    {
                        _nitroparticles.GetComponent<ParticleEmitter>().emit = false;
                    }
                    // Clears the nitro input and disables nitro only once the boost equals 0
                    // exactly. Until then the ONGAME handlers keep calling this method.
                    if (_speedBooster == 0)
                {
                    IInputManager._Iinput._nitroShift = false;
                    _nitroEnable = false;
                   }
                 }
             }

             /// <summary>
             /// No work is done in ENDRACE. _BikeSpeed is already 0 when this state begins, so
             /// update() moves the bike no further.
             /// </summary>
             void endrace_state_update()
                { 
               
                }

            

          void prelaunch_state_update()
            {
            // Requests the acceleration clip on every prelaunch frame. Only the first request
            // takes effect, and it uses the clip speed from that frame's RPM.
            Animations_Calls(ANIMATIONSTATES.ACCELERATION);
            // Sets the race tree's init flag on every prelaunch frame.
            RaceTree._raceTree.tree_init = true;
                  Mouse_Position.x = Input.mousePosition.x;
                  // Input.mousePosition counts y from the bottom, while GUI rects count from the
                  // top, so y is flipped before the accelerator rect test.
                  Mouse_Position.y = Screen.height - Input.mousePosition.y;
            // Revs only while a touch is down inside the accelerator rect. Otherwise, or with no
            // touch, RPM falls through Manual_Deacceleration.
            if (IInputManager._Iinput.touch)
            {
                if (Hud._hud._acceleratorRect.Contains(Mouse_Position))
                {
                    _rpm = _RPM.Manual_Acceleration(_manualAcceleration, _rpmLimit);
                }
                else
                {
                    _rpm = _RPM.Manual_Deacceleration(_manualDeacceleration);
                }
            }
            else
            {
                _rpm = _RPM.Manual_Deacceleration(_manualDeacceleration);
            }
                      // The global RACESTART state triggers the launch frame on the next update.
                      if (IGameManager.igameManager._gameState == IGameManager.GAMESTATES.RACESTART)
                          _gameState = GAMESTATES.ONLAUNCH;


                  
          }
        void onGame_state_update()
        {
            // For gear 1 and above exactly one of these two branches runs. Above first gear, or
            // once the manual RPM has fallen to the automatic one, the engine shows Auto_RPM; in
            // first gear while manual RPM is still higher, it keeps decaying the manual value.
            if ((_Gear > 1 || _RPM.Manual_RPM <= _RPM.Auto_RPM))
            {
                _rpm = _RPM.Auto_RPM;
            }
            if ((_Gear == 1) && (_RPM.Manual_RPM > _RPM.Auto_RPM))
            {
                _rpm = _RPM.Manual_Deacceleration(_manualDeacceleration);
            }
            // After a shift, RPM is pulled down through Auto_Deacceleration until it returns
            // false, which clears _rpmDrop.
            if (_rpmDrop)
            {
                _rpmDrop = _RPM.Auto_Deacceleration(_autoDeacceleration);
            }
            // Automatic RPM climbs toward the limit using the current gear's zone, except while a
            // post-shift drop is running above first gear.
            if (!_rpmDrop || (_Gear == 1))
            {
                _RPM.Auto_Acceleration(_autoAcceleration, _rpmLimit, _greenZone[_Gear], _overHeatRPM);
            }            
            // Each shift input raises the gear by one, up to 6. The input flag is cleared at the
            // end, so one press gives one shift.
            if (IInputManager._Iinput._gearShift && _Gear < 6)
            {
                _Gear++;
                temp_speed = _BikeSpeed;
                // Recomputes RPM for the new gear from the old and new ratios. For a shift from 1
                // to 2, _Gear is now 2, so it passes ratios [1] and [2].
                _RPM.RPM_Drop(_gearRatio[_Gear - 1], _gearRatio[_Gear], _sprocketRatio, _RPM.Auto_RPM);
                // Grades the shift against the zone of the gear just left, index _Gear - 1, and
                // the result replaces _autoAcceleration for the climb that follows.
                _autoAcceleration = _shiftChecker.Checker(_RPM.Auto_RPM, _greenZone[_Gear - 1], _autoAcceleration, _greenZoneLength);
                _rpmDrop = true;
                Animations_Calls(ANIMATIONSTATES.GEARSHIFT);
                // Touch shifts also switch the rear dust on. invokestone may switch it off later.
                _dustparticles.GetComponent<ParticleEmitter>().emit = true;
                Dynamic_Camera._gearshift = true;
                SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.GEAR);
                IInputManager._Iinput._gearShift = false;
            }

            // Nitro runs while both the input flag and _nitroEnable are set. nitro_update clears
            // both once the boost has decayed to 0.
            if (IInputManager._Iinput._nitroShift && _nitroEnable)
            {
                nitro_update();

                // Starts the nitro clip, sound and flame only once per race.
                if (!nitro_animation)
                {
                    Animations_Calls(ANIMATIONSTATES.NITRO);
                    SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.NITRO);
                    _nitroparticles.GetComponent<ParticleEmitter>().emit = true;
                    nitro_animation = true;
                }

            }          
            if (_Gear > 0)
            {
                // ONGAME reads ratio and zone index _Gear, so gear 1 uses index 1. The nitro boost
                // is added on top of the computed speed.
                speed = _speed.speed_calculation(_RPM.Auto_RPM, _wheelDiameter, _gearRatio[_Gear], _sprocketRatio, _greenZone[_Gear], _rpmLimit, _autoAcceleration, _grip) + _speedBooster;
            }

            // Keeps the highest target seen so far, so a lower target after a shift never slows
            // the bike on this path.
            if (speed > speed1)
            {
                speed1 = speed;
            }
            // Eases toward the running maximum. At a 0.02 s frame the factor is 0.06, closing 6%
            // of the gap each frame.
            _BikeSpeed = Mathf.Lerp(_BikeSpeed, speed1, Time.deltaTime * 3f);
            if (!_statregister)
            {
                // Records the timer value once, the first time speed reaches 100.
                if (_BikeSpeed >= 100 && !_statregister)
                {
                    _timeToSpeed100 = Timer._timer.seconds;
                    _statregister = true;
                }
                // Until 100 is reached, every frame on which the stone emitter is on schedules
                // another invokestone call 2 s later.
                if (GameObject.Find("Stone_01").GetComponent<ParticleEmitter>().emit)
                {
                    Invoke("invokestone", 2f);
                }
            }
        }

    void prelaunch_state_acc_update()
    {
        // Accelerometer prelaunch revs on every frame with no input test. It requests no clip and
        // does not switch to ONLAUNCH itself.
        RaceTree._raceTree.tree_init = true;
        // Overwrites the loaded manual acceleration with a per-frame amount. For example, peak
        // 8000 at a 0.02 s frame gives 8000 × 0.02 × 0.25 = 40.
        _manualAcceleration = _rpmPeak * Time.deltaTime * .25f;
        _rpm = _RPM.Manual_Acceleration(_manualAcceleration, _rpmLimit);
    }

    void onGame_state_acc_update()
    {
        // RPM handling matches onGame_state_update. The differences are the shift flag
        // (acc_ongame_shift), no dust on shift, and the speed target below.
        if ((_Gear > 1 || _RPM.Manual_RPM <= _RPM.Auto_RPM))
        {
            _rpm = _RPM.Auto_RPM;
        }
        if ((_Gear == 1) && (_RPM.Manual_RPM > _RPM.Auto_RPM))
        {
            _rpm = _RPM.Manual_Deacceleration(_manualDeacceleration);
        }
        if (_rpmDrop)
        {
            _rpmDrop = _RPM.Auto_Deacceleration(_autoDeacceleration);
        }
        if (!_rpmDrop || (_Gear == 1))
        {
            _RPM.Auto_Acceleration(_autoAcceleration, _rpmLimit, _greenZone[_Gear], _overHeatRPM);
        }
        // Shifts on the accelerometer shift flag, clearing it afterwards, with the same cap of 6
        // and the same RPM drop and grading as touch play.
        if (IInputManager._Iinput.acc_ongame_shift && _Gear < 6)
        {
            _Gear++;
            temp_speed = _BikeSpeed;
            _RPM.RPM_Drop(_gearRatio[_Gear - 1], _gearRatio[_Gear], _sprocketRatio, _RPM.Auto_RPM);
            _autoAcceleration = _shiftChecker.Checker(_RPM.Auto_RPM, _greenZone[_Gear - 1], _autoAcceleration, _greenZoneLength);
            _rpmDrop = true;
            Dynamic_Camera._gearshift = true;
            Animations_Calls(ANIMATIONSTATES.GEARSHIFT);
            SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.GEAR);
            IInputManager._Iinput.acc_ongame_shift = false;
            
        }

        if (IInputManager._Iinput._nitroShift && _nitroEnable)
        {
            nitro_update();

            if (!nitro_animation)
            {
                Animations_Calls(ANIMATIONSTATES.NITRO);
                SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.NITRO);
                _nitroparticles.GetComponent<ParticleEmitter>().emit = true;
                nitro_animation = true;
            }

        }        
        if (_Gear > 0)
        {
            speed = _speed.speed_calculation(_RPM.Auto_RPM, _wheelDiameter, _gearRatio[_Gear], _sprocketRatio, _greenZone[_Gear], _rpmLimit, _autoAcceleration, _grip) + _speedBooster;
        }
        // Recreated at 0 on every call, so the target is simply this frame's speed, or 0 if speed
        // is negative. Unlike the touch path, the bike can ease toward a lower target here.
        float _speedlimit=0;
        if (speed > _speedlimit)
        {
            _speedlimit = speed;
        }
        _BikeSpeed = Mathf.Lerp(_BikeSpeed, _speedlimit, Time.deltaTime * 3f);
        // Records time-to-100 once, the first time speed reaches 100.
        if (!_statregister)
        {
            if (_BikeSpeed >= 100 && !_statregister)
            {
                _timeToSpeed100 = Timer._timer.seconds;
                _statregister = true;
            }
        }
    }


        /// <summary>
        /// Invoked 1 s after a loss at the win line; it moves the global game state to RACEEND.
        /// </summary>
        void invokelose()
            {
                IGameManager.igameManager._gameState = IGameManager.GAMESTATES.RACEEND;
            }

            /// <summary>
            /// Crossfades the bike and rider clips by name. A null or empty name is skipped, so one
            /// side can be left unchanged.
            /// </summary>
            void Animation_Crossfade(string bike, string player)
            {
                if (!string.IsNullOrEmpty(bike))
                {
                    _bike.GetComponent<Animation>().CrossFade(bike);
                }
                if (!string.IsNullOrEmpty(player))
                {
                    _John.GetComponent<Animation>().CrossFade(player);
                }
            }
            /// <summary>
            /// Sets the bike clip's weight to 0.5 and both clips' playback speed before
            /// crossfading. It has no empty-name check, so both names must exist in their Animation
            /// components.
            /// </summary>
            void Animation_Crossfade(string bike, string player, float speed)
            {
                _bike.GetComponent<Animation>()[bike].weight = .5f;
                _bike.GetComponent<Animation>()[bike].speed = speed;
                _John.GetComponent<Animation>()[player].speed = speed;
                _bike.GetComponent<Animation>().CrossFade(bike);
                _John.GetComponent<Animation>().CrossFade(player);
            }
            /// <summary>
            /// Sets both clips' start time before crossfading, so they blend in partway through.
            /// </summary>
            void Animation_Crossfade_time(string bike, string player, float time)
            {
                _bike.GetComponent<Animation>()[bike].time = time;
                _John.GetComponent<Animation>()[player].time = time;
                _bike.GetComponent<Animation>().CrossFade(bike);
                _John.GetComponent<Animation>().CrossFade(player);
            }
        
            /// <summary>
            /// Like the speed overload, but switches with Play at once instead of blending.
            /// </summary>
            void Animation_Play_withspeed(string bike, string player, float speed)
            {
                _bike.GetComponent<Animation>()[bike].speed = speed;
                _John.GetComponent<Animation>()[player].speed = speed;
                _bike.GetComponent<Animation>().Play(bike);
                _John.GetComponent<Animation>().Play(player);
            }
            /// <summary>
            /// Like Animation_Crossfade_time, but switches with Play at once instead of blending.
            /// </summary>
            void Animation_Play_time(string bike, string player, float time)
            {
                _bike.GetComponent<Animation>()[bike].time = time;
                _John.GetComponent<Animation>()[player].time = time;
                _bike.GetComponent<Animation>().Play(bike);
                _John.GetComponent<Animation>().Play(player);
            }

            void invokestone()
            {
                // Switches off the rear dust that burnout or a touch shift turned on.
                _dustparticles.GetComponent<ParticleEmitter>().emit = false;
            }
            /// <summary>
            /// Sets the intro to begin with BURNOUT and assigns fixed sports bike clip names. Rider
            /// and helmet names depend on _basicBikeTypes as read at call time, so the basic type
            /// must be set before this runs.
            /// </summary>
            public void Install_Animations_NINJA()    
            {
                _animationState = ANIMATIONSTATES.BURNOUT;
                _Acceleration = "B_Accel";
                _Burnout = "B_burnout";
                _GearShift = "B_GearShift";
                _IdleV01 = "B_IdleV01";
                _IdleV02 = "B_IdleV02";
                _Loose = "B_Loose";
                _PrelaunchWearHelmet = "B_PrelaunchWearHelmet";
                _StartIdle = "B_StartIdle";
                _StartJerk = "B_StartJerk";
                _Stoppie = "B_Stoppie";
                _Wheelie = "B_Wheelie";
                _removeWin = "B_Remove+win";
                _deAcceleration = "B_DeAccel";
                _nitro = "B_Nitro";
                _prelaunchidle1 = "B_PrelaunchIdle";
                _prelaunchidle2 = "B_PrelaunchIdle02";

                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }

            public void Install_Animations_VMAX()
            {
                // Sets the intro to begin with BURNOUT and assigns a bike clip set with the B_V_
                // prefix. Rider and helmet names still follow _basicBikeTypes, which loadbike sets
                // to SPORTS before calling this.
                _animationState = ANIMATIONSTATES.BURNOUT;
                _Acceleration = "B_V_Acceleration";
                _Burnout = "B_V_Burnout";
                _GearShift = "B_V_GearShift";
                _IdleV01 = "B_V_Idle01";
                _IdleV02 = "B_V_Idle02";
                _Loose = "B_V_Loose";
                _PrelaunchWearHelmet = "B_V_PrelaunchWearHelmet";
                _StartIdle = "B_V_StartIdle";
                _StartJerk = "B_V_StartJerk";
                _Stoppie = "B_V_Stoppie";
                _Wheelie = "B_V_Wheelie";
                _removeWin = "B_V_RemoveHelmet+Win";
                _deAcceleration = "B_V_Deceleration";
                _nitro = "B_V_Nitro";
                _prelaunchidle1 = "B_V_PrelaunchIlde01";
                _prelaunchidle2 = "B_V_PrelaunchIdle02";

                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }

            public void Install_Animations_RAJPUTANA_SHORT()
            {
                // Sets the intro to begin with BURNOUT and assigns B_RS_ bike clips. The stoppie
                // and wheelie entries reuse idle clips. loadbike uses this set for bike1 and
                // bike3, after setting the type to RAJPUTANA.
                _animationState = ANIMATIONSTATES.BURNOUT;
                _Acceleration = "B_RS_Acceleration";
                _Burnout = "B_RS_Burnout";
                _GearShift = "B_RS_GearShift";
                _IdleV01 = "B_RS_Idle01";
                _IdleV02 = "B_RS_Idle02";
                _Loose = "B_RS_Loose";
                _PrelaunchWearHelmet = "B_RS_prelaunch+WearHelmet";
                _StartIdle = "B_RS_StartIdle";
                _StartJerk = "B_RS_StartJerk";
                _Stoppie = "B_RS_Idle01";
                _Wheelie = "B_R_IdleV01";
                _removeWin = "B_RS_removeHelmet+Win";
                _deAcceleration = "B_RS_Deceleration";
                _nitro = "B_RS_Nitro";
                _prelaunchidle1 = "B_RS_PrelaunchIdle01";
                _prelaunchidle2 = "B_RS_PrelaunchIdle02";


                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }
            public void Install_Animations_RAJPUTANA_MID()
            {
                // Assigns B_R_ bike clips and sets the intro to begin with BURNOUT as its last
                // step. loadbike uses this set for bike2 and bike4.
                _Acceleration = "B_R_Accel";
                _Burnout = "B_R_Burnout";
                _GearShift = "B_R_GearShift";
                _IdleV01 = "B_R_IdleV01";
                _IdleV02 = "B_R_IdleV02";
                _Loose = "B_R_loose";
                _PrelaunchWearHelmet = "B_R_prelaunch+WearHelmet";
                _StartIdle = "B_R_StartIdle";
                _StartJerk = "B_R_StartJerk";
                _Stoppie = "B_R_Stop";
                _Wheelie = "B_R_IdleV01";
                _removeWin = "B_R_removeHelmet+Win";
                _deAcceleration = "B_R_Deaccel";
                _nitro = "B_R_Nitro";
                _prelaunchidle1 = "B_R_PrelaunchIdle01";
                _prelaunchidle2 = "B_R_PrelaunchIdle02";

                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
                _animationState = ANIMATIONSTATES.BURNOUT;
            }

            public void Install_Animations_RAJPUTANA_LONG()
            {
                // Sets the intro to begin with BURNOUT and assigns B_RL_ bike clips, with the
                // lose, stoppie and wheelie entries reusing the idle clip.
                _animationState = ANIMATIONSTATES.BURNOUT;
                _Acceleration = "B_RL_Acceleration";
                _Burnout = "B_RL_Burnout";
                _GearShift = "B_RL_GearShift";
                _IdleV01 = "B_RL_IdleV01";
                _IdleV02 = "B_RL_IdleV02";
                _Loose = "B_RL_IdleV01";
                _PrelaunchWearHelmet = "B_RL_prelaunch+WearHelmet";
                _StartIdle = "B_RL_StartIdle";
                _StartJerk = "B_RL_StartJerk";
                _Stoppie = "B_RL_IdleV01";
                _Wheelie = "B_RL_IdleV01";
                _removeWin = "B_RL_removeHelmet+Win";
                _deAcceleration = "B_RL_Deceleration";
                _nitro = "B_RL_Nitro";
                _prelaunchidle1 = "B_RL_PrelaunchIdle01";
                _prelaunchidle2 = "B_RL_PrelaunchIdle02";

                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";


                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }

            public void Install_Animations_CBR()
            {
                // Sets the intro to begin with IDLE1, so the burnout step is skipped. The bike
                // clips are the plain sports set.
                _animationState = ANIMATIONSTATES.IDLE1;
                _Acceleration = "B_Accel";
                _Burnout = "B_burnout";
                _GearShift = "B_GearShift";
                _IdleV01 = "B_IdleV01";
                _IdleV02 = "B_IdleV02";
                _Loose = "B_Loose";
                _PrelaunchWearHelmet = "B_PrelaunchWearHelmet";
                _StartIdle = "B_StartIdle";
                _StartJerk = "B_StartJerk";
                _Stoppie = "B_Stoppie";
                _Wheelie = "B_Wheelie";
                _removeWin = "B_Remove+win";
                _deAcceleration = "B_DeAccel";
                _nitro = "B_Nitro";
                _prelaunchidle1 = "B_PrelaunchIdle";
                _prelaunchidle2 = "B_PrelaunchIdle02";


                _JAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Accel" : "C_R_Accel";
                _JBurnout = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_burnout" : "C_R_Burnout";
                _JGearShift = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_GearShift" : "C_R_GearShift";
                _JHalfWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_HalfWheelie" : "C_R_IdleV01";
                _JIdleV01 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV01" : "C_R_IdleV01";
                _JIdleV02 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_IdleV02" : "C_R_IdleV02";
                _JLoose = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Loose" : "C_R_loose";
                _JPrelaunchWearHelmet = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchWearHelmet" : "C_R_prelaunch+WearHelmet";
                _JStartIdle = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartIdle" : "C_R_StartIdle";
                _JStartJerk = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_StartJerk" : "C_R_StartJerk";
                _JStoppie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Stoppie" : "C_R_Stop";
                _JWheelie = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Wheelie" : "C_R_IdleV01";
                _JremoveWin = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Remove+win" : "C_R_removeHelmet+Win";
                _Jnitro = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_Nitro" : "C_R_Nitro";
                _JdeAcceleration = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "B_DeAccel" : "C_R_Deaccel";
                _Jprelaunchidle1 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle" : "C_R_PrelaunchIdle01";
                _Jprelaunchidle2 = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "C_PrelaunchIdle02" : "C_R_PrelaunchIdle02";

                _Helmetwear = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchWearHelmet" : "H_R_prelaunch+WearHelmet";
                _Helmetremove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_Remove+win" : "H_R_removeHelmet+Win";
                _Helmetmove = _basicBikeTypes == BASIC_BIKE_TYPES.SPORTS ? "H_PrelaunchIdle02" : "H_R_PrelaunchIdle02";
            }

            public void loadprefab(string bikeName, string dust_path, string nitro_path)
            {
                // Spawns the bike prefab found under the given name and parents it to the static
                // player handle's transform, then adds its dust and nitro emitters.
                GameObject pfb = ResourceContainer.Instance.GetBikePrefab(bikeName);
                _bike = Instantiate(pfb, JohnPlayer.johnPlayer.transform.position, Quaternion.identity);
                _bike.transform.parent = JohnPlayer.johnPlayer.transform;

                _dustparticles = Instantiate(Resources.Load(dust_path) as GameObject, JohnPlayer.johnPlayer.transform.position, Quaternion.identity);

// Rear dust is parented under the back wheel's "dust" child. The bike9 prefab has a different
// hierarchy, so it uses a node under "bk_suspention" instead.
if (current_bike != "bike9")
                    _dustparticles.transform.parent = _bike.transform.Find("mesh").transform.Find("backwheel").transform.Find("dust");
                else
                _dustparticles.transform.parent = _bike.transform.Find("body").transform.Find("bk_suspention").transform.Find("nitro");
                // Each of the three emitters starts switched off. Burnout, shifts, braking and
                // nitro turn them on later.
                _dustparticles.GetComponent<ParticleEmitter>().emit = false;
                // A second copy of the dust prefab goes on the front wheel's "dust1" node, again
                // with a separate path for bike9. The win-line braking uses it.
                _dustparticles1 = Instantiate(Resources.Load(dust_path) as GameObject, JohnPlayer.johnPlayer.transform.position, Quaternion.identity);
                if(current_bike != "bike9")
                _dustparticles1.transform.parent = _bike.transform.Find("mesh").transform.Find("frontwheel").transform.Find("dust1");
                else
                    _dustparticles1.transform.parent = _bike.transform.Find("body").transform.Find("handle").transform.Find("ft_wheel_suspention").transform.Find("FT_wheel_Ball").transform.Find("dust1");
                _dustparticles1.GetComponent<ParticleEmitter>().emit = false;
                // The nitro flame is parented to the bike root rather than to a named node.
                _nitroparticles = Instantiate(Resources.Load(nitro_path) as GameObject, JohnPlayer.johnPlayer.transform.position, Quaternion.identity);
                _nitroparticles.transform.parent = _bike.transform;
                _nitroparticles.GetComponent<ParticleEmitter>().emit = false;
            
        }

            /// <summary>
            /// Only the bikename argument affects this method. It picks both the prefab and the
            /// clip set, and the basic type is set before each install call because those calls
            /// read it.
            /// </summary>
            public void loadbike(string basic, string bike, string bikename)
            {

                string pfb_dust = "Particles/dust_001";
                string pfb_nitro = "Particles/Fire_Pup";
                // The prefab key is the bike key with "B" appended. For example, "bike2" loads
                // "bike2B".
                string pre_bikename = bikename + "B";
            loadprefab(pre_bikename, pfb_dust, pfb_nitro);
                // Defaults to SPORTS. A key with no case below keeps that default and runs no
                // install method, so the clip-name fields stay unset and _animationState keeps its
                // current value.
                _basicBikeTypes = BASIC_BIKE_TYPES.SPORTS;
                // bike1 to bike4 are RAJPUTANA types, alternating the short and mid clip sets.
                // bike5 is a sports bike with the B_V_ set.
                switch (bikename)
                {
                    case "bike1":
                        _basicBikeTypes = BASIC_BIKE_TYPES.RAJPUTANA;
                        Install_Animations_RAJPUTANA_SHORT();

                        break;
                    case "bike2":
                        _basicBikeTypes = BASIC_BIKE_TYPES.RAJPUTANA;
                        Install_Animations_RAJPUTANA_MID();
                        break;
                    case "bike3":
                        _basicBikeTypes = BASIC_BIKE_TYPES.RAJPUTANA;
                        Install_Animations_RAJPUTANA_SHORT();
                        break;
                    case "bike4":
                        _basicBikeTypes = BASIC_BIKE_TYPES.RAJPUTANA;
                        Install_Animations_RAJPUTANA_MID();
                        break;
                    case "bike5":
                        _basicBikeTypes = BASIC_BIKE_TYPES.SPORTS;
                        Install_Animations_VMAX();
                        break;
                }
            }

    }
}
