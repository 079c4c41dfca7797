using UnityEngine;
using UnityEngine.EventSystems;
using Privador;
using Privador.GameEvents;
using Privador.GameConsts.Enums;

/// <summary>
/// The states of a player on the field, one per MyPlayer.PlayerAction (the action is the state id).
/// Each state shows itself to the animator on entry. The delivery runs BowlingIdle, (for the user:
/// DirectionSelection, then BowlingMeter, each stopped by a tap), BowlingRun and the release; the
/// batsman waits in ReadyToBat (the AI picks its shot there), plays in Batting and runs in
/// BatsmanRunning; fielders chase in FieldingRun and collect, catch or throw the ball.
/// </summary>
public class PlayerActionImp
{
    /// <summary>
    /// Seconds from a fielder's start to the moment the ball can be grabbed.
    /// </summary>
    public static float FrameTimeToGrab = 0.5f;

    /// <summary>
    /// Seconds from the start of the shot animation to the bat meeting the ball.
    /// </summary>
    public static float FrameTimeToPlayBattingAnim = 0.3f;

    const float GrabDistance = 1.5f;

    public abstract class PlayerState : FSMState
    {
        protected MyPlayer _player;
        protected MyPlayer.PlayerAction _action;
        protected float _timer;

        protected PlayerState(MyPlayer player, MyPlayer.PlayerAction action)
        {
            _player = player;
            _action = action;
            stateID = (uint)action;
        }

        public override void DoBeforeEntering()
        {
            _timer = 0f;
            _player.PlayerAnimationSys.SetPlayerState(_action);
        }

        public override void UpdateState()
        {
            _timer += Time.deltaTime;
        }

        protected static bool IsScreenTapped()
        {
            return Input.GetMouseButtonDown(0) && !(EventSystem.current != null && EventSystem.current.IsPointerOverGameObject());
        }

        protected static BallMovement Ball
        {
            get { return GameMechanics.Instance ? GameMechanics.Instance._ballMovementScriptObj : null; }
        }

        /// <summary>
        /// Moves toward target on the ground at speed; true once there.
        /// </summary>
        protected bool MoveTowards(Vector3 target, float speed)
        {
            Vector3 pos = _player.transform.position;
            target.y = pos.y;
            _player.transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            if ((target - pos).sqrMagnitude > 0.0001f)
            {
                _player.transform.rotation = Quaternion.LookRotation(target - pos);
            }
            return (_player.transform.position - target).sqrMagnitude < 0.01f;
        }
    }

    public class Spawned : PlayerState
    {
        public Spawned(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_Spawned) { }
    }

    public class BowlingSideSelection : PlayerState
    {
        public BowlingSideSelection(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BowlingSideSelection) { }
    }

    public class MarkerPlacement : PlayerState
    {
        public MarkerPlacement(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_MarkerPlacement) { }
    }

    /// <summary>
    /// The bowler at the mark. After a moment the AI picks a pitching point and its swing, oversteps
    /// on a ball the match marked as a no-ball, and starts the run; the user goes on to choose the
    /// direction.
    /// </summary>
    public class BowlingIdle : PlayerState
    {
        public float waitBeforeBowling = 1f;

