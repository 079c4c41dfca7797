using System.Collections.Generic;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class MatchRulesTests
{
    static void Tap(Vector3 at)
    {
        Input.mousePosition = at;
        Input.SimulateKey(KeyCode.Mouse0, true);
        GameWorld.Frames(1);
        Input.SimulateKey(KeyCode.Mouse0, false);
        GameWorld.Frames(1);
    }

    /// <summary>
    /// The user bats at the given running speeds (striker, non-striker); a ball on off stump is driven along the
    /// ground square on the off side to the fielder and the user presses RUN at once. The delivery runs until the
    /// ball is put away; then the umpire's state hands it to the scoring (what IGS_Umpire does once his signal is
    /// over). Returns the ball the scoring received.
    /// </summary>
    static BallData DriveSquareAndRun(float strikerSpeed, float runnerSpeed)
    {
        InGameManager.Instance.OnTossSelected(true);
        PlayerManagement players = PlayerManagement.Instance;
        players.currentBatsman.GetComponent<AIController>().fielderSpeed = strikerSpeed;
        players.Runner.GetComponent<AIController>().fielderSpeed = runnerSpeed;
        List<BallData> balls = new List<BallData>();
        EventManager.Instance.AddListener<BallCompleted>(e => balls.Add(e.Balldata));

        GameMechanics gm = GameMechanics.Instance;
        BallMovement ball = HitAtTheCrease(SwipeDirection.Right, 3f, 20f);
        HUD.Instance.HudController.transform.Find("RUN").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(MyPlayer.PlayerAction.PA_BatsmanRunning, players.currentBatsman.CurrentPlayerAction);
        Assert.Equal(MyPlayer.PlayerAction.PA_BatsmanRunning, players.Runner.CurrentPlayerAction);

        bool thrown = false;
        for (int i = 0; i < 400 && gm.bowlingBallObj.activeSelf; i++)
        {
            GameWorld.Frames(1);
            thrown |= ball.curBallState == BallMovement.BallState.FIELDER_TO_TARGET;
        }
        Assert.True(thrown);                                    // the fielder picked the ball up and threw it
        Assert.False(gm.bowlingBallObj.activeSelf);             // the delivery is over
        gm.RaiseBallData();
        GameWorld.Frames(1);
        return Assert.Single(balls);
    }

    [Fact]
    public void AThrowThatBreaksTheStumpsBeforeTheRunnerMakesHisGroundRunsHimOut()
    {
        GameWorld.NewStart();
        MatchStadium(fielders: new[] { new Vector3(-25f, 0f, 2f) });
        // The non-striker is the slower: furthest from his ground, the throw goes to the keeper's end he runs to.
        BallData ball = DriveSquareAndRun(5f, 3f);
        Assert.Equal(WicketType.Runout, ball.WicketInfo.WicketType);
        Assert.Equal(2, ball.WicketInfo.BatsmanID);
        Assert.False(GameMechanics.Instance.IsBowlideSideStump);
        Assert.True(SessionManager.Instance.IsPlayerBattibgSessionDone(2));
        Assert.False(SessionManager.Instance.IsPlayerBattibgSessionDone(1));
        Assert.Equal(1, ball.ScoreInfo.PlayerScored);          // the striker made his ground before the wicket
    }

    [Fact]
    public void ARunnerWhoMakesHisGroundBeforeTheThrowArrivesIsNotOut()
    {
        GameWorld.NewStart();
        MatchStadium(fielders: new[] { new Vector3(-25f, 0f, 2f) });
        BallData ball = DriveSquareAndRun(5f, 5f);
        Assert.True(GameMechanics.Instance.IsStumped);          // the throw still broke the stumps, too late
        Assert.Equal(WicketType.None, ball.WicketInfo.WicketType);
        Assert.Equal(1, ball.ScoreInfo.PlayerScored);
        Assert.False(SessionManager.Instance.IsPlayerBattibgSessionDone(1));
        Assert.False(SessionManager.Instance.IsPlayerBattibgSessionDone(2));
    }

    /// <summary>
    /// The classic batting panel as the HUD holds it: BattingControlsUI with its shot-type toggle, run button,
    /// tutorial label, and the TapControl of ClassicButtonControl with its direction toggles.
    /// </summary>
    static BattingControlsUI ClassicPanel()
    {
        GameObject go = new GameObject("BattingControls");
        go.SetActive(false);
        GameObject shotType = Child(go, "ShotSelection");
        shotType.AddComponent<RectTransform>();
        shotType.AddComponent<Toggle>();
        Child(shotType, "Label").AddComponent<Text>();
        GameObject run = Child(go, "Run");
        run.AddComponent<Button>().image = run.AddComponent<Image>();
        Child(run, "Label").AddComponent<Text>();
        Child(go, "ShotTypeTut").AddComponent<Text>();
        Child(go, "TAP_DirSelectionTutorial");
        GameObject tap = Child(go, "TapControl");
        GameObject group = Child(tap, "ShotDirectionGroup");
        group.AddComponent<RectTransform>();
        group.AddComponent<CanvasGroup>();
        List<GameObject> buttons = new List<GameObject>();
        foreach (string dir in new[] { "Up", "Left", "UpRight" })
        {
            GameObject t = Child(group, "ShotToggle_" + dir);
            t.AddComponent<Toggle>();
            buttons.Add(t);
        }
        tap.AddComponent<ClassicButtonControl>().ClassicInputButtons = buttons.ToArray();
        return go.AddComponent<BattingControlsUI>();
    }

    [Fact]
    public void AClassicDirectionButtonThenATapPlaysTheShotThatWay()
    {
        GameWorld.NewStart();
        SingleTon<GameManager>.Instance.BattingControlType = BattingControlsType.Tap;
        BattingControlsUI panel = ClassicPanel();
        MatchStadium(onHud: panel);
        panel.gameObject.SetActive(true);
        GameWorld.Frames(1);
        Assert.Same(panel, HUD.Instance.GetBattingControlsUI());
        Assert.Equal(SwipeDirection.Up, panel.swipeDirection);     // the first button starts chosen
        InGameManager.Instance.OnTossSelected(true);
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9.3f, 0f, 5f);
        gm.ReleaseTheBall(new Vector3(-10f, 2f, -12f));          // the batsman waits: the panel takes a tap
        GameWorld.Frames(1);

        panel.TapControl.transform.Find("ShotDirectionGroup/ShotToggle_Left").GetComponent<Toggle>().isOn = true;
        Assert.Equal(SwipeDirection.Left, panel.swipeDirection);
        Tap(new Vector3(10f, Screen.height * 0.9f, 0f));        // upper half: lofted
        GameWorld.Frames(1);
        Assert.Equal(SwipeDirection.Left, gm.battingBallDir);
        Assert.Equal(SwipeDirection.Left, InGameManager.Instance.PreviousDirection);
        Assert.Equal(GameMechanics.ShotType.LOFT, gm.SelectedShotType);
    }

    static SwipeBattingControl SwipeControl()
    {
        SwipeBattingControl swipe = PlayTests.SwipeControl();
        // The HUD holds the tap control beside it, hidden while the swipe control is used.
        GameObject tap = Child(swipe.gameObject, "TapControl");
        tap.SetActive(false);
        foreach (SwipeDirection dir in new[] { SwipeDirection.Up, SwipeDirection.Left })
        {
            GameObject t = Child(tap, dir.ToString());
            t.AddComponent<Toggle>();
            t.AddComponent<TapControlDirectionToggle>().direction = dir;
        }
        tap.AddComponent<CanvasGroup>();
        tap.AddComponent<TapBattingControl>();
        return swipe;
    }

    /// <summary>The bowler lets the next ball go; in its shot window GameMechanics moves the tutorial to PlayShot.</summary>
    static void NextBall(TutorialManager tutorial)
    {
        GameMechanics gm = GameMechanics.Instance;
        gm.HideBowlingBall();
        gm.BackToDirectionSelection();
        PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BattingIdle);
        gm.MarkerPos = new Vector3(-9.3f, 0f, 5f);
        gm.ReleaseTheBall(new Vector3(-10f, 2f, -12f));
        for (int i = 0; i < 60 && tutorial.currentState != TutorialStates.PlayShot; i++) GameWorld.Frames(1);
        Assert.Equal(TutorialStates.PlayShot, tutorial.currentState);
        GameWorld.Frames(40);                                    // the step's second of explanation
        Assert.Equal(0f, Time.timeScale);                       // the game waits for the asked stroke
    }

    static void Swipe(SwipeDirection dir)
    {
        EventManager.Instance.QueueEvent(new InputManager.SwipeEvent(dir, SwipeLength.Short));
        GameWorld.Frames(2);
    }

    [Fact]
    public void TheSwipeTutorialWalksLeftRightAndDefenceThenSavesItselfDone()
    {
        GameWorld.NewStart();
        SwipeBattingControl control = SwipeControl();
        MatchStadium(onOverlay: control);
        control.gameObject.SetActive(true);
        InGameManager.Instance.OnTossSelected(true);
        TutorialManager tutorial = SingleTon<TutorialManager>.Instance;
        GameWorld.Frames(1);
        Assert.Equal("0_0_0", SaveManager.GetString("TutorialStatus", ""));
        tutorial.StartTutorial(TutorialType.BattingSwipe);
        GameWorld.Frames(20);
        control.transform.Find("Ground").GetComponent<Toggle>().isOn = true;
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.Default, tutorial.currentState);

        // Two strokes, each followed by a practice ball that waits for a connected shot.
        foreach (SwipeDirection asked in new[] { SwipeDirection.Left, SwipeDirection.Right })
        {
            NextBall(tutorial);
            Swipe(asked == SwipeDirection.Left ? SwipeDirection.Right : SwipeDirection.Left);
            Assert.Equal(TutorialStates.PlayShot, tutorial.currentState);
            Swipe(asked);
            Assert.Equal(TutorialStates.TrailABall, tutorial.currentState);
            Assert.Equal(1f, Time.timeScale);
            // What GameMechanics raises when a practice shot meets the ball.
            EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.ConnectShot));
            GameWorld.Frames(20);
            Assert.Equal(TutorialStates.Default, tutorial.currentState);
        }

        // The defence (Up with the front camera) ends the lessons.
        NextBall(tutorial);
        Swipe(SwipeDirection.Up);
        Assert.Equal(TutorialStates.TutorialComplete, tutorial.currentState);
        Assert.True(tutorial.IsTutorialActive());
        // The wrap-up waits for the bowler back at his mark; the power-shot page was already seen on this device
        // (its OK button leads to the in-game screen queue, which this rebuilt stadium does not hold).
        SaveManager.SetInt("powershotDescShown", 1);
        PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.Default, tutorial.currentState);
        Assert.False(tutorial.IsTutorialActive());
        Assert.False(GameManager.Instance.IsTutorialActive);
        Assert.Equal("1_0_0", SaveManager.GetString("TutorialStatus", ""));
    }
}

