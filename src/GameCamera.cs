/*
 * Drives one scene camera through a cricket delivery, mixing animator-driven shots with scripted
 * ball-following. LateUpdate picks one follow routine per frame: the HitSixer routine in that game
 * mode, FollowBallUpdate on Ralvozo grounds, and OldLateUpdate otherwise. Setting FollowObject
 * resets the per-delivery state. A null target restores the pose recorded in Awake; otherwise it
 * schedules DisableOnFollow, which turns the parent animator off, and the Ralvozo and default
 * follow routines return early until that happens. For the BattingBroadCast camera, Update and the
 * bowling methods write Animator parameters through hashes cached once per instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// The attribute makes Unity add a Camera alongside this component; the cam getter reads that
/// Camera on every access.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Selects which blocks apply: BattingBroadCast for Update and the bowling animator parameters,
    /// Runout for the placement in OnEnable, and RunningOrtho for the OnGUI box.
    /// </summary>
    public CameraID camType;
    /// <summary>
    /// Write-only. Every assignment clears copyTransform and transformFielding, resets ballState to
    /// NONE and the straight-shot and particle flags, and reparents the object under CameraManager.
    /// </summary>
    public Transform FollowObject
    {
        set
        {
            if (value == null)
            {
                // Relies on assosiatedCamera having been set by Awake or Init, and on the pose
                // captured in Awake.
                assosiatedCamera.transform.position = _initialPos;
                assosiatedCamera.transform.rotation = _initialRotation;
                assosiatedCamera.fieldOfView = _initialFOV;
                _canFollow = false;

                // FoVLookAt pauses the ball on each call while StartFollowing is false, so
                // clearing it here holds that gate shut.
                StartFollowing = false;
            }
            else
                Invoke("DisableOnFollow", .5f);

            copyTransform = null;
            transformFielding = null;
            // NONE differs from any live state, so the next OldLateUpdate frame counts the current
            // ball state as a change and chooses travelCam again.
            ballState = BallMovement.BallState.NONE;
            // Starting travelCam at the current position means that if no branch picks a new spot,
            // the camera is held where it already is.
            travelCam = transform.position;
            _followObject = value;
            // -1 routes OldLateUpdate to the default case of its switch.
            startEyeFreeze = -1;
            IsStraightShot = false;
            isParticleStarted = false;
            // SetParent with one argument keeps the world position, so the camera does not jump
            // when its parent changes.
            transform.SetParent(CameraManager.Instance.transform);
        }
    }

    /// <summary>
    /// Runs 0.5 s after a non-null target is set. Switching the animator off is what lets
    /// OldLateUpdate and FollowBallUpdate proceed, since both return while it is enabled. In
    /// HitSixer mode the animator stays on; the HitSixer routine does not check it.
    /// </summary>
    void DisableOnFollow()
    {
        if (SingleTon<GameManager>.Instance.GameMode != Privador.GameConsts.Enums.GameMode.HitSixer)
            animator.enabled = false;
    }

    /// <summary>
    /// Looked up on every access rather than cached. If the Camera is missing, one is added to this
    /// object and returned.
    /// </summary>
    Camera cam
    {
        get
        {
            Camera temp = GetComponent<Camera>();
            if (temp == null)
                temp = gameObject.AddComponent<Camera>();
            return temp;
        }
    }

    /// <summary>
    /// GetComponentInParent checks this object first and then its ancestors. The search runs again
    /// on every access, including each frame in Update and the follow routines. It yields null when
    /// no Animator is found.
    /// </summary>
    Animator animator
    {
        get
        {
            return GetComponentInParent<Animator>();
        }
    }

    /// <summary>
    /// Captures the pose and FOV that the FollowObject setter restores when it is given a null
    /// target.
    /// </summary>
    private void Awake()
    {
        assosiatedCamera = cam;
        assosiatedAnimator = animator;
        _initialPos = assosiatedCamera.transform.position;
        _initialRotation = assosiatedCamera.transform.rotation;
        _initialFOV = assosiatedCamera.fieldOfView;
    }

    private void OnDisable()
    {
        // The game mode is read again here, so this removal matches the subscription in OnEnable
        // only if the mode has not changed between the two calls.
        if (SingleTon<GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer)
            SingleTon<SuperSixesModeManager>.Instance.HitSixerBallHitTheGround -= HitSixerBallHitTheGround;
    }

    private void OnEnable()
    {
        // The handler resets _startFollowing and the FOV flags when the HitSixer ball lands.
        if (SingleTon<GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer)
            SingleTon<SuperSixesModeManager>.Instance.HitSixerBallHitTheGround += HitSixerBallHitTheGround;

        // Runout views are local offsets chosen by ground type, bowler side and which stump end is
        // in use. Ralvozo does not vary by bowler side.
        if (camType == CameraID.Runout)
        {
           //Runout camera was at same position for every bowler across maps in the older version, this is just tweeking it for each bowler across maps, LHS/RHS and each map respectively.
            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Srilanka)
            {
                // On the Srilanka ground, left-side bowlers put the camera at x -25.86 and
                // right-side bowlers at x 6. In both, IsBowlideSideStump changes only z, and
                // height and angle are shared by both stump ends.
                if (PlayerManagement.Instance.currentBowler.BowlerCurrentSide == PlayerSide.Left)
                {
                    if (GameMechanics.Instance.IsBowlideSideStump)
                        cam.transform.localPosition = new Vector3(-25.86f, 7.6f, -13.44f);
                    else
                        cam.transform.localPosition = new Vector3(-25.86f, 7.6f, 3.84f);

                    // The rotation depends only on bowler side, so it is set once after the
                    // stump-end choice.
                    cam.transform.localEulerAngles = new Vector3(22f, 84f, 0);
                }
                else
                {
                    if (GameMechanics.Instance.IsBowlideSideStump)
                        cam.transform.localPosition = new Vector3(6f, 5f, -16.92f);
                    else
                        cam.transform.localPosition = new Vector3(6f, 5f, 2.6f);
                    
                    cam.transform.localEulerAngles = new Vector3(15.5f, 285, 0);
                }
            }
            else if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                // Here the stump end changes both the position and the yaw (-43.6 versus -129),
                // unlike the other grounds, where it shifts only z.
                if (GameMechanics.Instance.IsBowlideSideStump)
                {
                    cam.transform.localPosition = new Vector3(-1.5f, 4.1f, -17.8f);
                    cam.transform.localEulerAngles = new Vector3(18.710f, -43.600f, 0);
                }
                else
                {
                    cam.transform.localPosition = new Vector3(-0.18f, 4, 11.29f);
                    cam.transform.localEulerAngles = new Vector3(18.710f, -129f, 0);
                }
            }
            else
            {
                // On other grounds, left-side bowlers sit at x -17.5 with yaw 60, and right-side
                // bowlers at x 0 with yaw -60. The stump end picks z -19 or 1.5.
                if (PlayerManagement.Instance.currentBowler.BowlerCurrentSide == PlayerSide.Left)
                {
                    if (GameMechanics.Instance.IsBowlideSideStump)
                        cam.transform.localPosition = new Vector3(-17.5f, 3, -19f);
                    else
                        cam.transform.localPosition = new Vector3(-17.5f, 3, 1.5f);
                    
                    cam.transform.localEulerAngles = new Vector3(10f, 60, 0);
                }
                else
                {
                    if (GameMechanics.Instance.IsBowlideSideStump)
                        cam.transform.localPosition = new Vector3(0, 3, -19f);
                    else
                        cam.transform.localPosition = new Vector3(0, 3, 1.5f);
                    cam.transform.localEulerAngles = new Vector3(10f, -60, 0);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the cached camera and animator without recapturing the start pose, so a null
    /// FollowObject still restores the pose recorded in Awake.
    /// </summary>
    public void Init()
    {
        assosiatedCamera = cam;
        assosiatedAnimator = animator;
    }

    /// <summary>
    /// On the broadcast camera, hands control back from the bowling animation by switching the
    /// animator off, which also clears the Bowl flag.
    /// </summary>
    void Update()
    {
        if (camType == CameraID.BattingBroadCast)
        {
            if (animator)
            {
                // BowlingPlayer qualifies at any point in the state. BowlingAI qualifies only once
                // normalizedTime passes 0.99, for example 0.995. Because normalizedTime keeps
                // counting loops, any later loop also qualifies.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("BowlingPlayer") || (animator.GetCurrentAnimatorStateInfo(0).IsName("BowlingAI") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > .99f))
                {
                    EnableAnimator(false);
                }
            }
        }
    }

    /// <summary>
    /// With an animator known, its object is toggled. Otherwise the toggle goes to the ancestor
    /// found by GetParent, which can be this object itself.
    /// </summary>
    public void Activate(bool val)/// for stop animation on current / assigned camera 
    {
        if (assosiatedAnimator != null)
        {
            assosiatedAnimator.gameObject.SetActive(val);
        }
        else
        {
            GameObject obj = GetParent(transform);
            obj.SetActive(val);
        }
    }

    /// <summary>
    /// Climbs recursively and returns the first object whose parent is null or has a name
    /// containing "SceneCameras". Example: Cam under Rig under SceneCameras returns Rig. An object
    /// with no parent returns itself.
    /// </summary>
    GameObject GetParent(Transform obj)
    {
        Transform parent = obj.parent;
        if (parent == null || parent.name.Contains("SceneCameras"))
        {
            return obj.gameObject;
        }
        else
        {
            return GetParent(parent);
        }
    }

    /// <summary>
    /// Turning off first clears Bowl through StartBowlingAnim(false), then sets animator.enabled.
    /// While this component is enabled, the random RFactor parameters are rewritten whichever way
    /// val goes. The idle animation is started on CameraManager's current camera, which need not be
    /// this one: mode 4 in MultiPlayer, otherwise 2.
    /// </summary>
    public void EnableAnimator(bool val)
    {
        if (animator)
        {
            if (!val)
            {
                StartBowlingAnim(val);
            }
            animator.enabled = val;
            if (this.enabled)
            {
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(4, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                else
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(2, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                // Random.Range with int arguments excludes the maximum, so each factor is one of 0
                // to 4, stored as a float.
                animator.SetFloat(RFactor1_AnimID, Random.Range(0, 5));
                // Matches on the enum name, so any bowling style whose name contains "Spin" gets
                // the fixed RFactor2 value 6.
                if (PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString().Contains("Spin"))
                {
                    animator.SetFloat(RFactor2_AnimID, 6);
                }
                else
                {
                    animator.SetFloat(RFactor2_AnimID, Random.Range(0, 5));
                }
                animator.SetFloat(RFactor3_AnimID, Random.Range(0, 5));
            }
        }
    }

    public void UpdateFactorType1(int val) {
        // Overrides the RFactor1 value that EnableAnimator chose at random.
        animator.SetFloat(RFactor1_AnimID, val);
    }

    /// <summary>
    /// Acts only on the broadcast camera. ThirdPersonCam is true only when the view is Back and the
    /// batting team is TeamA. Bowl mirrors val.
    /// </summary>
    public void StartBowlingAnim(bool val)
    {
        if (camType == CameraID.BattingBroadCast)
        {
            if (animator)
            {
                Debug.Log("CameraView>>>" + (int)SingleTon<GameManager>.Instance.CameraView);
                animator.SetBool(ThirdPersonCam_AnimID, SingleTon<GameManager>.Instance.CameraView == CameraView.Back && SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamA);
                animator.SetBool(Bowl_AnimID, val);
            }
        }
    }

    public void UpdateBowlingMode(int m)
    {
        if (animator)
        {
            // Random.Range(0, 100) gives 0 to 99; modulo 3 maps it to 0, 1 or 2. Example: 47 gives
            // 2. Zero comes up 34 times in 100, and 1 and 2 33 times each.
            animator.SetFloat(IntroFac_AnimID, UnityEngine.Random.Range(0, 100) % 3);
            animator.SetInteger(BowlerType_AnimID, m);
        }
    }

    public void OnTapToContinue()
    {
        if (animator)
        {
            animator.SetTrigger(TapToContinue_AnimID);
        }
    }
    /// <summary>
    /// Any side other than Right sets IsOverWicket. Story mode always uses intro variant 2, and
    /// other modes draw 0 to 2 as in UpdateBowlingMode.
    /// </summary>
    public void StartBowlingIdleAnim(int mode, PlayerSide side)
    {
        if (camType == CameraID.BattingBroadCast)
        {
            if (animator)
            {
                animator.SetBool(IsOverWicket_AnimID, side == PlayerSide.Right ? false : true);
                int f = Random.Range(0, 100) % 3;
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story)
                    f = 2;
                animator.SetFloat(IntroFac_AnimID, f);
                animator.SetInteger(BowlerType_AnimID, mode);
            }
        }
    }

    /// <summary>
    /// Tests the renderer's axis-aligned bounds against the six frustum planes. A box that only
    /// partly overlaps, or whose mesh is hidden behind other geometry, still counts as visible.
    /// </summary>
    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        var planes = GeometryUtility.CalculateFrustumPlanes(camera);

        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    /// <summary>
    /// For RunningOrtho, the camera is switched off while paused and back on at the next GUI event
    /// after that. An empty box is drawn over its viewport.
    /// </summary>
    void OnGUI()
    {
        if (camType == CameraID.RunningOrtho)
        {
            if (skin)
                GUI.skin = skin;
            GetComponent<Camera>().enabled = !(SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused);
            if (SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused)
                return;
            // GUI coordinates run top-down while pixelRect runs bottom-up. Example: screen height
            // 1080 and a rect at y 800 with height 200 give yMax 1000, so the box top is at 80.
            GUI.Box(new Rect(assosiatedCamera.pixelRect.x, Screen.height - assosiatedCamera.pixelRect.yMax, assosiatedCamera.pixelWidth, assosiatedCamera.pixelHeight), string.Empty);
        }
    }

    [HideInInspector]
    public bool StartFollowing;

    bool IsStraightShot = false;

    public Camera assosiatedCamera;
    public Animator assosiatedAnimator;

    [SerializeField]
    Transform _followObject;
    bool isParticleStarted = false;

    bool isLookAt = false;
    Vector3 _initialPos;
    Quaternion _initialRotation;
    float _initialFOV;

    /// <summary>
    /// Hashes are computed once per instance so the animator calls skip string lookups.
    /// </summary>
    int TapToContinue_AnimID = Animator.StringToHash("TapToContinue");
    int IsOverWicket_AnimID = Animator.StringToHash("IsOverWicket");
    int IntroFac_AnimID = Animator.StringToHash("IntroFac");
    int Bowl_AnimID = Animator.StringToHash("Bowl");
    int BowlerType_AnimID = Animator.StringToHash("BowlerType");
    int RFactor1_AnimID = Animator.StringToHash("RFactor1");
    int RFactor2_AnimID = Animator.StringToHash("RFactor2");
    int RFactor3_AnimID = Animator.StringToHash("RFactor3");
    int ThirdPersonCam_AnimID = Animator.StringToHash("ThirdPersonCam");

    float speed = 10f;
    float _followTimer;

    /// <summary>
    /// Set by FoVLookAt once the followed object's renderer is outside the frustum. Cleared by a
    /// null FollowObject.
    /// </summary>
    public bool _canFollow = false;
    public GUISkin skin;

    bool fov1Set = false;
    bool fov2Set = false;

    public void SwitchCamera(string state) {
        // Requests BattingTP from CameraManager whatever string is passed.
        CameraManager.Instance.SetCamStateTo(CameraStates.BattingTP);
    }

    private GameObject copyTransform;
    private BallMovement.BallState ballState;

    /// <summary>
    /// Accumulates the eye-freeze orbit angle in degrees until it reaches eyeRotaionLimit.
    /// </summary>
    private float rotateTimer = 0f;
    /// <summary>
    /// World position chosen by OldLateUpdate's default case and written to the camera each frame
    /// in that branch.
    /// </summary>
    private Vector3 travelCam;
    /// <summary>
    /// Fixed FOV applied when OldLateUpdate does not ease toward a computed one.
    /// </summary>
    private float fovUpdate = 45;
    /// <summary>
    /// When set, its position and rotation are copied into the camera's local pose instead of
    /// travelCam.
    /// </summary>
    private Transform transformFielding;

    private bool LeftSide = false;

    bool _startFollowing = true;

    private int sixCount;

    public float rotationDamping;
    public float heightDamping;
    public float distance;

    /// <summary>
    /// Sign, +1 or -1, that places a straight-shot camera at x = direction * 50 in FoVLookAt.
    /// </summary>
    int direction = 1;

    GameObject _fakeBallToFollow;

    /// <summary>
    /// Stage of OldLateUpdate's switch: 0 starts the freeze, 1 orbits, 2 tracks, and any other
    /// value runs the default follow.
    /// </summary>
    int startEyeFreeze = -1;

    /// <summary>
    /// Follow path for Ralvozo grounds. It does nothing unless the game is in play, a target is
    /// set and the animator is off.
    /// </summary>
    void FollowBallUpdate()
    {
        if (SingleTon<GameManager>.Instance.gameState != GameManager.GameState.InGame)
        {
            return;
        }

        if (_followObject == null)
        {
            return;
        }

        // Waits until DisableOnFollow has turned the animator off.
        if (animator != null && animator.enabled)
        {
            return;
        }

        BallMovement.BallState curState = GameMechanics.Instance._ballMovementScriptObj.curBallState;

        if (SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused)
        {
            return;
        }
        // Defaults: a (10, 0, -12) offset from the ball, height 6 and FOV 45.
        float forwardDampening = 0.1f;
        Vector3 offset = new Vector3(10f, 0, -12f);

        float camHeight = 6f;
        float fov = 45f;
        
        if (PlayerManagement.Instance.SelectedPlayer != null)
        {
            // The fielding target is taken into the umpire's local space, and the sign of its x
            // decides the sign of the offset. Example: local x -3 keeps offset.x at +10; local x 4
            // turns it to -10.
            Vector3 t = PlayerManagement.Instance.umpire.transform.InverseTransformPoint(PlayerManagement.Instance.SelectedPlayer.FieldingTarget);

            bool needToFlip = false;
            if (t.x < 0)
            {
                needToFlip = true;
            }
            if (!needToFlip)
            {
                offset.x = -offset.x;
            }


            // A six widens the shot to an offset of (±12, 0, -16), height 11 and FOV 55, with the
            // same sign rule.
            if (PlayerManagement.Instance.SelectedPlayer.IsSix)
            {
                offset = new Vector3(12f, 0, -16f);
                if (!needToFlip)
                {
                    offset.x = -offset.x;
                }

                fov = 55;
                camHeight = 11f;
            }
        }

        Vector3 myPos = _followObject.transform.position;

        myPos += offset;

        // Height replaces y entirely, so only the x and z of the offset matter.
        myPos.y = camHeight;

        // The blend factor is deltaTime * 0.1. At 60 fps that is about 0.0017, so the result is
        // almost exactly the new target.
        myPos = Vector3.Lerp(myPos, cam.transform.position, Time.deltaTime * forwardDampening);

        // Until a fielder holds the ball, the camera moves only while its new spot lies within
        // trippleRadius of scoringCenter. Outside that circle it stays put but keeps aiming at the
        // ball, and its FOV keeps easing toward fov at rate deltaTime.
        if (curState != BallMovement.BallState.FIELDER_HANDS)
        {
            if (GameMechanics.Instance.IsGoingForSIX)
            {
                if (Vector3.Distance(ScoreManager.Instance.scoringCenter.position, myPos) < ScoreManager.Instance.trippleRadius)
                {
                    cam.transform.position = myPos;
                }
            }
            else
            {
                if (Vector3.Distance(ScoreManager.Instance.scoringCenter.position, myPos) < ScoreManager.Instance.trippleRadius)
                {
                    cam.transform.position = myPos;
                }
            }

            cam.transform.LookAt(_followObject.transform);
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, Time.deltaTime);
        }
        else
        {
            // With the ball in the fielder's hands, only a catch changes the view: FOV eases
            // toward 25 at five times deltaTime, and position and aim are held.
            if (PlayerManagement.Instance.SelectedPlayer.IsCatch)
            {
                float fovDampening = 5f;
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 25f, Time.deltaTime * fovDampening);
            }
        }
    }

    /// <summary>
    /// Stops the HitSixer follow until the bowler is idle again, which sets _startFollowing back to
    /// true. Clearing both flags lets the next hit apply each FOV step once more.
    /// </summary>
    void HitSixerBallHitTheGround()
    {
        _startFollowing = false;
        fov1Set = fov2Set = false;
    }

    /// <summary>
    /// Needs no target or animator check. It places the camera at a fixed pose while the bowler
    /// idles, then after a bat hit follows the object tagged FAKEBALL once it climbs to height 6.
    /// The cam getter returns the Camera on this same object, so cam.transform and this.transform
    /// are the same transform.
    /// </summary>
    void FollowBallUpdateHitSixer() 
    {
        if (SingleTon<GameManager>.Instance.gameState != GameManager.GameState.InGame)
            return;

        BallMovement.BallState curState = GameMechanics.Instance._ballMovementScriptObj.curBallState;
        if (SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused)
            return;
        Vector3 offset = new Vector3(2f, 0, -3.5f);
        float camHeight = 6f;
        float fov = 25f;
        if (PlayerManagement.Instance.currentBowler.currentPlayerAction == MyPlayer.PlayerAction.PA_BowlingIdle)
        {
            cam.transform.position = new Vector3(-9.06f, 2.28f, 13.74f);
            cam.transform.rotation = Quaternion.Euler(5.741f, 180f, 0);
            cam.fieldOfView = fov;
            speed = 0;
            _startFollowing = true;
        }
        else if (curState == BallMovement.BallState.BAT_HIT && _startFollowing)
        {
            // The tag is searched every frame. When no active object carries it, the result is
            // null and nothing moves.
            _fakeBallToFollow = GameObject.FindGameObjectWithTag("FAKEBALL");
            if (_fakeBallToFollow)
            {
                if (_fakeBallToFollow.transform.position.y >= camHeight)
                {
                    // The flags make each FOV reset happen once per flight: once before the peak
                    // and once at it.
                    if (!_fakeBallToFollow.GetComponent<HitSixerModeBattingBall>()._peakPointReached && !fov1Set)
                    {
                        cam.fieldOfView = fov;
                        fov1Set = true;
                    }
                    if (_fakeBallToFollow.GetComponent<HitSixerModeBattingBall>()._peakPointReached && !fov2Set)
                    {
                        Vector3 target;
                        // Example: peak (0, 20, 60) and normal (0, 0, 2) normalize to (0, 0, 1).
                        // Times 50 and added, that gives (0, 20, 110), and the next line drops it
                        // to (0, 6, 110).
                        target = _fakeBallToFollow.GetComponent<HitSixerModeBattingBall>()._firstPeakPosition + _fakeBallToFollow.GetComponent<HitSixerModeBattingBall>().normalVector.normalized * 50f;
                        target.y = camHeight;
                        cam.transform.position = target;
                        cam.fieldOfView = fov;
                        fov2Set = true;
                    }

                    // Runs every frame while the ball is at or above height 6, easing the zoom
                    // toward 15.
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 15f, Time.deltaTime);
                    this.transform.LookAt(_fakeBallToFollow.transform);
                }
            }
        }

        ballState = curState;

    }

    /// <summary>
    /// LateUpdate runs after Update and animation evaluation, so the follow routines write the
    /// final pose for the frame. HitSixer mode takes precedence over the ground type.
    /// </summary>
    void LateUpdate()
    {
        if (SingleTon<GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer)
            FollowBallUpdateHitSixer();
        else if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            FollowBallUpdate();
        else
            OldLateUpdate();
    }

    /// <summary>
    /// Default follow path for grounds other than Ralvozo.
    /// </summary>
    void OldLateUpdate()
    {
        if (SingleTon<GameManager>.Instance.gameState != GameManager.GameState.InGame)
        {
            return;
        }

        if (_followObject == null)
        {
            return;
        }

        if (animator != null && animator.enabled)
        {
            return;
        }

        BallMovement.BallState curState = GameMechanics.Instance._ballMovementScriptObj.curBallState;

        if (SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused)
        {
            return;
        }

        // The six flag is consumed here, reset to false so the block runs once per six. The freeze
        // stage becomes 0 only when the consecutive count is 0 or a multiple of 3. Example: 3
        // gives 0, 4 gives -1.
        if (GameMechanics.Instance.IsGoingForSIX)
        {
            startEyeFreeze = 0;
            int consecutiveSixes = InGameManager.Instance.GetConsecutiveSixesCount();
            if (consecutiveSixes > 0 && consecutiveSixes % 3 != 0)
            {
                startEyeFreeze = -1;
            }
            GameMechanics.Instance.IsGoingForSIX = false;
            rotateTimer = 0;
            sixCount++;
        }
        startEyeFreeze = -1;
        switch (startEyeFreeze)
        {
            case 0:
                
                // The side comes from the fielding target's x in this camera's local space. The
                // position is the batsman's right direction scaled by ±0.7, with y set to 0.25.
                Vector3 t = transform.InverseTransformPoint(PlayerManagement.Instance.SelectedPlayer.FieldingTarget);
                if (t.x < 0)
                {
                    LeftSide = true;
                    Vector3 n = PlayerManagement.Instance.currentBatsman.transform.right * .7f;
                    n.y = .25f;
                    transform.position = n;
                }
                else
                {
                    Vector3 n1 = PlayerManagement.Instance.currentBatsman.transform.right * -.7f;
                    n1.y = .25f;
                    transform.position = n1;
                    LeftSide = false;
                }

                startEyeFreeze = 1;
                rotateTimer = 0;
                // Time is slowed and the run button is hidden for the freeze; stage 1 follows.
                Time.timeScale = CameraManager.Instance.eyeFreezeTimeScale;
                HUD.Instance.EnableRunButton(false);
                break;

            case 1:
                // The time scale is reapplied each frame. Time.deltaTime is scaled by it, so a
                // slower time scale also slows the orbit. The orbit runs around the batsman at FOV
                // 18, aimed at height 1, until rotateTimer reaches the limit.
                Time.timeScale = CameraManager.Instance.eyeFreezeTimeScale;
                float rotationSpeed = Time.deltaTime * CameraManager.Instance.eyeFreezeRotationSpeed;
                rotateTimer += rotationSpeed;
                if (rotateTimer < CameraManager.Instance.eyeRotaionLimit)
                {
                    transform.RotateAround(PlayerManagement.Instance.currentBatsman.transform.position, Vector3.up, LeftSide ? rotationSpeed : -rotationSpeed);
                    Vector3 batsmanHeadPos = PlayerManagement.Instance.currentBatsman.transform.position;
                    batsmanHeadPos.y = 1;
                    transform.LookAt(batsmanHeadPos);

                    assosiatedCamera.fieldOfView = 18;

                }
                else
                {
                    startEyeFreeze = 2;
                }
                break;

            case 2:
                // Restores normal time and switches to tracking the ball, with the FOV fitted to
                // fovOuterCircle.
                Time.timeScale = 1;
                transform.LookAt(_followObject);
                float fov = GetFieldOfView(_followObject.position, CameraManager.Instance.fovOuterCircle);
                cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, (Time.deltaTime * 2));
                break;

            default:
                // Acts only on the frame the state changes to a hit, deflection or keeper miss. A
                // target inside doubleRadius keeps the current spot at FOV 20. Farther targets
                // take the first preset of leftFielding or rightFielding by side, at FOV 30.
                if (ballState != curState)
                {
                    if (curState == BallMovement.BallState.BAT_HIT || curState == BallMovement.BallState.DEFLECTED || curState == BallMovement.BallState.KEEPER_MISSED)
                    {
                        isLookAt = true;

                        if (PlayerManagement.Instance.SelectedPlayer)
                        {
                            Vector3 vector = GameMechanics.Instance._ballMovementScriptObj.velocityVector;
                            vector.y = 0;
                            vector.Normalize();

                            if (PlayerManagement.Instance.SelectedPlayer!=null)							
                            {
                                float dist = Vector3.Distance(PlayerManagement.Instance.SelectedPlayer.FieldingTarget, ScoreManager.Instance.scoringCenter.position);
                                if (dist < ScoreManager.Instance.doubleRadius)
                                {
                                    travelCam = transform.position;
                                    fovUpdate = 20;
                                }
                                else
                                {
                                    if (transform.InverseTransformPoint(PlayerManagement.Instance.SelectedPlayer.FieldingTarget).x < 0)
                                    {
                                        int camIndex = 0;
                                        travelCam = SceneData.Instance.leftFielding[camIndex];
                                        Debug.Log("Left : [" + camIndex + "]");
                                        fovUpdate = 30;
                                    }
                                    else
                                    {
                                        int camIndex = 0;
                                        travelCam = SceneData.Instance.rightFielding[camIndex];
                                        fovUpdate = 30;
                                    }
                                }
                            }
                            else
                            {
                                int camIndex = Random.Range(0, SceneData.Instance.rightFielding.Length);
                                travelCam = SceneData.Instance.rightFielding[camIndex];
                                fovUpdate = 30;
                            }
                        }
                    }
                }
                bool isFace = false;
                if (ballState == BallMovement.BallState.BAT_HIT || curState == BallMovement.BallState.DEFLECTED || curState == BallMovement.BallState.KEEPER_MISSED)
                {
                    // Without a selected player, dist is 0 and far is false.
                    float dist = PlayerManagement.Instance.SelectedPlayer != null ? Vector3.Distance(PlayerManagement.Instance.SelectedPlayer.FieldingTarget, ScoreManager.Instance.scoringCenter.position) : 0f;
                    bool far = PlayerManagement.Instance.SelectedPlayer != null && dist > ScoreManager.Instance.doubleRadius;

                    if (PlayerManagement.Instance.SelectedPlayer && transformFielding == null && PlayerManagement.Instance.SelectedPlayer)
                    {
                        if (PlayerManagement.Instance.SelectedPlayer.TimeLeft - .75f < GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed && far)
                        {
                            if (PlayerManagement.Instance.SelectedPlayer.IsSix)
                            {
                                float increment = -1;
                                increment = 1;

                                isFace = true;
                                travelCam = PlayerManagement.Instance.SelectedPlayer.ParkingSpot + new Vector3(5, increment, 5f);
                            }
                            else if (PlayerManagement.Instance.SelectedPlayer.IsBoundary || !PlayerManagement.Instance.SelectedPlayer.FakeFileder)
                            {
                                Vector3 center = ScoreManager.Instance.scoringCenter.position;

                                if (PlayerManagement.Instance.SelectedPlayer.IsBoundary)
                                {
                                    if (PlayerManagement.Instance.SelectedPlayer.ParkingSpot.x < 0)
                                    {
                                        travelCam = PlayerManagement.Instance.SelectedPlayer.ParkingSpot + new Vector3(10, 0, 0);

                                    }
                                    else {
                                        travelCam = PlayerManagement.Instance.SelectedPlayer.ParkingSpot + new Vector3(-10, 0, 0);

                                    }



                                    travelCam.y = 5;
                                    isFace = true;
                                }
                                else
                                {
                                    // The camera goes 9 units beyond the target on the line from
                                    // the centre. Example: centre (0, 0, 0) and target (30, 0, 40)
                                    // are 50 apart, so the distance becomes 59 and travelCam is
                                    // (35.4, 0.8, 47.2).
                                    float zOffset = Vector3.Distance(PlayerManagement.Instance.SelectedPlayer.FieldingTarget, center) + 9;
                                    travelCam = center + (PlayerManagement.Instance.SelectedPlayer.FieldingTarget - center).normalized * zOffset;
                                    travelCam.y = .8f;
                                    isLookAt = true;
                                    fovUpdate = 55;
                                }
                            }
                        }
                    }

                    if (transformFielding != null)
                    {
                        // The world values of transformFielding are written into the local pose.
                        assosiatedCamera.transform.localPosition = transformFielding.position;
                        assosiatedCamera.transform.localRotation = transformFielding.rotation;
                    }
                    else
                    {

                        // Snapped each frame, with no smoothing of position.
                        assosiatedCamera.transform.position = travelCam;
                        if (isLookAt)
                        {
                            assosiatedCamera.transform.LookAt(_followObject);
                        }

                        // The FOV is eased, with 5 added to fovOuterCircle, only for far,
                        // non-facing, non-boundary balls and only while IsFirstBounce is false. In
                        // every other case the fixed fovUpdate is used.
                        if (!isFace && far && !PlayerManagement.Instance.SelectedPlayer.IsBoundary && !GameMechanics.Instance._ballMovementScriptObj.IsFirstBounce)
                        {
                            float offsetFov = GetFieldOfView(_followObject.position, CameraManager.Instance.fovOuterCircle + 5);
                            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, offsetFov, (Time.deltaTime * 2));
                        }
                        else
                        {
                            assosiatedCamera.fieldOfView = fovUpdate;
                        }
                    }
                }
                else if (ballState == BallMovement.BallState.DIRECT_TROW || ballState == BallMovement.BallState.FIELDER_TO_TARGET)
                {
                    // A throw keeps the camera where it is under CameraManager, aims at the ball
                    // and sets FOV 25.
                    if (transform.parent != CameraManager.Instance.transform)
                        transform.SetParent(CameraManager.Instance.transform);
                    assosiatedCamera.transform.LookAt(_followObject);
                    assosiatedCamera.fieldOfView = 25;
                }
                // Stored last so the next frame can detect a state change.
                ballState = curState;

                break;
        }
    }

    /// <summary>
    /// A sequence of gates. It waits until the target's renderer leaves the frustum, and then runs
    /// the rest only on calls made before a playing particle has been seen, including the call
    /// where one is first found. After that it holds the ball paused until StartFollowing is set.
    /// </summary>
    void FoVLookAt()
    {
        BallMovement.BallState curState = GameMechanics.Instance._ballMovementScriptObj.curBallState;
        if (_followObject)
        {
            if (!_canFollow)
            {
                _canFollow = !IsVisibleFrom(_followObject.GetComponent<Renderer>(), assosiatedCamera);
                return;
            }

            if (!isParticleStarted)
                isParticleStarted = ParticleManager.Instance.IsParticlePlaying();
            else
                return;

            if (!StartFollowing)
            {
                GameMechanics.Instance._ballMovementScriptObj.PauseBall(true);
                return;
            }
            if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.PAUSED && StartFollowing)
            {
                GameMechanics.Instance._ballMovementScriptObj.PauseBall(false);
            }

            // Counts a bat hit or keeper miss as a far ball.
            bool far = (curState == BallMovement.BallState.BAT_HIT || curState == BallMovement.BallState.KEEPER_MISSED);


            /* Straightshot calculations */
            if (!IsStraightShot) /* only once */
            {
                if (far)
                {
                    Vector3 vector = GameMechanics.Instance._ballMovementScriptObj.velocityVector;
                    vector.y = 0;
                    vector.Normalize();

                    // Vector3.Angle returns 0 to 180 degrees, so above 135 means the flat
                    // direction is within 45 degrees of world -z. Example: (0.5, 0, -1) gives
                    // about 153 degrees.
                    float angle = Vector3.Angle(Vector3.forward, vector);
                    if (angle > 135)
                    {
                        IsStraightShot = true;


                        if (PlayerManagement.Instance.SelectedPlayer != null)
                        {
                            // Targets left of this camera in its local space set direction to +1,
                            // and targets to its right set -1. With no selected player, direction
                            // is +1.
                            if (transform.InverseTransformPoint(PlayerManagement.Instance.SelectedPlayer.FieldingTarget).x < 0)
                            {
                                direction = 1;
                            }
                            else
                            {
                                direction = -1;
                            }
                        }
                        else
                        {
                            direction = 1;
                        }
                    }
                }
            }



            // Reads the stored ballState rather than curState.
            if (ballState != BallMovement.BallState.FIELDER_HANDS)
            {
                Vector3 objectPos = _followObject.transform.position;
                objectPos.y = CameraManager.Instance.FollowObjectHeight;
                // Before the first bounce of a far ball, the camera aims at a point raised to
                // FollowObjectHeight and fits fovInnerCircle. Otherwise it aims at the ball and
                // fits fovOuterCircle.
                if (!far || GameMechanics.Instance._ballMovementScriptObj.IsFirstBounce == false)
                {
                    assosiatedCamera.transform.LookAt(_followObject);
                    float fov = GetFieldOfView(_followObject.position, CameraManager.Instance.fovOuterCircle);
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, (Time.deltaTime * 2));
                }
                else
                {
                    assosiatedCamera.transform.LookAt(objectPos);
                    float fov = GetFieldOfView(objectPos, CameraManager.Instance.fovInnerCircle);
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fov, (Time.deltaTime * 2));
                }
            }

            if (IsStraightShot)
            {
                // Reapplied on every call: x is pinned to ±50 while y and z are kept.
                Vector3 pos = transform.position;
                pos.x = direction * 50;
                assosiatedCamera.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// True only while the ball is in the bat-hit or keeper-missed state.
    /// </summary>
    bool CanPauseBall()
    {
        return GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.KEEPER_MISSED ||
            GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT;
    }

    /// <summary>
    /// Returns the vertical FOV in degrees at which a span of height fills the view at the object's
    /// depth along this transform's forward axis. Example: height 20 at depth 50 gives atan(0.2) =
    /// 11.31 degrees, doubled to 22.6. Depth 0 gives 180, and an object behind the camera gives a
    /// negative angle.
    /// </summary>
    private float GetFieldOfView(Vector3 objectPosition, float height)
    {
        Vector3 toObject = objectPosition - transform.position;
        float distance = Vector3.Dot(toObject, transform.forward);
        float angle = Mathf.Atan(height * 0.5f / distance);
        return angle * 2f * Mathf.Rad2Deg;
    }
}
