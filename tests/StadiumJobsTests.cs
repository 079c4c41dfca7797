using System;
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class StadiumJobsTests
{
    static readonly Vector3 BattingStumps = new Vector3(-9f, 0f, 10f);
    static readonly Vector3 BowlingStumps = new Vector3(-9f, 0f, -10f);

    /// <summary>
    /// The stadium with what these jobs read: GameMechanics on the batting stumps' line with the grid of bat contact
    /// cells (laid out for a right-hander) under its GridFollowBatsman, nine fielders, the cameras (one rig of
    /// each kind), the screen manager, the HUD with its overlay and the given part. India's squad as shipped:
    /// its openers are a right-hander (1) and a left-hander (2).
    /// </summary>
    static void StartStadium(Component onHud = null)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.Exibition;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        game.numberOfOvers = 2;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();     // the shipped squads

        GameObject stadium = new GameObject("Stadium");
        stadium.SetActive(false);
        GameObject marker = At(stadium, "BowlingMarker", new Vector3(-9f, 0f, 4.5f));
        Child(marker, "MarkerMesh").AddComponent<MeshRenderer>();
        Child(marker, "TutorialMarker");
        marker.AddComponent<BowlingMarker>();
        At(stadium, "ShortLength", new Vector3(-9f, 0f, 2f));
        At(stadium, "FullLength", new Vector3(-9f, 0f, 7f));
        At(stadium, "BowlingStumps", BowlingStumps);
        Child(stadium, "BattingBroadcastCam");
        Child(stadium, "BattingTimingSlider").AddComponent<Slider>();
        Child(stadium, "Target");
        Child(stadium, "UIScreenManager").AddComponent<UIScreenManager>();
        GameObject sound = Child(stadium, "AudioManager");
        sound.AddComponent<AudioManager>().myaudio = sound.AddComponent<AudioSource>();
        GameObject sceneData = Child(stadium, "SceneData");
        foreach (string cam in new[] { "CatchCamera", "FieldingCam", "CelebrationCamera" }) Child(sceneData, cam);
        SceneData art = sceneData.AddComponent<SceneData>();
        art.faceTextures = Blank(8);
        art.numTextures = Blank(10);
        foreach (Nation nation in new[] { Nation.India, Nation.Australia })
        {
            SceneData.TeamJerseyData kit = new SceneData.TeamJerseyData { team = nation, nationTex = new Texture2D(8, 8, TextureFormat.RGBA32, false) };
            kit.Update();
            art.teamJerseyData.Add(kit);
        }

        GameObject mechanics = At(stadium, "GameMechanics", new Vector3(BattingStumps.x, 0f, 0f));
        GameMechanics gm = mechanics.AddComponent<GameMechanics>();
        gm.timerModeElements = new GameObject[0];
        gm.swipeTimings = new[] { new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings(), new GameMechanics.SwipeTimings() };
        gm._ballSpeedForBatting = new GameMechanics.BallSpeedForBatting();
        gm._ballTextures = Blank(8);
        gm.AudioFiles = new AudioClip[24];                       // the scene's sound slots, no sounds
        gm.bowlingBallObj = Child(mechanics, "BowlingBall");
        gm.bowlingBallObj.AddComponent<BallMovement>();
        gm.bowlingBallObj.SetActive(false);
        gm.fakeBall = Child(mechanics, "FakeBall");
        gm.fakeBall.AddComponent<MeshRenderer>();
        Child(mechanics, "PlayerStats").AddComponent<PlayerStats>();
        Child(mechanics, "ThirdUmpire_Hoarding");
        GameObject cells = Child(mechanics, "BallPositions");
        gm.gridPosList = new List<Transform>();
        foreach (float y in new[] { 1.0f, 0.6f, 0.2f })
            foreach (float x in new[] { -9.3f, -9f, -8.7f })     // off, middle, leg for a right-hander
                gm.gridPosList.Add(At(cells, "Cell", new Vector3(x, y, BattingStumps.z)).transform);
        cells.AddComponent<GridFollowBatsman>();
        At(mechanics, "pfWickets", BattingStumps).AddComponent<Stumps>();
        At(mechanics, "pfBowlingWickets", BowlingStumps).AddComponent<Stumps>();
        PlayableShots shots = mechanics.AddComponent<PlayableShots>();
        shots.gridsList = new List<Grid>();
        for (int i = 0; i < 9; i++) shots.gridsList.Add(new Grid { playableDirs = new List<SwipeDirection> { SwipeDirection.Up } });

        GameObject players = Child(stadium, "PlayerManagement");
        players.AddComponent<PlayerManagement>();
        AddPlayer(players, "Batsman", BattingStumps);
        AddPlayer(players, "Bowler", Vector3.zero);
        AddPlayer(players, "Keeper", BattingStumps + new Vector3(0f, 0f, 8f));
        AddPlayer(players, "Runner", Vector3.zero);
        for (int i = 0; i < 9; i++) AddPlayer(players, "Fielder" + i, new Vector3(-30f + 5f * i, 0f, 30f)).tag = "Fielder";
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;
        GameObject cameras = Child(stadium, "Cameras");
        foreach (CameraID id in Enum.GetValues(typeof(CameraID))) Child(cameras, id.ToString()).AddComponent<GameCamera>().camType = id;
        cameras.AddComponent<CameraManager>();

        GameObject hud = Child(stadium, "HUD");
        hud.AddComponent<HUD>();
        GameObject overlay = Child(hud, "HUDController");
        foreach (string part in new[] { "RUN", "Setup", "PowershotDescription", "StumpingPreview", "Arrow", "ArrowGroup" }) Child(overlay, part);
        GameObject run = overlay.transform.Find("RUN").gameObject;
        run.AddComponent<Button>().image = run.AddComponent<Image>();
        run.AddComponent<Animator>();
        Child(run, "Label").AddComponent<Text>();
        overlay.transform.Find("Setup").gameObject.AddComponent<RectTransform>();
        Child(overlay, "HelpTxt").AddComponent<Text>();
        Child(overlay, "TapArea").AddComponent<Image>();
        overlay.AddComponent<Image>();
        overlay.AddComponent<HUDController>();
        Child(overlay, "FieldersMap").AddComponent<FieldersSetupUI>().gameObject.SetActive(false);   // shown while the user sets a field
        Child(hud, "ScoreDisplay").AddComponent<ScoreDisplay>();
        if (onHud != null) onHud.transform.SetParent(hud.transform, false);
        Child(stadium, "InputManager").AddComponent<InputManager>();
        Child(stadium, "ScoreManager").AddComponent<ScoreManager>();

        stadium.SetActive(true);
        GameWorld.Add<InGameManager>();
        GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
    }

    [Fact]
    public void ALeftHanderAndARightHanderInTurnBatOnTheirOwnSideOfTheGrid()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(true);
        PlayerManagement players = PlayerManagement.Instance;
        Transform offCell = GameMechanics.Instance.gridPosList[3];      // the good-length cell outside off stump
        // Before each ball the stadium (IGS_GamePlay) lines the striker up; a single hands the strike over.
        BattingStyle[] strikers = { BattingStyle.RightHand, BattingStyle.LeftHand, BattingStyle.LeftHand, BattingStyle.RightHand };
        int[] runs = { 1, 0, 1, 0 };
        for (int ball = 0; ball < strikers.Length; ball++)
        {
            players.OnCompleteSequence();
            Assert.Equal(strikers[ball], players.currentBatsman.Properties.battingStyle);
            // A right-hander's off side is towards -x, a left-hander's towards +x.
            Assert.Equal(strikers[ball] == BattingStyle.RightHand ? -0.3f : 0.3f, offCell.position.x - BattingStumps.x, 3);
            Bowl(runs[ball]);
        }
    }

    /// <summary>The joystick of the HUD as the stadium holds it: its preset buttons, text, direction, ground and map of fielders.</summary>
    static JoystickControl Joystick()
    {
        GameObject go = new GameObject("Joystick");
        go.SetActive(false);
        Child(go, "Setup").AddComponent<RectTransform>();
        foreach (string side in new[] { "Left", "Right" }) Child(go, side).AddComponent<Button>();
        Child(go, "Direction").AddComponent<Image>();
        Child(go, "PresetInfoTxt").AddComponent<Text>();
        Child(go, "Ground");
        GameObject map = Child(go, "UIFielders");
        map.AddComponent<RectTransform>();
        for (int i = 0; i < 11; i++) Child(map, "Dot" + i).AddComponent<RectTransform>();
        return go.AddComponent<JoystickControl>();
    }

    [Fact]
    public void TheJoysticksPresetButtonSetsTheNextField()
    {
        GameWorld.NewStart();
        JoystickControl joystick = Joystick();
        StartStadium(joystick);
        InGameManager.Instance.OnTossSelected(false);            // the user bowls and sets the field
        joystick.gameObject.SetActive(true);
        PlayerManagement players = PlayerManagement.Instance;
        Vector3[] before = Array.ConvertAll(players.Fielders, f => f.transform.position);

        joystick.transform.Find("Right").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Presets.PresetType.P2, players.CurrentPreset);
        Vector3 centre = ScoreManager.Instance.scoringCenter.position;
        for (int i = 0; i < players.Fielders.Length; i++)
        {
            Vector3 at = players.Fielders[i].transform.position;
            Assert.NotEqual(before[i], at);
            Assert.InRange(Vector3.Distance(at, centre), 5f, ScoreManager.Instance.fourRadius);   // off the pitch, inside the rope
            Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, players.Fielders[i].CurrentPlayerAction);
        }
    }

    [Fact]
    public void ADeliveryThatBowlsTheBatsmanIsRecordedAndPlayedBackAfterIt()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(true);
        GameWorld.Frames(5);                                     // the stadium's first frames put the players on their marks
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9f, 0f, 5f);                  // on middle stump: the batsman misses and is bowled
        gm.ReleaseTheBall(new Vector3(-9f, 2f, -12f));
        Transform ball = gm.bowlingBallObj.transform;
        List<Vector3> flight = new List<Vector3> { ball.position };
        for (int i = 0; i < 200 && gm.bowlingBallObj.activeSelf; i++)
        {
            GameWorld.Frames(1);
            flight.Add(ball.position);
        }
        Assert.Equal(WicketType.Bowled, gm.WicketType);
        Assert.False(gm.bowlingBallObj.activeSelf);               // the delivery is over
        Assert.True(ReplaySystem.IsRecorded);
        Assert.False(ReplaySystem.IsRecording());

        // The umpire gives the batsman out; once his signal is over, the replay.
        for (int i = 0; i < 400 && !ReplaySystem.IsReplay(); i++) GameWorld.Frames(1);
        Assert.Equal(InGameManager.InGameStateType.IGS_Replay, InGameManager.Instance.CurrentState);
        Assert.True(ReplaySystem.IsReplay());
        List<Vector3> replayed = new List<Vector3>();
        for (int i = 0; i < 200 && ReplaySystem.IsReplay(); i++)
        {
            replayed.Add(ball.position);
            GameWorld.Frames(1);
        }
        Assert.False(ReplaySystem.IsReplay());
        Assert.True(replayed.Count > 10);
        Assert.All(replayed, p => Assert.Contains(p, flight));
        Assert.Equal(flight[flight.Count - 1], ball.position);     // played to the end of the delivery
        Assert.False(ReplaySystem.IsRecorded);                     // a recording is played once
        GameWorld.Frames(1);
        Assert.NotEqual(InGameManager.InGameStateType.IGS_Replay, InGameManager.Instance.CurrentState);
    }
}
