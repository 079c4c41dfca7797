/*
 * Plays single deliveries and batting inputs in the stadium built by MatchStadium and checks what
 * reaches the game. Each batting control is built inactive and placed on the HUD's overlay through
 * StartStadium before it is switched on. Shots are observed through ShotsPlayed, which records
 * every BatsmanSwipeEvent. Inputs are queued on the EventManager and take effect only once frames
 * run. Ball tests set MarkerPos, call ReleaseTheBall, then run frames until the delivery's outcome
 * is recorded.
 */
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class PlayTests
{
    /// <summary>The stadium (Stadium.MatchStadium) with the given batting control on the HUD's overlay, and the particle manager that shows the taps.</summary>
    static HUDController StartStadium(Component control = null)
    {
        // The ParticleManager gets its TapParticle child, holding a ParticleSystem, before the
        // component itself is added.
        HUDController hud = MatchStadium(onOverlay: control);
        GameObject particles = new GameObject("ParticleManager");
        Child(particles, "TapParticle").AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleManager>();
        return hud;
    }

    internal static SwipeBattingControl SwipeControl()
    {
        // Left inactive so Loft and Ground each carry a Toggle and an Animator before
        // SwipeBattingControl wakes; the tests enable it only after StartStadium has put it on the
        // HUD.
        GameObject go = new GameObject("SwipeControl");
        go.SetActive(false);
        foreach (string name in new[] { "Loft", "Ground" })
        {
            GameObject t = Child(go, name);
            t.AddComponent<Toggle>();
            t.AddComponent<Animator>();
        }
        return go.AddComponent<SwipeBattingControl>();
    }

    static List<SwipeDirection> ShotsPlayed()
    {
        List<SwipeDirection> shots = new List<SwipeDirection>();
        // The listener stays registered for the rest of the test and appends each swipe direction
        // in arrival order.
        EventManager.Instance.AddListener<BatsmanSwipeEvent>(e => shots.Add(e.swipeDirection));
        return shots;
    }

    [Fact]
    public void ASwipeOnTheSwipeControlPlaysTheShotInItsDirectionWithTheChosenShotType()
    {
        GameWorld.NewStart();
        SwipeBattingControl control = SwipeControl();
        HUDController hud = StartStadium(control);
        control.gameObject.SetActive(true);
        Assert.Same(control, hud.CurrentBattingControl);
        List<SwipeDirection> shots = ShotsPlayed();

        // Switching the Ground toggle on must select GROUNDED at once, before any frame runs.
        control.transform.Find("Ground").GetComponent<Toggle>().isOn = true;
        Assert.Equal(GameMechanics.ShotType.GROUNDED, GameMechanics.Instance.SelectedShotType);
        // The ready event turns on swipe particles within one frame, and the one short UpRight
        // swipe queued next must yield exactly one UpRight shot.
        EventManager.Instance.QueueEvent(new BatsmanReadyToBatEvent(true));
        GameWorld.Frames(1);
        Assert.True(InputManager.Instance.showSwipeParticles);

        // The finger's stroke, as InputManager raises it.
        EventManager.Instance.QueueEvent(new InputManager.SwipeEvent(SwipeDirection.UpRight, SwipeLength.Short));
        GameWorld.Frames(2);
        Assert.Equal(new[] { SwipeDirection.UpRight }, shots);
    }

    [Fact]
    public void ATapPlaysTheChosenDirectionGroundedInTheLowerHalfAndLoftedInTheUpper()
    {
        GameWorld.NewStart();
        GameObject go = new GameObject("TapControl");
        go.SetActive(false);
        foreach (SwipeDirection dir in new[] { SwipeDirection.Up, SwipeDirection.Left })
        {
            GameObject t = Child(go, dir.ToString());
            t.AddComponent<Toggle>();
            t.AddComponent<TapControlDirectionToggle>().direction = dir;
        }
        TapBattingControl control = go.AddComponent<TapBattingControl>();
        HUDController hud = StartStadium(control);
        go.SetActive(true);
        Assert.Same(control, hud.CurrentBattingControl);
        List<SwipeDirection> shots = ShotsPlayed();

        // With Left chosen, a tap at 90% of the screen height lofts and one at 10% stays grounded,
        // yet both play Left: the tap's height sets the shot type, and the chosen direction sets
        // where it goes.
        control.SetDirectinTo(SwipeDirection.Left);
        EventManager.Instance.QueueEvent(new InputManager.TAPEvent(new Vector2(10f, Screen.height * 0.9f)));
        GameWorld.Frames(2);
        Assert.Equal(GameMechanics.ShotType.LOFT, GameMechanics.Instance.SelectedShotType);
        EventManager.Instance.QueueEvent(new InputManager.TAPEvent(new Vector2(10f, Screen.height * 0.1f)));
        GameWorld.Frames(2);
        Assert.Equal(GameMechanics.ShotType.GROUNDED, GameMechanics.Instance.SelectedShotType);
        Assert.Equal(new[] { SwipeDirection.Left, SwipeDirection.Left }, shots);
    }

    [Fact]
    public void AStraightFullBallThatBeatsTheBatHitsTheStumpsAndTheBatsmanIsBowled()
    {
        GameWorld.NewStart();
        StartStadium();
        PlayerManagement players = PlayerManagement.Instance;
        // Player data 1 bats and 28 bowls; marker (-9, 0, 8) and release (-9, 2, -9) share x, so
        // the ball runs straight, and with no shot it must end bowled within 45 frames.
        players.currentBatsman.Properties = DataManager.Instance.GetPlayerData(1);
        players.currentBowler.Properties = DataManager.Instance.GetPlayerData(28);
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9f, 0f, 8f);

        // The bowler lets go at the wrist; the batsman plays no shot.
        gm.ReleaseTheBall(new Vector3(-9f, 2f, -9f));
        Assert.Equal(MyPlayer.PlayerAction.PA_ReadyToBat, players.currentBatsman.CurrentPlayerAction);
        GameWorld.Frames(45);
        Assert.Equal(WicketType.Bowled, gm.WicketType);
    }

    [Fact]
    public void ALoftedHitThatLandsBeyondTheRopeIsASix()
    {
        GameWorld.NewStart();
        StartStadium();
        PlayerManagement.Instance.currentBatsman.Properties = DataManager.Instance.GetPlayerData(1);
        PlayerManagement.Instance.currentBowler.Properties = DataManager.Instance.GetPlayerData(28);
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9f, 0f, 8f);
        gm.ReleaseTheBall(new Vector3(-9f, 2f, -9f));

        // Where the bat meets the ball (the shot animation's moment), the ball leaves the bat.
        BallMovement ball = gm._ballMovementScriptObj;
        // A 30 degree elevation and a bat speed of 40, followed by a forced BAT_HIT, launch the
        // ball without any shot input; after 150 frames it must have scored six.
        ball.AngleOfElevationFromBat = 30f;
        ball.BatSpeed = 40f;
        ball.ChangeBallState(BallMovement.BallState.BAT_HIT);
        GameWorld.Frames(150);
        Assert.Equal(6, gm.RunsScoredForTheBall);
    }

    [Fact]
    public void TheSwipeTutorialAsksForTheGroundShotAndMovesOnOnceItIsChosen()
    {
        GameWorld.NewStart();
        SwipeBattingControl control = SwipeControl();
        StartStadium(control);
        control.gameObject.SetActive(true);
        TutorialManager tutorial = SingleTon<TutorialManager>.Instance;
        // One frame passes after the control is enabled, then starting the tutorial must enter
        // ShotTypeTutorial straight away.
        GameWorld.Frames(1);

        tutorial.StartTutorial(TutorialType.BattingSwipe);
        Assert.Equal(TutorialStates.ShotTypeTutorial, tutorial.currentState);
        GameWorld.Frames(20);
        Assert.Equal(0f, Time.timeScale);                       // the game waits for the choice
        control.transform.Find("Loft").GetComponent<Toggle>().isOn = true;
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.ShotTypeTutorial, tutorial.currentState);   // Loft is not what was asked

        // Only Ground ends the tutorial, returning it to Default and the timeScale to 1, with two
        // frames given for each toggle change to register.
        control.transform.Find("Ground").GetComponent<Toggle>().isOn = true;
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.Default, tutorial.currentState);
        Assert.Equal(1f, Time.timeScale);
    }
}
