using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// Flight of the match ball. Enabled at release, it flies to the pitching point on the marker and
/// on to the batsman: where it crosses the batting crease decides the grid cell, wides and the
/// time left to play the shot. A ball that passes the crease without a hit may bowl the batsman;
/// otherwise the keeper gathers it. After a hit it flies from the bat along the shot, the path is
/// predicted for the fielders, and crossing the boundary scores four or six. Positions are moved
/// here each frame (gravity, bounce and friction), as no physics runs.
/// </summary>
public class BallMovement : MonoBehaviour
{
    public enum BallState
    {
        NONE,
        BOWLING,
        BAT_HIT,
        DEFLECTED,
        KEEPER_MISSED,
        KEEPER_HANDS,
        FIELDER_HANDS,
        FIELDER_TO_TARGET,
        DIRECT_TROW,
        PAUSED
    }

    static readonly Vector3 Gravity = new Vector3(0f, -9.8f, 0f);
    const float BallRadiusHeight = 0.06f;
    const float StumpsHalfWidth = 0.12f;
    const float StumpsHeight = 0.72f;
    const float KeeperGatherDistance = 15f;
    const float DecisionDelay = 0.15f;

    public BallState curBallState = BallState.NONE;
    public float minBallSpeed = 25f;
    public float maxBallSpeed = 38f;
    public float bounceFactor = 0.55f;
    public float groundFriction = 0.3f;
    public GameObject ballTrail;
    public Vector3 velocityVector;

    BallState _stateBeforePause;
    Vector3 _deliveryDir = Vector3.forward;
    Vector3 _pitchPos;
    Vector3 _firstGroundedPos;
    bool _hasPitched;
    bool _isPastCrease;
    bool _hasScored;
    bool _isBallLive;
    bool _isDecided;
    Vector3 _creasePos;
    float _timePastCrease;
    float _travelledPastCrease;

    public float AngleOfElevationFromBat { get; set; }
    public float BatSpeed { get; set; }
    public bool PredictionDone { get; private set; }
    public bool IsFirstBounce { get; private set; }
    public float TotalTimeElapsed { get; private set; }

    void OnEnable()
    {
        StartDelivery();
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Clears the previous ball's outcome, aims the ball from where it is (the bowler's wrist) at
    /// the pitching point with the speed chosen on the meter, tells GameMechanics where and when
    /// it reaches the batsman, and starts recording the delivery for the replay.
    /// </summary>
    void StartDelivery()
    {
        GameMechanics mechanics = GameMechanics.Instance;
        if (mechanics == null || SceneData.Instance == null)
        {
            return;
        }
        CancelInvoke();
        _hasPitched = _isPastCrease = _hasScored = _isDecided = false;
        IsFirstBounce = PredictionDone = false;
        TotalTimeElapsed = _travelledPastCrease = 0f;
        _isBallLive = true;
        EnableBallTrail(false);
        mechanics.RunsScoredForTheBall = 0;
        mechanics.WicketType = WicketType.None;
        mechanics.IsCatch = false;
        mechanics.IsStumped = false;

        Vector3 start = transform.position;
        Vector3 crease = SceneData.Instance.BattingStumpsPos;
        Vector3 target = mechanics.MarkerPos;
        if (target == Vector3.zero)
        {
            target = BowlingMarker.Instance ? BowlingMarker.Instance.transform.position : crease;
        }
        target.y = BallRadiusHeight;
        Vector3 flat = crease - start;
        flat.y = 0f;
        _deliveryDir = flat.sqrMagnitude > 0f ? flat.normalized : Vector3.forward;

        float speed = Mathf.Lerp(minBallSpeed, maxBallSpeed, Mathf.Clamp01(mechanics.BowlingMeterVal));
        Vector3 toPitch = target - start;
        Vector3 toPitchFlat = new Vector3(toPitch.x, 0f, toPitch.z);
        float timeToPitch = Mathf.Max(0.05f, toPitchFlat.magnitude / speed);
        velocityVector = toPitchFlat / timeToPitch;
        velocityVector.y = (toPitch.y - 0.5f * Gravity.y * timeToPitch * timeToPitch) / timeToPitch;
        velocityVector.x += mechanics.Swing * 0.1f;
        mechanics.BowlerBallReleaseVelocity = velocityVector;
        mechanics.CurrBallVelocity(speed);

        float timeToCrease;
        Vector3 atCrease = PredictAtCrease(start, velocityVector, crease, out timeToCrease);
        mechanics.BallPosAtStumps = atCrease;
        mechanics.FindTheExpectedGrid(atCrease.y, atCrease.x);
        mechanics.CheckForLegSideWide();
        mechanics.TimeToPlayShotAnimation = Mathf.Max(0f, timeToCrease - PlayerActionImp.FrameTimeToPlayBattingAnim);
        mechanics.StartTimer = true;
        curBallState = BallState.BOWLING;
        ReplaySystem.RecordGameObject(gameObject, true);
        ReplaySystem.StartRecording();
    }

