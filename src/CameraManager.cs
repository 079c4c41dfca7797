using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// Owns the match cameras (the GameCamera rigs under it) and switches between them: one camera
/// state at a time is shown and becomes currentCamera. Also holds the tuning shared by the
/// cameras while they follow the ball.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance { get; private set; }

    public float FollowObjectHeight = 1f;
    public float eyeFreezeTimeScale = 0.2f;
    public float eyeFreezeRotationSpeed = 20f;
    public float eyeRotaionLimit = 1f;
    public float fovOuterCircle = 60f;
    public float fovInnerCircle = 40f;
    public float followDist = 10f;

    public GameCamera currentCamera;

    GameCamera[] _cameras = new GameCamera[0];
    Transform _followBall;

    public Camera ActiveCamera
    {
        get
        {
            if (currentCamera != null && currentCamera.assosiatedCamera != null)
            {
                return currentCamera.assosiatedCamera;
            }
            return Camera.main;
        }
    }

    /// <summary>
    /// The ball (or null to stop) that the current camera follows.
    /// </summary>
    public Transform FollowBall
    {
        get { return _followBall; }
        set
        {
            _followBall = value;
            if (currentCamera != null)
            {
                currentCamera.FollowObject = value;
            }
        }
    }

    public bool StartCameraFollow
    {
        get { return currentCamera != null && currentCamera.StartFollowing; }
        set
        {
            if (currentCamera != null)
            {
                currentCamera.StartFollowing = value;
            }
        }
    }

    void Awake()
    {
        Instance = this;
        _cameras = GetComponentsInChildren<GameCamera>(true);
        foreach (GameCamera cam in _cameras)
        {
            cam.Init();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetCamStateTo(CameraStates state)
    {
        EnableCamera(GetCameraFor(state));
    }

    /// <summary>
    /// Shows the camera of this kind and hides the others; an unknown kind leaves things as they
    /// are.
    /// </summary>
    public void EnableCamera(CameraID camID)
    {
        GameCamera target = Find(camID);
        if (target == null)
        {
            return;
        }
        foreach (GameCamera cam in _cameras)
        {
            if (cam != target && cam.camType != CameraID.UICamera)
            {
                cam.Activate(false);
            }
        }
        target.Activate(true);
        currentCamera = target;
    }

    /// <summary>
    /// Shows or hides a camera drawn on top of the current one (the UI camera) without changing
    /// the current camera.
    /// </summary>
    public void EnableAdditionalCamera(CameraID camID, bool isEnable)
    {
        GameCamera cam = Find(camID);
        if (cam != null)
        {
            cam.Activate(isEnable);
        }
    }

    GameCamera Find(CameraID camID)
    {
        foreach (GameCamera cam in _cameras)
        {
            if (cam != null && cam.camType == camID)
            {
                return cam;
            }
        }
        return null;
    }

    static CameraID GetCameraFor(CameraStates state)
    {
        switch (state)
        {
            case CameraStates.BattingIdle:
                return CameraID.BattingIdle;
            case CameraStates.BattingBroadCast:
            case CameraStates.BowlingIdle:
            case CameraStates.Bowling:
                return CameraID.BattingBroadCast;
            case CameraStates.BattingTP:
                return CameraID.BattingThirdPerson;
            case CameraStates.StadiumIntro:
                return CameraID.StadiumIntro;
            case CameraStates.Runout:
                return CameraID.Runout;
            case CameraStates.KeeperView:
                return CameraID.KeeperView;
            case CameraStates.Cheerleaders:
                return CameraID.Cheerleaders;
            case CameraStates.FielderCelebrations:
                return CameraID.FielderCelebrations;
            case CameraStates.Replay:
                return CameraID.Replay;
            default:
                return CameraID.Default;
        }
    }
}
