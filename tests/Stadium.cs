using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of a stadium's match that several tests set up alike: two teams' data, players, a bowled ball as
/// GameMechanics reports it, the start of an innings as the toss hands it over, and scene objects with blank art.
/// </summary>
public static class Stadium
{
    // India are players 1-11, Australia 21-31; the last four of each side bowl.
    public static void LoadTeams(GameManager game)
    {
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
    /// The stadium's GameMechanics with the parts its Awake looks up (the bowling marker, the ball, PlayerStats),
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

    /// <summary>The stadium's scoring objects, as the scene holds them (see MatchTests), for the teams already set.</summary>
    public static SessionManager ScoringStadium()
    {
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();   // the data manager has loaded its files
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = new Sprite[40];
        GameObject mechanics = Mechanics().gameObject;
        GameObject players = new GameObject("PlayerManagement");
        players.SetActive(false);
        players.AddComponent<PlayerManagement>().enabled = false;
        foreach (string name in new[] { "Batsman", "Bowler", "Keeper", "Runner" })
        {
            GameObject p = Child(players, name);
            p.AddComponent<AIController>().enabled = false;
            p.AddComponent<MyPlayer>().enabled = false;
        }
        Child(players, "Umpire").AddComponent<Umpire>().enabled = false;
        mechanics.SetActive(true);
        players.SetActive(true);
        GameWorld.Add<InGameManager>().gameObject.AddComponent<Commentator>();
        SessionManager sessions = GameWorld.Add<SessionManager>();
        GameWorld.Frames(1);
        return sessions;
    }
}