    /// <summary>
    /// Steps the delivery forward until it reaches the crease line and returns the position there.
    /// </summary>
    Vector3 PredictAtCrease(Vector3 pos, Vector3 vel, Vector3 crease, out float time)
    {
        const float step = 0.005f;
        time = 0f;
        bool pitched = false;
        while (time < 5f && Vector3.Dot(crease - pos, _deliveryDir) > 0f)
        {
            vel += Gravity * step;
            pos += vel * step;
            time += step;
            if (pos.y <= BallRadiusHeight && vel.y < 0f)
            {
                pos.y = BallRadiusHeight;
                vel = Bounce(vel, !pitched);
                pitched = true;
            }
        }
        return pos;
    }

    Vector3 Bounce(Vector3 vel, bool isDeliveryPitch)
    {
        vel.y = -vel.y * bounceFactor;
        float keep = isDeliveryPitch ? 0.9f : 1f - groundFriction * 0.2f;
        vel.x *= keep;
        vel.z *= keep;
        return vel;
    }

    void Update()
    {
        if (curBallState == BallState.PAUSED || curBallState == BallState.NONE)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (dt <= 0f)
        {
            return;
        }
        if (curBallState == BallState.KEEPER_HANDS || curBallState == BallState.FIELDER_HANDS)
        {
            return;
        }
        if (curBallState == BallState.BAT_HIT || curBallState == BallState.DEFLECTED || curBallState == BallState.KEEPER_MISSED)
        {
            TotalTimeElapsed += dt;
        }
        Move(dt);
        switch (curBallState)
        {
            case BallState.BOWLING:
                UpdateDelivery(dt);
                break;
            case BallState.BAT_HIT:
            case BallState.DEFLECTED:
            case BallState.KEEPER_MISSED:
                UpdateHitBall();
                break;
        }
    }

    void Move(float dt)
    {
        velocityVector += Gravity * dt;
        Vector3 pos = transform.position + velocityVector * dt;
        if (pos.y <= BallRadiusHeight && velocityVector.y < 0f)
        {
            pos.y = BallRadiusHeight;
            if (!_hasPitched)
            {
                _pitchPos = pos;
            }
            if (curBallState != BallState.BOWLING && !IsFirstBounce)
            {
                IsFirstBounce = true;
                _firstGroundedPos = pos;
            }
            velocityVector = Bounce(velocityVector, curBallState == BallState.BOWLING && !_hasPitched);
            _hasPitched = true;
            if (Mathf.Abs(velocityVector.y) < 0.5f)
            {
                velocityVector.y = 0f;
            }
        }
        transform.position = pos;
    }

