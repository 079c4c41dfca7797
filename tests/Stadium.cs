using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using Privador.UI;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The parts of a stadium's match that several tests set up alike: two teams' data, players, a bowled ball as
/// GameMechanics reports it, the start of an innings as the toss hands it over, and scene objects with blank art.
/// </summary>
public static class Stadium
{
    // India are players 1-11, Australia 21-31; the last four of each side bowl (in place of the data files' squads).
    public static void LoadTeams(GameManager game)
    {
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();   // the data manager has loaded its files
        string players = "{";
        string teams = "{";
        foreach (var side in new[] { new { Nation = "India", First = 1 }, new { Nation = "Australia", First = 21 } })
        {
            List<string> ids = new List<string>();
            for (int i = 0; i < 11; i++)
            {
                int id = side.First + i;
                ids.Add(id.ToString());
                players += "\"" + id + "\":{\"Name\":\"P" + id + "\",\"Nation\":\"" + side.Nation + "\",\"PlayerType\":\""
                    + (i < 7 ? "Batsman" : "Bowler") + "\",\"Batting Style\":\"RightHand\",\"BowlingStyle\":\"RightArmPace\","
                    + "\"Actual_BattingRating\":\"50\",\"Actual_BowlingRating\":\"50\",\"BattingParam3\":\"0\",\"BowlingParam3\":\"0\","
                    + "\"Jersy No\":\"" + id + "\",\"Condition\":\"FREE\",\"Name_Hindi\":\"\"},";
            }
            teams += "\"" + side.Nation + "\":\"" + string.Join("-", ids) + "\",";
        }
        game.PlayerProperties = JSONNode.Parse(players.TrimEnd(',') + "}");
        game.TeamInfo = JSONNode.Parse(teams.TrimEnd(',') + "}");
    }

    public static MyPlayer Player(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<AIController>().enabled = false;
        MyPlayer player = go.AddComponent<MyPlayer>();
        player.enabled = false;
        return player;
    }

    public static Button Btn(string name)
    {
        return new GameObject(name).AddComponent<Button>();
    }

    public static void Bowl(int runs, WicketType wicket = WicketType.None, BallType type = BallType.Valid, int extras = 0)
    {
        SessionManager s = SessionManager.Instance;
        BallData ball = new BallData();
        ball.SetBallData(s.ActiveBowlerID, type, false);
        ball.SetBattingData(s.ActiveBatsmanID, Vector3.zero, Vector3.zero, 1f);
        ball.SetScoreInfo(runs, extras);
        ball.SetWicketsInfo(wicket, wicket == WicketType.None ? -1 : s.ActiveBatsmanID);
        EventManager.Instance.QueueEvent(new BallCompleted(ball));
        GameWorld.Frames(1);
    }

    /// <summary>What the toss's OnTossSelected hands SessionManager: the batting side, its openers, the first bowler.</summary>
    public static void StartInnings(Nation batting)
    {
        SessionManager s = SessionManager.Instance;
        s.SetBattingTeam(batting);
        List<int> batsmen = s.GetAvailablePlayers(SessionType.Batting);
        s.SetActiveBatsmanIDs(batsmen[0], batsmen[1]);
        s.SetActiveBowlerID(s.GetAvailablePlayers(SessionType.Bowling)[0]);
        if (s.IsSecondSession())
        {
            s.StartSecondSession();
        }
    }

