using System.Collections.Generic;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;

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
}
