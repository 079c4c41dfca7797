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
    static readonly Vector3 BattingStumps = new Vector3(-9f, 0f, -5f);

    /// <summary>
    /// The stadium as the scene holds it for play: the pitch markers, GameMechanics (with its stumps, ball positions and
    /// match ball), the players (awake, their state machines registered), the HUD with its overlay and the given batting
    /// control, the input manager, the scoring objects. Returns the HUD's overlay.
    /// </summary>
    static HUDController StartStadium(BattingInputControl controlOnHud = null)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.Exibition;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        game.numberOfOvers = 2;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        LoadTeams(game);

        GameObject stadium = new GameObject("Stadium");
        stadium.SetActive(false);
        GameObject marker = Child(stadium, "BowlingMarker");
        Child(marker, "MarkerMesh");
        Child(marker, "TutorialMarker");
        marker.AddComponent<BowlingMarker>();
        At(stadium, "ShortLength", new Vector3(-9f, 0f, 3f));
        At(stadium, "FullLength", new Vector3(-9f, 0f, -2f));
        At(stadium, "BowlingStumps", new Vector3(-9f, 0f, 15f));
        Child(stadium, "BattingBroadcastCam");
        Child(stadium, "BattingTimingSlider").AddComponent<Slider>();
        Child(stadium, "Target");
        GameObject sceneData = Child(stadium, "SceneData");
        foreach (string cam in new[] { "CatchCamera", "FieldingCam", "CelebrationCamera" }) Child(sceneData, cam);
        sceneData.AddComponent<SceneData>().faceTextures = new Texture[8];

        GameObject mechanics = Child(stadium, "GameMechanics");
        GameMechanics gm = mechanics.AddComponent<GameMechanics>();
        gm.timerModeElements = new GameObject[0];
        gm.swipeTimings = new[] { new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings() };
        gm._ballSpeedForBatting = new GameMechanics.BallSpeedForBatting();
        gm.bowlingBallObj = Child(mechanics, "BowlingBall");
        gm.fakeBall = Child(mechanics, "FakeBall");
        gm.bowlingBallObj.AddComponent<BallMovement>();
        Child(mechanics, "PlayerStats").AddComponent<PlayerStats>();
        GameObject cells = Child(mechanics, "BallPositions");
        gm.gridPosList = new List<Transform>();
        foreach (float y in new[] { 1.0f, 0.6f, 0.2f })          // SHORT, GOOD, FULL rows at the batting crease
            foreach (float x in new[] { -9.3f, -9f, -8.7f })     // LEFT, STRAIGHT, RIGHT columns
                gm.gridPosList.Add(At(cells, "Cell", new Vector3(x, y, BattingStumps.z)).transform);
        At(mechanics, "pfWickets", BattingStumps).AddComponent<Stumps>();
        mechanics.AddComponent<PlayableShots>();

        GameObject players = Child(stadium, "PlayerManagement");
        players.AddComponent<PlayerManagement>().enabled = false;
        foreach (string name in new[] { "Batsman", "Bowler", "Keeper", "Runner" })
        {
            GameObject go = Child(players, name);
            go.AddComponent<AIController>();
            MyPlayer player = go.AddComponent<MyPlayer>();
            player.Faces = new[] { new GameObject("Face0"), new GameObject("Face1") };
            player.Faces[1].AddComponent<MeshRenderer>();
        }
        players.transform.Find("Batsman").position = new Vector3(-8.5f, 0f, -5f);
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;

        GameObject hud = Child(stadium, "HUD");
        hud.AddComponent<HUD>();
        GameObject overlay = Child(hud, "HUDController");
        foreach (string part in new[] { "RUN", "Setup", "PowershotDescription", "StumpingPreview", "Arrow", "ArrowGroup" }) Child(overlay, part);
        GameObject run = overlay.transform.Find("RUN").gameObject;
        run.AddComponent<Button>().image = run.AddComponent<Image>();
        Child(overlay.transform.Find("RUN").gameObject, "Label").AddComponent<Text>();
        overlay.transform.Find("Setup").gameObject.AddComponent<RectTransform>();
        Child(overlay, "HelpTxt").AddComponent<Text>();
        Child(overlay, "TapArea").AddComponent<Image>();
        overlay.AddComponent<Image>();
        HUDController hudController = overlay.AddComponent<HUDController>();
        overlay.AddComponent<HUDControllerTutorial>();
        if (controlOnHud != null) controlOnHud.transform.SetParent(overlay.transform, false);
        Child(stadium, "InputManager").AddComponent<InputManager>();
        Child(stadium, "ScoreManager").AddComponent<ScoreManager>();
        GameObject particles = Child(stadium, "ParticleManager");
        Child(particles, "TapParticle").AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleManager>();

        stadium.SetActive(true);
        GameWorld.Add<InGameManager>();
        GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
        return hudController;
    }

    static SwipeBattingControl SwipeControl()
    {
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

        control.transform.Find("Ground").GetComponent<Toggle>().isOn = true;
        Assert.Equal(GameMechanics.ShotType.GROUNDED, GameMechanics.Instance.SelectedShotType);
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
        players.currentBatsman.Properties = DataManager.Instance.GetPlayerData(1);
        players.currentBowler.Properties = DataManager.Instance.GetPlayerData(28);
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9f, 0f, -3f);

        // The bowler lets go at the wrist; the batsman plays no shot.
        gm.ReleaseTheBall(new Vector3(-9f, 2f, 14f));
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
        gm.MarkerPos = new Vector3(-9f, 0f, -3f);
        gm.ReleaseTheBall(new Vector3(-9f, 2f, 14f));

        // Where the bat meets the ball (the shot animation's moment), the ball leaves the bat.
        BallMovement ball = gm._ballMovementScriptObj;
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
        GameWorld.Frames(1);

        tutorial.StartTutorial(TutorialType.BattingSwipe);
        Assert.Equal(TutorialStates.ShotTypeTutorial, tutorial.currentState);
        GameWorld.Frames(20);
        Assert.Equal(0f, Time.timeScale);                       // the game waits for the choice
        control.transform.Find("Loft").GetComponent<Toggle>().isOn = true;
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.ShotTypeTutorial, tutorial.currentState);   // Loft is not what was asked

        control.transform.Find("Ground").GetComponent<Toggle>().isOn = true;
        GameWorld.Frames(2);
        Assert.Equal(TutorialStates.Default, tutorial.currentState);
        Assert.Equal(1f, Time.timeScale);
    }
}