    /// <summary>
    /// The stadium's GameMechanics with the parts its Awake looks up (the bowling marker, the ball with its movement, PlayerStats),
    /// disabled (its Start and Update drive art and animation) and its object not yet active: it wakes when the
    /// caller activates it.
    /// </summary>
    public static GameMechanics Mechanics()
    {
        new GameObject("BowlingMarker");
        GameObject mechanics = new GameObject("GameMechanics");
        mechanics.SetActive(false);
        GameMechanics gm = mechanics.AddComponent<GameMechanics>();
        gm.enabled = false;
        gm.bowlingBallObj = new GameObject("Ball");
        gm._ballMovementScriptObj = gm.bowlingBallObj.AddComponent<BallMovement>();
        gm._ballMovementScriptObj.enabled = false;
        gm.timerModeElements = new GameObject[0];
        Child(mechanics, "PlayerStats").AddComponent<PlayerStats>();
        return gm;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static GameObject At(GameObject parent, string name, Vector3 pos)
    {
        GameObject child = Child(parent, name);
        child.transform.position = pos;
        return child;
    }

    public static MyPlayer AddPlayer(GameObject parent, string name, Vector3 pos)
    {
        GameObject go = At(parent, name, pos);
        go.AddComponent<Animator>();
        go.AddComponent<AIController>();
        MyPlayer player = go.AddComponent<MyPlayer>();
        player.Faces = new[] { Child(go, "Face0"), Child(go, "Face1") };
        player.Faces[1].AddComponent<MeshRenderer>();
        player.bats = new GameObject[0];
        player.body = Child(go, "Body");
        player.body.AddComponent<SkinnedMeshRenderer>();
        // A serialized [Serializable] field is never null in a scene: an empty record until a player is assigned.
        typeof(MyPlayer).GetField("_playerData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, new DataManager.PlayerData());
        return player;
    }

    public static Texture[] Blank(int count)
    {
        Texture[] textures = new Texture[count];
        for (int i = 0; i < count; i++) textures[i] = new Texture2D(8, 8, TextureFormat.RGBA32, false);
        return textures;
    }

    /// <summary>The Tournament menu screen with its sub-screens, as the menu scene holds it.</summary>
    public static Tournament TournamentScreen()
    {
        GameObject go = new GameObject("Tournaments");
        go.SetActive(false);
        Child(go, "DummyButton(DontDelete)").AddComponent<Button>();
        Child(go, "TeamSelection_Next").AddComponent<Button>();
        Tournament screen = go.AddComponent<Tournament>();
        screen.modeSelection = Child(go, "Modes");
        screen.TournamentSelection = Child(go, "TournamentSelection");
        Child(screen.TournamentSelection, "Header").AddComponent<Text>();
        screen.overSelection = Child(go, "OverSelectionTournament");
        screen.TeamSelection = Enumerable.Range(0, 5).Select(i => Child(go, "TeamSelection" + i)).ToArray();
        foreach (GameObject t in screen.TeamSelection) Child(t, "UserTeamSelection");
        screen.TeamSelectionRewardsScreen = Child(go, "Rewards");
        screen.LeagueList = Child(go, "LeagueList");
        screen.iplScreen = Child(go, "Description");
        foreach (string name in new[] { "titleTxt", "contentTxt", "contentTxt2", "contentTxt3" }) Child(screen.iplScreen, name).AddComponent<Text>();
        Child(Child(screen.iplScreen, "ChooseIPLTeam"), "Text").AddComponent<Text>();
        go.SetActive(true);
        return screen;
    }

    /// <summary>The game-over screen of the stadium, its parts named as the screen looks them up, shown when the match ends.</summary>
    public static GameComplete GameOverScreen()
    {
        GameObject go = new GameObject("GameOver");
        go.SetActive(false);
        foreach (string name in new[] { "TitleBG", "InfoTextBG", "CoinsHolder" }) Child(Child(go, name), "Text").AddComponent<Text>();
        foreach (string name in new[] { "Coins_Txt", "RewardTXT" }) Child(go, name).AddComponent<Text>();
        Child(go, "Flag").AddComponent<Image>();
        GameObject stars = Child(go, "Stars");
        for (int i = 1; i <= 3; i++) Child(stars, "Star" + i).AddComponent<Toggle>();
        foreach (string name in new[] { "StorePanel", "ContestPointsSummary", "SpecialButtons", "WorldCupImg", "GalrotroCoins" }) Child(go, name);
        foreach (string name in new[] { "Retry", "ClaimReward", "Menu", "Next", "ReMatch", "HighScores", "BtnShare" }) Child(go, name).AddComponent<Button>();
        GameComplete screen = go.AddComponent<GameComplete>();
        go.SetActive(true);
        return screen;
    }

    // The pitch as the stadium lays it out: the bowler runs in from low z toward the batsman at high z, the full-length
    // marker nearer the batsman than the short-length one (the order AIController's length bands and the marker drag read).
    /// <summary>A ball bowled on off stump that the striker hits, as it reaches him, in the given direction.</summary>
    public static BallMovement HitAtTheCrease(SwipeDirection direction, float elevation, float batSpeed)
    {
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9.3f, 0f, 5f);
        gm.ReleaseTheBall(new Vector3(-10f, 2f, -12f));
        BallMovement ball = gm._ballMovementScriptObj;
        for (int i = 0; i < 60 && ball.transform.position.z < BattingStumps.z - 0.5f; i++) GameWorld.Frames(1);
        InGameManager.Instance.PreviousDirection = direction;
        ball.AngleOfElevationFromBat = elevation;
        ball.BatSpeed = batSpeed;
        ball.ChangeBallState(BallMovement.BallState.BAT_HIT);
        return ball;
    }

    public static readonly Vector3 BattingStumps = new Vector3(-9f, 0f, 10f);
    public static readonly Vector3 BowlingStumps = new Vector3(-9f, 0f, -10f);
    public static readonly Vector3 FullLength = new Vector3(-9f, 0f, 7f);
    public static readonly Vector3 ShortLength = new Vector3(-9f, 0f, 2f);

    /// <summary>
    /// The stadium as the scene holds it for a two-over exhibition match, India against Australia (LoadTeams' squads,
    /// or the shipped ones): the pitch markers, SceneData's face and number textures and one kit per team (blank
    /// placeholders of the scene's art), GameMechanics on the batting stumps' line with the grid of bat contact cells
    /// (laid out for a right-hander) under its GridFollowBatsman, both stumps, the match ball and the shots each cell
    /// allows, the players with faces and bodies and the given fielders, the camera manager (with one rig of each kind
    /// if asked), the HUD with its overlay, the given parts on the overlay and on the HUD, the input and scoring managers.
    /// Returns the HUD's overlay.
    /// </summary>
    public static HUDController MatchStadium(bool shippedSquads = false, bool cameraRig = false, Component onOverlay = null, Component onHud = null, Vector3[] fielders = null)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.Exibition;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        game.numberOfOvers = 2;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();     // the shipped squads
        if (!shippedSquads) LoadTeams(game);

        GameObject stadium = new GameObject("Stadium");
        stadium.SetActive(false);
        GameObject marker = At(stadium, "BowlingMarker", (FullLength + ShortLength) / 2f);
        Child(marker, "MarkerMesh").AddComponent<MeshRenderer>();
        Child(marker, "TutorialMarker");
        marker.AddComponent<BowlingMarker>();
        At(stadium, "ShortLength", ShortLength);
        At(stadium, "FullLength", FullLength);
        At(stadium, "BowlingStumps", BowlingStumps);
        Child(stadium, "BattingBroadcastCam");
        Child(stadium, "BattingTimingSlider").AddComponent<Slider>();
        Child(stadium, "Target");
        Child(stadium, "UIScreenManager").AddComponent<UIScreenManager>();
        Child(stadium, "EventSystem").AddComponent<EventSystem>();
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
            kit.Update();                                        // the inspector names the kit after its team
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
        gm.bowlingBallObj.SetActive(false);                      // the match ball waits, hidden, for a delivery
        gm.fakeBall = Child(mechanics, "FakeBall");
        gm.fakeBall.AddComponent<MeshRenderer>();
        Child(mechanics, "PlayerStats").AddComponent<PlayerStats>();
        Child(mechanics, "ThirdUmpire_Hoarding");
        GameObject cells = Child(mechanics, "BallPositions");
        gm.gridPosList = new List<Transform>();
        foreach (float y in new[] { 1.0f, 0.6f, 0.2f })          // SHORT, GOOD, FULL rows at the batting crease
            foreach (float x in new[] { -9.3f, -9f, -8.7f })     // off, middle, leg for a right-hander
                gm.gridPosList.Add(At(cells, "Cell", new Vector3(x, y, BattingStumps.z)).transform);
        cells.AddComponent<GridFollowBatsman>();
        At(mechanics, "pfWickets", BattingStumps).AddComponent<Stumps>();
        At(mechanics, "pfBowlingWickets", BowlingStumps).AddComponent<Stumps>();
        PlayableShots shots = mechanics.AddComponent<PlayableShots>();
        shots.gridsList = new List<Grid>();                      // the shots each cell allows, as set in the inspector
        for (int i = 0; i < 9; i++) shots.gridsList.Add(new Grid { playableDirs = new List<SwipeDirection> { SwipeDirection.Up, SwipeDirection.Right } });

        GameObject players = Child(stadium, "PlayerManagement");
        players.AddComponent<PlayerManagement>();
        AddPlayer(players, "Batsman", BattingStumps + new Vector3(0.5f, 0f, 0f));
        AddPlayer(players, "Bowler", Vector3.zero);
        AddPlayer(players, "Keeper", BattingStumps + new Vector3(0f, 0f, 8f));
        AddPlayer(players, "Runner", Vector3.zero);
        for (int i = 0; fielders != null && i < fielders.Length; i++) AddPlayer(players, "Fielder" + i, fielders[i]).tag = "Fielder";
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;
        GameObject cameras = Child(stadium, "Cameras");
        if (cameraRig) foreach (CameraID id in System.Enum.GetValues(typeof(CameraID))) Child(cameras, id.ToString()).AddComponent<GameCamera>().camType = id;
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
        overlay.transform.Find("PowershotDescription").gameObject.SetActive(false);   // a page shown on demand
        Child(overlay, "HelpTxt").AddComponent<Text>();
        Child(overlay, "TapArea").AddComponent<Image>();
        overlay.AddComponent<Image>();
        HUDController hudController = overlay.AddComponent<HUDController>();
        overlay.AddComponent<HUDControllerTutorial>();
        Child(overlay, "FieldersMap").AddComponent<FieldersSetupUI>().gameObject.SetActive(false);   // shown while the user sets a field
        Child(hud, "ScoreDisplay").AddComponent<ScoreDisplay>();
        if (onOverlay != null) onOverlay.transform.SetParent(overlay.transform, false);
        if (onHud != null) onHud.transform.SetParent(hud.transform, false);
        Child(stadium, "InputManager").AddComponent<InputManager>();
        Child(stadium, "ScoreManager").AddComponent<ScoreManager>();

        stadium.SetActive(true);
        GameWorld.Add<InGameManager>();
        GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
        return hudController;
    }