        public BowlingIdle(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BowlingIdle) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (_player.GetComponent<ReleaseTheBall>())
            {
                _player.ResetTimer();
                _player.EnableFakeBall(true);
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (_timer < waitBeforeBowling || GameMechanics.Instance == null)
            {
                return;
            }
            if (_player.IsAIPlayer())
            {
                BallLength length = (BallLength)Random.Range(0, 3);
                BallDirection direction = (BallDirection)Random.Range(0, 3);
                Vector3 marker = new Vector3(_player.GetRandomValue(AIController.PropertyType.P_Marker_X, length, direction), 0f,
                                             _player.GetRandomValue(AIController.PropertyType.P_Marker_Z, length, direction));
                GameMechanics.Instance.MarkerPos = marker;
                if (BowlingMarker.Instance)
                {
                    BowlingMarker.Instance.PlaceMarker(marker);
                }
                GameMechanics.Instance.SetSwing(_player.GetSwingControlSpeed(), true);
                if (InGameManager.Instance.IsNoBall(SessionManager.Instance.GetNumberOfBallsBowled()))
                {
                    GameMechanics.Instance.BallType = BallType.LegNoBall;
                }
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingRun);
            }
            else
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_DirectionSelection);
            }
        }
    }

    /// <summary>
    /// The user's swing meter runs until a tap stops it; the marker's place is the pitching point.
    /// </summary>
    public class DirectionSelection : PlayerState
    {
        public DirectionSelection(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_DirectionSelection) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SwingControl, true);
            GameMechanics.Instance.AnimateDirectionSelection(true, _player.GetSwingControlSpeed());
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (IsScreenTapped())
            {
                GameMechanics.Instance.AnimateDirectionSelection(false);
                if (BowlingMarker.Instance)
                {
                    GameMechanics.Instance.MarkerPos = BowlingMarker.Instance.transform.position;
                }
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingMeter);
            }
        }
    }

    /// <summary>
    /// The user's speed meter runs until a tap stops it; then speed and swing are taken and the
    /// run-up starts.
    /// </summary>
    public class BowlingMeter : PlayerState
    {
        public BowlingMeter(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BowlingMeter) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SpeedControl, true);
            GameMechanics.Instance.AnimateBallSpeedSelection(true, _player.GetBowlingControlSpeed());
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (IsScreenTapped() && _timer > 0.1f)
            {
                GameMechanics.Instance.AnimateBallSpeedSelection(false);
                GameMechanics.Instance.SetBowlingSpeed();
                GameMechanics.Instance.SetSwing();
                GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SpeedControl, false);
                GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SwingControl, false);
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingRun);
            }
        }
    }

    /// <summary>
    /// The run-up: the ball leaves the hand when the ReleaseTheBall timer ends.
    /// </summary>
    public class BowlingRun : PlayerState
    {
        public BowlingRun(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BowlingRun) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            ReleaseTheBall release = _player.GetComponent<ReleaseTheBall>();
            if (release)
            {
                release.StartTimer = true;
            }
            else
            {
                GameMechanics.Instance.ReleaseTheBall(_player.transform.position + Vector3.up * 2f);
            }
        }
    }

    public class ReleaseBall : PlayerState
    {
        public ReleaseBall(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_ReleaseBall) { }
    }

    public class Bowling : BowlingRun
    {
        public Bowling(MyPlayer player) : base(player)
        {
            _action = MyPlayer.PlayerAction.PA_Bowling;
            stateID = (uint)_action;
        }
    }

    public class SwipeBowling : BowlingRun
    {
        public SwipeBowling(MyPlayer player) : base(player)
        {
            _action = MyPlayer.PlayerAction.PA_SwipeBowling;
            stateID = (uint)_action;
        }
    }

    /// <summary>
    /// The bowling machine of the special modes shoots the ball.
    /// </summary>
    public class BowlingMachine : BowlingRun
    {
        public BowlingMachine(MyPlayer player) : base(player)
        {
            _action = MyPlayer.PlayerAction.PA_BowlingMachine;
            stateID = (uint)_action;
        }

        public override void DoBeforeEntering()
        {
            GameMechanics.Instance.AnimateBowlingMachine();
            base.DoBeforeEntering();
        }
    }

    public class BattingIdle : PlayerState
    {
        public BattingIdle(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BattingIdle) { }
    }

    /// <summary>
    /// The ball is on its way. The user's controls are told to take input; the AI batsman picks
    /// its shot and timing at once, and GameMechanics plays it when the ball arrives.
    /// </summary>
    public class ReadyToBat : PlayerState
    {
        public ReadyToBat(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_ReadyToBat) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (_player != PlayerManagement.Instance.currentBatsman)
            {
                return;
            }
            // The fielders watch this ball for a hit, a deflection or a keeper's miss.
            PlayerManagement.Instance.ChangeState(PlayerManagement.fState.Idle);
            if (_player.IsAIPlayer())
            {
                if (GameManager.Instance.GameMode != GameMode.MultiPlayer)
                {
                    GameMechanics.Instance.BattingDecision(_player.GetBatsmanSwipe(), _player.GetBatsmanTiming());
                }
            }
            else
            {
                EventManager.Instance.QueueEvent(new BatsmanReadyToBatEvent(true));
            }
        }

        public override void DoBeforeLeaving()
        {
            if (_player == PlayerManagement.Instance.currentBatsman && !_player.IsAIPlayer())
            {
                EventManager.Instance.QueueEvent(new BatsmanReadyToBatEvent(false));
            }
        }
    }

    /// <summary>
    /// The shot: the bat meets the ball FrameTimeToPlayBattingAnim later. A user who connects is
    /// offered the run button.
    /// </summary>
    public class Batting : PlayerState
    {
        bool _isRunOffered;

        public Batting(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_Batting) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            _isRunOffered = false;
            _player.InvokeBattingBall();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (!_isRunOffered && _timer > FrameTimeToPlayBattingAnim)
            {
                _isRunOffered = true;
                if (!_player.IsAIPlayer() && GameMechanics.Instance.IsConnectedWithBat && HUD.Instance && !GameManager.Instance.IsSpecialMode())
                {
                    HUD.Instance.EnableRunButton(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs to the other end (where the partner stood). The striker's arrival adds a run to the
    /// ball; both then wait in BattingIdle for another call.
    /// </summary>
    public class BatsmanRunning : PlayerState
    {
        Vector3 _target;

        public BatsmanRunning(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BatsmanRunning) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            MyPlayer partner = _player == PlayerManagement.Instance.currentBatsman ? PlayerManagement.Instance.Runner : PlayerManagement.Instance.currentBatsman;
            _target = partner != null ? partner.transform.position : _player.transform.position;
            _player.RunState = RunState.Running;
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (_player.RunState != RunState.Running)
            {
                return;
            }
            if (MoveTowards(_target, Mathf.Max(1f, _player.GetRunningSpeed())))
            {
                _player.RunState = RunState.Reached;
                GameMechanics.Instance.RecordTimeWhenPlayerReachedStumps(Time.time);
                if (_player == PlayerManagement.Instance.currentBatsman && GameMechanics.Instance.WicketType == WicketType.None)
                {
                    GameMechanics.Instance.RunsScoredForTheBall = GameMechanics.Instance.RunsScoredForTheBall + 1;
                }
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
            }
        }

        /// <summary>
        /// Where he runs to: his partner's crease.
        /// </summary>
        public Vector3 Target { get { return _target; } }

        /// <summary>
        /// How far the runner still is from the crease he runs to.
        /// </summary>
        public float GetPlayerDistFromStumpes()
        {
            Vector3 pos = _player.transform.position;
            pos.y = _target.y;
            return Vector3.Distance(pos, _target);
        }
    }

    public class BatsmanMovement : PlayerState
    {
        public BatsmanMovement(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BatsmanMovement) { }
    }

    public class KeepingIdle : PlayerState
    {
        public KeepingIdle(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_KeepingIdle) { }
    }

    public class KeepingCatch : PlayerState
    {
        public KeepingCatch(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_KeepingCatch) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (Ball)
            {
                Ball.ChangeBallState(BallMovement.BallState.KEEPER_HANDS);
            }
        }
    }

    public class FieldingIdle : PlayerState
    {
        public FieldingIdle(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FieldingIdle) { }
    }

    /// <summary>
    /// Runs to FieldingTarget, then waits there for the ball.
    /// </summary>
    public class FieldingRun : PlayerState
    {
        public FieldingRun(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FieldingRun) { }

        public override void UpdateState()
        {
            base.UpdateState();
            if (_timer < FrameTimeToGrab)
            {
                return;
            }
            if (MoveTowards(_player.FieldingTarget, Mathf.Max(1f, _player.GetRunningSpeed())) || IsBallInReach(_player))
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FielderWaitForBall);
            }
        }
    }

    static bool IsBallInReach(MyPlayer player)
    {
        BallMovement ball = GameMechanics.Instance ? GameMechanics.Instance._ballMovementScriptObj : null;
        if (ball == null || !ball.gameObject.activeInHierarchy)
        {
            return false;
        }
        Vector3 delta = ball.transform.position - player.transform.position;
        return new Vector3(delta.x, 0f, delta.z).magnitude < GrabDistance && ball.transform.position.y < 3f;
    }

    /// <summary>
    /// Takes the ball when it comes within reach: a catch if it has not touched the ground and
    /// the fielder is the catcher, a pick-up and throw otherwise.
    /// </summary>
    public class FielderWaitForBall : PlayerState
    {
        public FielderWaitForBall(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FielderWaitForBall) { }

        public override void UpdateState()
        {
            base.UpdateState();
            BallMovement ball = Ball;
            if (ball == null || !IsBallInReach(_player))
            {
                return;
            }
            if (_player.IsCatch && !ball.IsFirstBounce && ball.curBallState == BallMovement.BallState.BAT_HIT)
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingCatch);
            }
            else
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingThrow);
            }
        }
    }

    public class FieldingCatch : PlayerState
    {
        public FieldingCatch(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FieldingCatch) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (Ball)
            {
                Ball.ChangeBallState(BallMovement.BallState.FIELDER_HANDS);
            }
            GameMechanics.Instance.IsCatch = true;
            GameMechanics.Instance.WicketType = WicketType.Caught;
            PlayerManagement.Instance.StopActivePlayers(false);
            PlayerManagement.Instance.CelebratePlayers(WicketType.Caught);
        }
    }

    /// <summary>
    /// Picks the ball up and throws it at the stumps of the end the batsman furthest from his
    /// ground runs to (the keeper's end when nobody runs). The throw flies ThrowSpeed; if that
    /// batsman is still running when it breaks the stumps he is run out: batsmanIDRunnigToWickets
    /// names him to the scoring and IsBowlideSideStump the end. Then the ball is dead.
    /// </summary>
    public class FieldingThrow : PlayerState
    {
        public static float ThrowSpeed = 25f;
        MyPlayer _aim;
        bool _isBowlingEnd;
        Vector3 _stumps;
        float _flightTime;

        public FieldingThrow(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FieldingThrow) { }

        static BatsmanRunning Running(MyPlayer batsman)
        {
            return (BatsmanRunning)batsman.PlayersFSMObject.GetState((uint)MyPlayer.PlayerAction.PA_BatsmanRunning);
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            PlayerManagement players = PlayerManagement.Instance;
            _aim = null;
            foreach (MyPlayer batsman in new[] { players.currentBatsman, players.Runner })
            {
                if (batsman && batsman.RunState == RunState.Running && (_aim == null || Running(batsman).GetPlayerDistFromStumpes() > Running(_aim).GetPlayerDistFromStumpes()))
                {
                    _aim = batsman;
                }
            }
            SceneData scene = SceneData.Instance;
            _isBowlingEnd = _aim && Vector3.Distance(Running(_aim).Target, scene.BowlingStumpsPos) < Vector3.Distance(Running(_aim).Target, scene.BattingStumpsPos);
            _stumps = (_isBowlingEnd ? scene.BowlingStumpsPos : scene.BattingStumpsPos) + Vector3.up * 0.5f;
            BallMovement ball = Ball;
            if (ball)
            {
                // Thrown on a flat arc that reaches the stumps after _flightTime; BallMovement flies it.
                Vector3 toStumps = _stumps - ball.transform.position;
                _flightTime = Mathf.Max(0.1f, new Vector3(toStumps.x, 0f, toStumps.z).magnitude / ThrowSpeed);
                ball.ChangeBallState(BallMovement.BallState.FIELDER_TO_TARGET);
                ball.velocityVector = toStumps / _flightTime + Vector3.up * (4.9f * _flightTime);
            }
            if (_player.GetComponent<ReleaseTheBall>())
            {
                _player.EnableFakeBall(false);
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            BallMovement ball = Ball;
            if (ball && ball.curBallState == BallMovement.BallState.FIELDER_TO_TARGET && _timer >= _flightTime)
            {
                ball.transform.position = _stumps;
                ball.ChangeBallState(BallMovement.BallState.NONE);
                GameMechanics mechanics = GameMechanics.Instance;
                if (_aim)
                {
                    mechanics.batsmanIDRunnigToWickets = _aim.PlayerId;
                    mechanics.IsBowlideSideStump = _isBowlingEnd;
                    mechanics.IsStumped = true;          // stamps the time and his distance for the third umpire
                    mechanics.PlayStumps(1);
                    if (_aim.RunState == RunState.Running && mechanics.WicketType == WicketType.None)
                    {
                        mechanics.WicketType = WicketType.Runout;
                        PlayerManagement.Instance.CelebratePlayers(WicketType.Runout);
                    }
                }
                ball.InvokeResetSequence();
            }
            if (_timer > Mathf.Max(1f, _flightTime + 0.1f))
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
            }
        }
    }

    public class BatsmanSideKeeping : PlayerState
    {
        public BatsmanSideKeeping(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BatsmanSideKeeping) { }

        public override void UpdateState()
        {
            base.UpdateState();
            MoveTowards(SceneData.Instance.BattingStumpsPos, Mathf.Max(1f, _player.GetRunningSpeed()));
        }
    }

    public class BowlingSideKeeping : PlayerState
    {
        public BowlingSideKeeping(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_BowlingSideKeeping) { }

        public override void UpdateState()
        {
            base.UpdateState();
            MoveTowards(SceneData.Instance.BowlingStumpsPos, Mathf.Max(1f, _player.GetRunningSpeed()));
        }
    }

    public class FielderGratification : PlayerState
    {
        public FielderGratification(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FielderGratification) { }
    }

    public class WicketStumping : PlayerState
    {
        public WicketStumping(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_WicketStumping) { }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            GameMechanics.Instance.IsStumped = true;
            GameMechanics.Instance.PlayStumps(1);
        }
    }

    public class FielderAppealing : PlayerState
    {
        public FielderAppealing(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_FielderAppealing) { }
    }

    public class FielderStopRun : PlayerState
    {
        public FielderStopRun(MyPlayer player) : base(player, MyPlayer.PlayerAction.PA_RunStop) { }
    }
}