    void UpdateDelivery(float dt)
    {
        GameMechanics mechanics = GameMechanics.Instance;
        Vector3 crease = SceneData.Instance.BattingStumpsPos;
        float ahead = Vector3.Dot(crease - transform.position, _deliveryDir);
        if (ahead > 0f)
        {
            return;
        }
        if (!_isPastCrease)
        {
            _isPastCrease = true;
            _creasePos = transform.position;
            _timePastCrease = 0f;
            return;
        }
        _timePastCrease += dt;
        if (!_isDecided && _timePastCrease >= DecisionDelay)
        {
            // Decided a moment after the crease, so a bat meeting the ball there comes first.
            _isDecided = true;
            bool isStumpsLine = Mathf.Abs(_creasePos.x - crease.x) < StumpsHalfWidth && _creasePos.y < StumpsHeight;
            if (!mechanics.IsConnectedWithBat && mechanics.WicketType == WicketType.None
                && mechanics.BallType != BallType.Wide && mechanics.BallType != BallType.LegNoBall && !InGameManager.Instance.IsFreeHit)
            {
                if (isStumpsLine)
                {
                    mechanics.WicketType = WicketType.Bowled;
                    mechanics.PlayStumps(1);
                    velocityVector *= 0.3f;
                }
                else if (PlayerManagement.Instance && PlayerManagement.Instance.currentBatsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_Batting)
                {
                    mechanics.CheckForLBW(!_hasPitched, _pitchPos);
                }
            }
        }
        _travelledPastCrease += velocityVector.magnitude * dt;
        if (_travelledPastCrease >= KeeperGatherDistance || transform.position.y <= BallRadiusHeight && velocityVector.magnitude < 1f)
        {
            curBallState = BallState.KEEPER_HANDS;
            velocityVector = Vector3.zero;
            Invoke("BowlerBackToBowlingMark", 1.5f);
        }
    }

    void UpdateHitBall()
    {
        if (!_hasScored && SingleTon<ScoreManager>.Instance && SingleTon<ScoreManager>.Instance.scoringCenter)
        {
            ScoreManager scoreManager = SingleTon<ScoreManager>.Instance;
            Vector3 pos = transform.position;
            if (Vector3.Distance(pos, scoreManager.scoringCenter.localPosition) >= scoreManager.fourRadius)
            {
                _hasScored = true;
                scoreManager.BroadCastScoreEvent(pos, IsFirstBounce ? _firstGroundedPos : pos);
                velocityVector = Vector3.zero;
                curBallState = BallState.NONE;
                Invoke("BowlerBackToBowlingMark", 2f);
                return;
            }
        }
        if (transform.position.y <= BallRadiusHeight && velocityVector.magnitude < 0.5f)
        {
            // A ball that comes to rest in the field without being collected is dead shortly after.
            velocityVector = Vector3.zero;
            curBallState = BallState.NONE;
            Invoke("BowlerBackToBowlingMark", 3f);
        }
    }

    /// <summary>
    /// Sets the ball off from the bat (BAT_HIT): along the swipe direction, turned by the shot's
    /// timing angle, raised by AngleOfElevationFromBat and at BatSpeed. The path is predicted for
    /// the fielders at once. Other states are taken as they are.
    /// </summary>
    public void ChangeBallState(BallState state)
    {
        if (state == BallState.BAT_HIT)
        {
            GameMechanics mechanics = GameMechanics.Instance;
            float yaw = GetShotYaw(InGameManager.Instance ? InGameManager.Instance.PreviousDirection : SwipeDirection.Up) + mechanics.ShotDirectionAngle;
            Vector3 towardsBowler = -_deliveryDir;
            Vector3 dir = Quaternion.AngleAxis(yaw, Vector3.up) * towardsBowler;
            dir = Quaternion.AngleAxis(-AngleOfElevationFromBat, Vector3.Cross(Vector3.up, dir)) * dir;
            velocityVector = dir.normalized * BatSpeed;
            mechanics.VelocityFromBat = velocityVector;
            IsFirstBounce = false;
            TotalTimeElapsed = 0f;
            _hasScored = false;
            CancelInvoke();
            Predict(transform.position, velocityVector);
        }
        if (state == BallState.NONE)
        {
            velocityVector = Vector3.zero;
        }
        curBallState = state;
    }