    /// <summary>The scoring stadium of an exhibition match, India against Australia, of the given overs.</summary>
    public static SessionManager ExhibitionMatch(int overs)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.Exibition;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        game.numberOfOvers = overs;
        LoadTeams(game);
        return ScoringStadium();
    }

    /// <summary>
    /// The stadium's scoring objects, as the scene holds them, for the teams already set, with the HUD holding the given
    /// texts. GameMechanics, PlayerManagement and the players wake (their references are what scoring reads) but stay
    /// disabled: their Start/Update drive art and animation that the stand-in does not have.
    /// </summary>
    public static SessionManager ScoringStadium(params string[] hudTexts)
    {
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();   // the data manager has loaded its files
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = new Sprite[40];
        new GameObject("AudioManager").AddComponent<AudioManager>();
        GameObject mechanics = Mechanics().gameObject;
        GameObject players = new GameObject("PlayerManagement");
        players.SetActive(false);
        PlayerManagement pm = players.AddComponent<PlayerManagement>();
        pm.enabled = false;
        // What its Start leaves when no fielder is tagged (the rest of Start places players through art).
        typeof(PlayerManagement).GetField("_fielders", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pm, new MyPlayer[0]);
        foreach (string name in new[] { "Batsman", "Bowler", "Keeper", "Runner" }) Player(players.transform, name);
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;
        mechanics.SetActive(true);
        players.SetActive(true);
        GameObject hud = new GameObject("HUD");
        foreach (string name in hudTexts) Child(hud, name).AddComponent<Text>();
        hud.AddComponent<HUD>();
        GameWorld.Add<InGameManager>().gameObject.AddComponent<Commentator>();
        SessionManager sessions = GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
        return sessions;
    }
}
