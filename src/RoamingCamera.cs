/*
 * Runs a scene camera that can chase a target and, for the BattingBroadCast type, stops its parent
 * animator near the end of a Bowling state. Once a follow object is set, LateUpdate first waits
 * until the target's renderer is out of view. It then pauses the ball on keeper-missed or bat-hit
 * states until StartFollowing is set, and resumes it after that. Only then does it ease the field
 * of view and look at the target above a speed threshold. Assigning null to FollowObject restores
 * the pose and FOV captured in Awake.
 */
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RoamingCamera : MonoBehaviour
{
    public CameraID camType;
    public Camera assosiatedCamera;
    public Animator assosiatedAnimator;
    [SerializeField]
    private Transform _followObject;
    private bool _canFollow;

    public GUISkin skin;

    /// <summary>
    /// Set from outside; while it stays false, a ball in a pausable state is held paused.
    /// </summary>
    public bool StartFollowing { get; set; }

    /// <summary>
    /// Captured in Awake and restored when FollowObject is set to null.
    /// </summary>
    private Vector3 _initialPos;
    private Quaternion _initialRotation;
    private float _initialFOV;

    private float _followTimer;

    public Transform FollowObject
    {
        set
        {
            if (value == null) // if following object is set as null, default initial camera positions.
            {
                assosiatedCamera.transform.position = _initialPos;
                assosiatedCamera.transform.rotation = _initialRotation;
                assosiatedCamera.fieldOfView = _initialFOV;

                // Clearing this makes a later target wait again until it leaves the frustum.
                _canFollow = false;
                StartFollowing = false;
            }

            _followObject = value;
        }
    }

    public float speed = 30.0f;
    /// <summary>
    /// Hashed once so SetBool does not look up the parameter name each call.
    /// </summary>
    int Bowl_AnimID = Animator.StringToHash("Bowl");

    private Camera cam
    {
        // Each read calls GetComponent, and adds a Camera if none is found.
        get
        {
            Camera c = GetComponent<Camera>();
            if (c == null)
            {
                c = gameObject.AddComponent<Camera>();
            }
            return c;
        }
    }

    private Animator animator
    {
        // Searches this object and its parents on every read, so it can return null.
        get
        {
            return GetComponentInParent<Animator>();
        }
    }

    void Awake()
    {
        assosiatedCamera = cam;
        assosiatedAnimator = animator;

        _initialPos = assosiatedCamera.transform.position;
        _initialRotation = assosiatedCamera.transform.rotation;
        _initialFOV = assosiatedCamera.fieldOfView;
    }

    void Update()
    {
        // normalizedTime counts loops, so 0.85 means 85% of the first pass; disabling also clears
        // the Bowl bool through EnableAnimator.
        if (camType == CameraID.BattingBroadCast)
            if (animator)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bowling"))
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f && animator != null)
                    {
                        EnableAnimator(false);
                    }

                }
            }
    }

    void LateUpdate()
    {
        if (_followObject)
        {
            if (!_canFollow)
            {
                // Following starts only after the target's bounds are outside this camera's
                // frustum; the target needs a Renderer, and the return skips the rest of this
                // frame.
                _canFollow = !IsVisibleFrom(_followObject.GetComponent<Renderer>(), assosiatedCamera);
                return;
            }

            // Checked before resuming, so a pausable state keeps the ball paused until
            // StartFollowing becomes true.
            if (!StartFollowing && CanPauseBall())
            {
                GameMechanics.Instance._ballMovementScriptObj.PauseBall(true);
                return;
            }

            if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.PAUSED && StartFollowing)
            {
                GameMechanics.Instance._ballMovementScriptObj.PauseBall(false);
                return;
            }

            if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.PAUSED)
                return;


            // Eases the field of view toward 20 degrees at half of deltaTime per frame.
            assosiatedCamera.fieldOfView = Mathf.Lerp(assosiatedCamera.fieldOfView, 20f, Time.deltaTime * 0.5f);

            float wantedAngle = _followObject.eulerAngles.y;
            float wantedHeight = assosiatedCamera.transform.position.y;

            float currAngle = assosiatedCamera.transform.eulerAngles.y;
            float currHeight = assosiatedCamera.transform.position.y;

            currAngle = Mathf.LerpAngle(currAngle, wantedAngle, 10.0f * Time.deltaTime);
            currHeight = Mathf.Lerp(currHeight, wantedHeight, 5.0f * Time.deltaTime);

            Quaternion currRotation = Quaternion.Euler(0f, currAngle, 0f);
            Vector3 pos = _followObject.position;
            pos -= currRotation * Vector3.forward * CameraManager.Instance.followDist;

            // Below speed, which is 30 by default, the camera keeps its rotation; the distance is
            // measured from this transform.
            if (GameMechanics.Instance.CurrBallSpeed > speed)
            {
                assosiatedCamera.transform.LookAt(_followObject);
                float distance = Vector3.Distance(_followObject.position, transform.position);
                if (distance > 10.0f)
                {
                    // Narrows further toward 10 degrees only while the target is more than 10
                    // units away.
                    cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 10.0f, Time.deltaTime * 2);
                }
            }
        }
    }

    /// <summary>
    /// Repeats Awake's lookups without recapturing the initial pose.
    /// </summary>
    public void Init()
    {
        assosiatedCamera = cam;
        assosiatedAnimator = animator;
    }

    /// <summary>
    /// Toggles the animator's object when there is one, otherwise the ancestor found by GetParent.
    /// </summary>
    public void Activate(bool val)
    {
        if (assosiatedAnimator != null)
        {
            assosiatedAnimator.gameObject.SetActive(val);
        }
        else
        {
            GameObject go = GetParent(this.transform);
            go.SetActive(val);
        }
    }

    /// <summary>
    /// Climbs until the parent is missing or its name contains "SceneCameras"; for
    /// SceneCameras/Rig/Cam this returns Rig.
    /// </summary>
    GameObject GetParent(Transform obj)
    {
        Transform par = obj.parent;
        if (par == null || par.name.Contains("SceneCameras"))
        {
            return obj.gameObject;
        }
        else
        {
            return GetParent(par);
        }
    }

    public void EnableAnimator(bool val)
    {
        if (animator)
        {
            // The Bowl bool is cleared while the animator is still enabled, before it is switched
            // off.
            if (!val)
                StartBowlingAnim(val);
            animator.enabled = val;
        }
    }

    public void StartBowlingAnim(bool val)
    {
        if (camType == CameraID.BattingBroadCast)
            if (animator)
            {
                animator.SetBool(Bowl_AnimID, val);
            }
    }

    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        // Tests the world-space bounds against the frustum planes, so a target hidden behind other
        // objects still counts as visible.
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    private void OnGUI()
    {
        // Only the RunningOrtho camera draws a box over its own pixel rect; GUI y runs top-down,
        // hence Screen.height minus yMax. The colour turns black only when a skin is assigned.
        if (camType == CameraID.RunningOrtho)
        {
            if (skin)
            {
                GUI.skin = skin;
                GUI.color = Color.black;
            }
            GUI.Box(new Rect(assosiatedCamera.pixelRect.x, Screen.height - assosiatedCamera.pixelRect.yMax,
                assosiatedCamera.pixelWidth, assosiatedCamera.pixelHeight), string.Empty);
        }
    }

    /// <summary>
    /// True only for the keeper-missed and bat-hit ball states.
    /// </summary>
    private bool CanPauseBall()
    {
        return (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.KEEPER_MISSED)
        || (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT);
    }
}