    static float GetShotYaw(SwipeDirection dir)
    {
        switch (dir)
        {
            case SwipeDirection.UpRight:
                return 45f;
            case SwipeDirection.Right:
                return 90f;
            case SwipeDirection.DownRight:
                return 135f;
            case SwipeDirection.Down:
                return 180f;
            case SwipeDirection.DownLeft:
                return -135f;
            case SwipeDirection.Left:
                return -90f;
            case SwipeDirection.Upleft:
                return -45f;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Fills GameMechanics.pointsArr with the ball's future positions (every 0.1 s, with bounces)
    /// until it nearly stops, and marks PredictionDone.
    /// </summary>
    void Predict(Vector3 pos, Vector3 vel)
    {
        GameMechanics mechanics = GameMechanics.Instance;
        if (mechanics.pointsArr == null || mechanics.pointsArr.Length == 0)
        {
            mechanics.pointsArr = new GameMechanics.PosNTime[500];
        }
        const float step = 0.02f;
        const int stepsPerSample = 5;
        bool grounded = false;
        int count = 0;
        float time = 0f;
        for (int i = 1; i < 100000 && count < mechanics.pointsArr.Length; i++)
        {
            vel += Gravity * step;
            pos += vel * step;
            time += step;
            if (pos.y <= BallRadiusHeight && vel.y < 0f)
            {
                pos.y = BallRadiusHeight;
                vel = Bounce(vel, false);
                grounded = true;
            }
            if (i % stepsPerSample == 0)
            {
                mechanics.pointsArr[count].pos = pos;
                mechanics.pointsArr[count].time = time;
                mechanics.pointsArr[count].isgrounded = grounded;
                count++;
            }
            if (grounded && vel.sqrMagnitude <= 1f)
            {
                break;
            }
        }
        mechanics.arrayValToConsider = Mathf.Max(0, count - 1);
        PredictionDone = true;
    }

    /// <summary>
    /// Where the ball first lands after the hit, from the predicted path.
    /// </summary>
    public Vector3 GetPredictedGroundPos()
    {
        GameMechanics mechanics = GameMechanics.Instance;
        if (mechanics.pointsArr != null)
        {
            for (int i = 0; i <= mechanics.arrayValToConsider && i < mechanics.pointsArr.Length; i++)
            {
                if (mechanics.pointsArr[i].isgrounded)
                {
                    return mechanics.pointsArr[i].pos;
                }
            }
        }
        return transform.position;
    }

    public void EnableBallTrail(bool isEnable)
    {
        if (ballTrail)
        {
            ballTrail.SetActive(isEnable);
        }
    }

    public void PauseBall(bool isPause)
    {
        if (isPause && curBallState != BallState.PAUSED)
        {
            _stateBeforePause = curBallState;
            curBallState = BallState.PAUSED;
        }
        else if (!isPause && curBallState == BallState.PAUSED)
        {
            curBallState = _stateBeforePause;
        }
    }

    public void InvokeResetSequence()
    {
        Invoke("BowlerBackToBowlingMark", 1f);
    }

    /// <summary>
    /// Ends the delivery: its recording stops, the ball's outcome goes to GameMechanics, which
    /// moves the match on to the next ball, the ball is put away and the bowler walks back to the
    /// mark.
    /// </summary>
    public void BowlerBackToBowlingMark()
    {
        CancelInvoke();
        curBallState = BallState.NONE;
        velocityVector = Vector3.zero;
        ReplaySystem.StopRecording();
        GameMechanics mechanics = GameMechanics.Instance;
        if (_isBallLive && mechanics._ballData != null)
        {
            _isBallLive = false;
            mechanics.SetBallData();
            mechanics.SetToDirectionSelection();
        }
        _isBallLive = false;
        if (PlayerManagement.Instance && PlayerManagement.Instance.currentBowler)
        {
            PlayerManagement.Instance.currentBowler.ResetBowlerPosition();
        }
        mechanics.HideBowlingBall();
    }
}
