using System.Collections.Generic;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class MatchSidesTests
{
    // The pitch as the stadium lays it out: the bowler runs in from low z toward the batsman at high z, the full-length
    // marker nearer the batsman than the short-length one (the order AIController's length bands and the marker drag read).
    static readonly Vector3 BattingStumps = new Vector3(-9f, 0f, 10f);
    static readonly Vector3 FullLength = new Vector3(-9f, 0f, 7f);
    static readonly Vector3 ShortLength = new Vector3(-9f, 0f, 2f);

    /// <summary>
    /// The stadium as PlayTests rebuilds it, with what the sides, the bowling meters and the fielding read: SceneData's
    /// face and number textures and one kit per team (blank placeholders of the scene's art), the players with faces
    /// and bodies, one fielder, the HUD's bowling meters, the camera manager. PlayerManagement runs.
    /// </summary>
    static void StartStadium(Vector3? fielderAt = null)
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
        GameObject marker = At(stadium, "BowlingMarker", (FullLength + ShortLength) / 2f);
        Child(marker, "MarkerMesh").AddComponent<MeshRenderer>();
        Child(marker, "TutorialMarker");
        marker.AddComponent<BowlingMarker>();
        At(stadium, "ShortLength", ShortLength);
        At(stadium, "FullLength", FullLength);
        At(stadium, "BowlingStumps", new Vector3(-9f, 0f, -10f));
        Child(stadium, "BattingBroadcastCam");
        Child(stadium, "BattingTimingSlider").AddComponent<Slider>();
        Child(stadium, "Target");
        Child(stadium, "Cameras").AddComponent<CameraManager>();
        GameObject sceneData = Child(stadium, "SceneData");
        foreach (string cam in new[] { "CatchCamera", "FieldingCam", "CelebrationCamera" }) Child(sceneData, cam);
        SceneData art = sceneData.AddComponent<SceneData>();
        art.faceTextures = Blank(8);
        art.numTextures = Blank(10);
        foreach (Nation nation in new[] { Nation.India, Nation.Australia })
        {
            SceneData.TeamJerseyData kit = new SceneData.TeamJerseyData { team = nation, nationTex = new Texture2D(8, 8, TextureFormat.RGBA32, false) };
            kit.Update();                                        // the inspector names the kit after its team
            art.teamJerseyData.Add(kit);
        }

        GameObject mechanics = Child(stadium, "GameMechanics");
        GameMechanics gm = mechanics.AddComponent<GameMechanics>();
        gm.timerModeElements = new GameObject[0];
        gm.swipeTimings = new[] { new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings() };
        gm._ballSpeedForBatting = new GameMechanics.BallSpeedForBatting();
        gm._ballTextures = Blank(8);
        gm.bowlingBallObj = Child(mechanics, "BowlingBall");
        gm.bowlingBallObj.AddComponent<BallMovement>();
        gm.bowlingBallObj.SetActive(false);                      // the match ball waits, hidden, for a delivery
        gm.fakeBall = Child(mechanics, "FakeBall");
        gm.fakeBall.AddComponent<MeshRenderer>();
        Child(mechanics, "PlayerStats").AddComponent<PlayerStats>();
        GameObject cells = Child(mechanics, "BallPositions");
        gm.gridPosList = new List<Transform>();
        foreach (float y in new[] { 1.0f, 0.6f, 0.2f })
            foreach (float x in new[] { -9.3f, -9f, -8.7f })
                gm.gridPosList.Add(At(cells, "Cell", new Vector3(x, y, BattingStumps.z)).transform);
        At(mechanics, "pfWickets", BattingStumps).AddComponent<Stumps>();
        PlayableShots shots = mechanics.AddComponent<PlayableShots>();
        shots.gridsList = new List<Grid>();                      // the shots each cell allows, as set in the inspector
        for (int i = 0; i < 9; i++) shots.gridsList.Add(new Grid { playableDirs = new List<SwipeDirection> { SwipeDirection.Up, SwipeDirection.Right } });

        GameObject players = Child(stadium, "PlayerManagement");
        players.AddComponent<PlayerManagement>();
        AddPlayer(players, "Batsman", BattingStumps + new Vector3(0.5f, 0f, 0f));
        AddPlayer(players, "Bowler", Vector3.zero);
        AddPlayer(players, "Keeper", BattingStumps + new Vector3(0f, 0f, 8f));
        AddPlayer(players, "Runner", Vector3.zero);
        if (fielderAt != null) AddPlayer(players, "Fielder", fielderAt.Value).tag = "Fielder";
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;

        GameObject hud = Child(stadium, "HUD");
        hud.AddComponent<HUD>();
        GameObject meters = Child(hud, "BowlingControls");
        Child(Child(meters, "SwingMeter"), "Swinger").AddComponent<Image>();
        Child(Child(meters, "SpeedMeter"), "SpeedOverlay").AddComponent<Image>();
        Child(meters, "TimingLabel").AddComponent<Text>();
        foreach (string dir in new[] { "leftDr", "MidDir", "rightDr" }) Child(meters, dir).AddComponent<Toggle>();
        foreach (string part in new[] { "SideSelectionToggleGroup", "TutBg", "RightSwipe" }) Child(meters, part);
        Child(Child(meters, "TutorialMessage"), "Text").AddComponent<Text>();
        meters.AddComponent<BowlingControls>();
        Child(stadium, "InputManager").AddComponent<InputManager>();
        Child(stadium, "ScoreManager").AddComponent<ScoreManager>();

        stadium.SetActive(true);
        GameWorld.Add<InGameManager>();
        GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
    }

    static void Tap()
    {
        Input.SimulateKey(KeyCode.Mouse0, true);
        GameWorld.Frames(1);
        Input.SimulateKey(KeyCode.Mouse0, false);
        GameWorld.Frames(1);
    }

    [Fact]
    public void AfterTheTossTheUsersTeamBatsInItsKitAgainstTheComputersBowler()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(true);

        SessionManager s = SessionManager.Instance;
        PlayerManagement players = PlayerManagement.Instance;
        Assert.Equal(Nation.India, s.GetCurrentBattingTeam());
        Assert.Equal(Nation.Australia, s.GetCurrentBowlingTeam());
        Assert.False(InGameManager.Instance.IsBowling);
        Assert.Equal(new[] { 1, 2, 28 }, new[] { players.currentBatsman.PlayerId, players.Runner.PlayerId, s.ActiveBowlerID });
        Assert.Equal(28, players.currentBowler.Properties.ID);
        Assert.False(players.currentBatsman.IsAIPlayer());
        Assert.True(players.currentBowler.IsAIPlayer());
        // Each side wears its own kit: India's shirt on the batsmen, Australia's on the bowler and keeper.
        Texture Shirt(MyPlayer p) => p.body.GetComponent<Renderer>().material.mainTexture;
        Assert.Same(players.TeamA_shirtTexture, Shirt(players.currentBatsman));
        Assert.Same(players.TeamA_shirtTexture, Shirt(players.Runner));
        Assert.Same(players.TeamB_shirtTexture, Shirt(players.currentBowler));
        Assert.Same(players.TeamB_shirtTexture, Shirt(players.keeper));
        Assert.NotSame(players.TeamA_shirtTexture, players.TeamB_shirtTexture);
    }

    /// <summary>The bowler-selection screen as the stadium holds it: a list of rows, one toggle per bowler.</summary>
    static BowlerSelectionUI BowlerScreen()
    {
        GameObject row = new GameObject("Row", typeof(Toggle));
        row.AddComponent<RectTransform>();
        GridTemplate template = row.AddComponent<GridTemplate>();
        template.group = Child(row, "Group");
        for (int i = 0; i < 12; i++) Child(template.group, "Item" + i).AddComponent<Text>();
        GameObject go = new GameObject("BowlerSelection");
        go.SetActive(false);
        ListItem list = go.AddComponent<ListItem>();
        list.gridTemplate = row;
        list.parentPanel = Child(go, "Grid");
        list.next = Child(go, "BowlerNext").AddComponent<Button>();
        list.Properties = new int[0];
        BowlerSelectionUI screen = go.AddComponent<BowlerSelectionUI>();
        screen.BowlerSelectionText = Child(go, "Title").AddComponent<Text>();
        return screen;
    }

    [Fact]
    public void TheUserBowlsTheChosenBowlerWithTheLineOnTheMarkerAndThePaceStoppedOnTheMeter()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);
        SessionManager s = SessionManager.Instance;
        PlayerManagement players = PlayerManagement.Instance;
        Assert.Equal(Nation.Australia, s.GetCurrentBattingTeam());
        Assert.True(InGameManager.Instance.IsBowling);
        Assert.True(players.currentBatsman.IsAIPlayer());
        Assert.False(players.currentBowler.IsAIPlayer());
        Assert.True(InGameManager.Instance.ScreensToDisplay.ContainsKey(Privador.UI.UIEnums.UIScreenID.BowlerSelection));

        // The user picks India's player 10 from the list and goes on.
        BowlerSelectionUI screen = BowlerScreen();
        screen.gameObject.SetActive(true);
        GameWorld.Frames(1);
        ListItem list = screen.GetComponent<ListItem>();
        Assert.Equal(Locale.SELECT_BOWLER, screen.BowlerSelectionText.text);
        Transform pick = list.parentPanel.transform.Find("10");
        Assert.True(pick.GetComponent<Toggle>().interactable);
        pick.GetComponent<Toggle>().isOn = true;
        Assert.Equal(new[] { 10 }, list.SelectedItems);
        screen.OnClick(list.next);
        Assert.Equal(10, s.ActiveBowlerID);
        Assert.Equal(10, players.currentBowler.Properties.ID);

        // The delivery: the user has dragged the marker to a good length outside off; the swing meter runs until a
        // tap, then the speed meter until a second tap, then the bowler runs in and lets go.
        Vector3 line = new Vector3(-9.3f, 0f, 4.5f);
        BowlingMarker.Instance.transform.position = line;
        players.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(32);
        Assert.Equal(MyPlayer.PlayerAction.PA_DirectionSelection, players.currentBowler.CurrentPlayerAction);
        BowlingControls meters = HUD.Instance.BowlingCtrls;
        Assert.False(meters.IsStateStopped);
        GameWorld.Frames(10);
        Tap();
        Assert.Equal(MyPlayer.PlayerAction.PA_BowlingMeter, players.currentBowler.CurrentPlayerAction);
        Assert.Equal(line, GameMechanics.Instance.MarkerPos);
        float swing = meters.SwingValue;
        GameWorld.Frames(12);
        Assert.True(meters.SpeedValue > 0f);
        Tap();

        GameMechanics gm = GameMechanics.Instance;
        Assert.InRange(gm.BowlingMeterVal, 0.01f, 0.72f);
        Assert.Equal(meters.SpeedValue, gm.BowlingMeterVal);
        Assert.Equal(BallType.Valid, gm.BallType);
        Assert.Equal((swing - 0.5f) * gm.spinFactor, gm.Swing, 3);
        Assert.True(gm.bowlingBallObj.activeSelf);
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, players.currentBowler.CurrentPlayerAction);
        // The computer's batsman has chosen its shot from those the ball's cell allows.
        Assert.Equal(MyPlayer.PlayerAction.PA_ReadyToBat, players.currentBatsman.CurrentPlayerAction);
        Assert.Contains(InGameManager.Instance.PreviousDirection, new[] { SwipeDirection.Up, SwipeDirection.Right });
    }

    [Fact]
    public void APaceMeterLeftToRunPastItsOverstepMarkIsANoBall()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);
        InGameManager.Instance.OnBowlerSelected(10);
        MyPlayer bowler = PlayerManagement.Instance.currentBowler;
        bowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(32);
        Tap();
        GameWorld.Frames(90);                                   // the meter fills to the top and stops there
        Assert.True(HUD.Instance.IsStateStopped);
        Tap();

        GameMechanics gm = GameMechanics.Instance;
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, bowler.CurrentPlayerAction);
        Assert.Equal(1f, gm.BowlingMeterVal);
        Assert.Equal(BallType.LegNoBall, gm.BallType);
    }

    [Fact]
    public void TheComputersBowlerPicksItsPitchingPointBetweenTheLengthMarkersAndBowls()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(true);
        PlayerManagement players = PlayerManagement.Instance;

        players.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(32);
        Vector3 pitch = GameMechanics.Instance.MarkerPos;
        Assert.InRange(pitch.z, ShortLength.z, FullLength.z);
        Assert.InRange(pitch.x, BattingStumps.x - 0.5f, BattingStumps.x - 0.1f);   // a right-arm pacer's line to a right-hander
        Assert.Equal(BowlingMarker.MarkerState.MS_TRANSLATE, BowlingMarker.Instance.markerState);   // sent there
        Assert.True(GameMechanics.Instance.bowlingBallObj.activeSelf);
        Assert.Equal(MyPlayer.PlayerAction.PA_ReadyToBat, players.currentBatsman.CurrentPlayerAction);
    }

    static int[] TimingCounts(MyPlayer batsman, int seed)
    {
        Random.InitState(seed);
        int[] counts = new int[7];
        for (int i = 0; i < 400; i++) counts[(int)batsman.GetBatsmanTiming()]++;
        return counts;
    }

    [Fact]
    public void TheComputersBatsmanTimesMoreBallsPerfectlyOnHardThanOnEasy()
    {
        GameWorld.NewStart();
        GameManager.Instance.GameDifficulty = GameDiffulty.Easy;
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);            // the computer bats
        MyPlayer batsman = PlayerManagement.Instance.currentBatsman;
        Assert.True(batsman.IsAIPlayer());
        int[] easy = TimingCounts(batsman, 7);

        // The difficulty is read when a batsman comes in: the same draws on Hard.
        GameManager.Instance.GameDifficulty = GameDiffulty.Hard;
        InGameManager.Instance.OnBatsmanSelected(SessionManager.Instance.ActiveBatsmanID, SessionManager.Instance.RunnerBatsmanID);
        int[] hard = TimingCounts(batsman, 7);

        int perfect = (int)GameMechanics.ShotTiming.PERFECT, miss = (int)GameMechanics.ShotTiming.MISS;
        Assert.True(hard[perfect] > easy[perfect], "perfect: easy " + easy[perfect] + ", hard " + hard[perfect]);
        Assert.Equal(easy[miss], hard[miss]);                     // the miss band is the same on both
        Assert.True(easy[miss] > 0);
    }

    [Fact]
    public void ABallHitInTheAirToAFielderIsCaught()
    {
        GameWorld.NewStart();
        StartStadium(fielderAt: new Vector3(-40f, 0f, 10f));
        InGameManager.Instance.OnTossSelected(true);             // the user bats, the computer fields
        PlayerManagement players = PlayerManagement.Instance;
        MyPlayer fielder = players.Fielders[0];
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9.3f, 0f, 5f);
        gm.ReleaseTheBall(new Vector3(-10f, 2f, -12f));
        BallMovement ball = gm._ballMovementScriptObj;
        for (int i = 0; i < 60 && ball.transform.position.z < BattingStumps.z - 0.5f; i++) GameWorld.Frames(1);

        // The bat meets the ball: lofted square on the off side, towards the fielder.
        InGameManager.Instance.PreviousDirection = SwipeDirection.Right;
        ball.AngleOfElevationFromBat = 35f;
        ball.BatSpeed = 19f;
        ball.ChangeBallState(BallMovement.BallState.BAT_HIT);
        for (int i = 0; i < 150 && gm.WicketType == WicketType.None; i++) GameWorld.Frames(1);

        Assert.Equal(WicketType.Caught, gm.WicketType);
        Assert.Same(fielder, players.SelectedPlayer);
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingCatch, fielder.CurrentPlayerAction);
        Assert.Equal(BallMovement.BallState.FIELDER_HANDS, ball.curBallState);
        Assert.False(ball.IsFirstBounce);
    }
}
