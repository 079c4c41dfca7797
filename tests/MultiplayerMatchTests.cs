using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Privador;
using Privador.GameConsts.Enums;
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

/// <summary>
/// Multiplayer, the match itself: the ball-by-ball events the two NetworkEventManagers exchange and the score they
/// lead to, match requests between Facebook friends, and the contest high scores.
/// </summary>
public class MultiplayerMatchTests
{
    static T Find<T>(GameObject root, string name) where T : Component
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true).GetComponent<T>();
    }

    /// <summary>
    /// A new start with two players matched by an accepted invitation, their match started and their teams swapped.
    /// </summary>
    static NetworkEventManager[] StartNetworkMatch()
    {
        NetworkEventManager[] sides = MultiplayerTests.StartMatch();
        GameWorld.Frames(40);
        Assert.Equal(NetworkEventManager.NetEvent.PLAYERS, sides[0].CurentEvent);
        return sides;
    }

    /// <summary>
    /// The stadium's scoring objects on this device, as the scene holds them, for the teams and overs the match's
    /// loading (LoadRealTimeLevel) sets; one over an innings here.
    /// </summary>
    static SessionManager BuildStadium()
    {
        GameManager game = GameManager.Instance;
        game.GameMode = GameMode.MultiPlayer;
        game.TeamA = Nation.Custom;
        game.TeamB = Nation.Dhoni11;
        game.numberOfOvers = 1;
        return ScoringStadium();
    }

    static void WaitFor(NetworkEventManager side, NetworkEventManager.NetEvent state)
    {
        for (int i = 0; i < 30 && side.CurentEvent != state; i++)
        {
            GameWorld.Frames(1);
        }
        Assert.Equal(state, side.CurentEvent);
    }

    /// <summary>
    /// One ball: the bowling side (mine) picks its speed and the bowler runs in; the batting side (theirs) hears the
    /// bowling attributes, plays the ball on its device and posts the result; the bowling side ends the ball with
    /// that result and both wait for the next turn.
    /// </summary>
    static void PlayBall(NetworkEventManager bowling, NetworkEventManager batting, int runs, WicketType wicket = WicketType.None,
        BallType type = BallType.Valid, int extras = 0, bool resent = false)
    {
        SessionManager s = SessionManager.Instance;
        bowling.OnSpeedSelected(0.5f);
        PlayerManagement.Instance.currentBowler.currentPlayerAction = MyPlayer.PlayerAction.PA_Bowling;
        // The batting side asks for the bowling attributes and, with the bowler running in, starts its turn. (On
        // its device that moves its own state to BATTING; it names its manager through SingleTon, which in this
        // process is the bowling side's, so the states are not asserted here.)
        for (int i = 0; i < 10 && batting.BowlingAtrribs.speed != 0.5f; i++)
        {
            GameWorld.Frames(1);
        }
        Assert.Equal(0.5f, batting.BowlingAtrribs.speed);

        // The batting device's GameMechanics works out the ball and posts it; the bowling device knows nothing of it.
        BallData ball = new BallData();
        ball.SetBallData(s.ActiveBowlerID, type, false);
        ball.SetBattingData(s.ActiveBatsmanID, Vector3.zero, Vector3.zero, 1f);
        ball.SetScoreInfo(runs, extras);
        ball.SetWicketsInfo(wicket, wicket == WicketType.None ? -1 : s.ActiveBatsmanID);
        GameMechanics.Instance._ballData = ball;
        batting.PostBallData();
        GameMechanics.Instance._ballData = new BallData();
        for (int i = 0; i < 10 && !bowling.IsBallDataDone; i++)
        {
            GameWorld.Frames(1);
        }
        Assert.True(bowling.IsBallDataDone);
        Assert.Equal(runs, GameMechanics.Instance._ballData.ScoreInfo.PlayerScored);

        // The bowling device's GameMechanics scores the ball it was sent; a resend of the result (as a slow link makes)
        // arriving before the turn ends must not score it again. Then each device's InGameStateImp ends the ball.
        bowling.BowlingSideRaiseData();
        if (resent)
        {
            batting.PostBallData();
            GameWorld.Frames(2);
        }
        bowling.OnTurnCompletedEvent();
        batting.OnTurnCompletedEvent();
        PlayerManagement.Instance.currentBowler.currentPlayerAction = MyPlayer.PlayerAction.PA_BowlingIdle;
        WaitFor(bowling, NetworkEventManager.NetEvent.TAPTOCONTINUE);
        WaitFor(batting, NetworkEventManager.NetEvent.TAPTOCONTINUE);
    }

    [Fact]
    public void TheBattingSidesBallResultsSentOverTheNetworkMakeTheBowlingSidesScoreThenBothSeeTheGameOver()
    {
        NetworkEventManager[] sides = StartNetworkMatch();
        NetworkEventManager mine = sides[0], theirs = sides[1];
        SessionManager s = BuildStadium();

        // After the toss the opponent bats: this device bowls at the opponent's team.
        mine.isBatting = false;
        theirs.isBatting = true;
        mine.SetEventState(NetworkEventManager.NetEvent.TAPTOCONTINUE);
        theirs.SetEventState(NetworkEventManager.NetEvent.TAPTOCONTINUE);
        s.SetBattingTeam(Nation.Dhoni11);
        List<int> batsmen = s.GetAvailablePlayers(SessionType.Batting);
        Assert.Equal(mine.OtherPlayers, batsmen);
        s.SetActiveBatsmanIDs(batsmen[0], batsmen[1]);
        s.SetActiveBowlerID(s.GetAvailablePlayers(SessionType.Bowling)[0]);

        PlayBall(mine, theirs, 4);
        PlayBall(mine, theirs, 0, type: BallType.Wide, extras: 1);
        PlayBall(mine, theirs, 6, resent: true);
        Assert.Equal(11, s.GetCurrentBattingTeamScore());
        Assert.Equal("0.2", s.GetTotalOversBowled());
        PlayBall(mine, theirs, 0, WicketType.Bowled);
        Assert.Equal(1, s.GetBattingTeamWicketsFallenCount());
        PlayBall(mine, theirs, 1);
        PlayBall(mine, theirs, 0);
        PlayBall(mine, theirs, 2);
        Assert.Equal(14, s.GetCurrentBattingTeamScore());
        Assert.Equal("1.0", s.GetTotalOversBowled());
        Assert.True(s.IsSecondSession());
        Assert.Equal(15, s.GetTargetScore());

        // At the match's end each device's GameComplete screen reports it: the batting side GAMECOMPLETE, the
        // other GAMEOVER; the batting side asks until the other confirms, and both end on GAMEOVER.
        theirs.SetEventState(NetworkEventManager.NetEvent.GAMECOMPLETE);
        mine.SetEventState(NetworkEventManager.NetEvent.GAMEOVER);
        WaitFor(theirs, NetworkEventManager.NetEvent.GAMEOVER);
        Assert.Equal(NetworkEventManager.NetEvent.GAMEOVER, mine.CurentEvent);
    }

    [Fact]
    public void WhenTheOpponentLeavesMidMatchThisSideIsDisconnected()
    {
        NetworkEventManager[] sides = StartNetworkMatch();
        // The opponent's pause menu takes it back to the main menu, which stops its client.
        sides[1].StopClient(true);
        WaitFor(sides[0], NetworkEventManager.NetEvent.DISCONNECTED);
        Assert.False(sides[0].GetComponent<SfsClient>().IsRoomSucces());
    }

    /// <summary>The challenges screen as the menu holds it, with the request row prefab's parts.</summary>
    static MPRequestsUI BuildRequestsScreen()
    {
        GameObject row = (GameObject)Resources.Load("UI/MP_Request_Element");
        foreach (string text in new[] { "InviteeName", "InviteDescription" })
        {
            if (row.transform.Find(text) == null) Child(row, text).AddComponent<Text>();
        }
        foreach (string button in new[] { "ACCEPT", "REJECT" })
        {
            if (row.transform.Find(button) == null) Child(row, button).AddComponent<Button>();
        }
        GameObject go = new GameObject("MPRequests");
        go.SetActive(false);
        MPRequestsUI screen = go.AddComponent<MPRequestsUI>();
        Child(go, "Play").AddComponent<Button>();
        screen.pendingRequestContentHolder = Child(go, "Content");
        screen.pendingRequestContentHolder.SetActive(false);
        foreach (var field in new[] { "ShowRequests", "FbLoginIcon", "Logout", "LoginAnimationObject", "ChallengeRequestText",
            "LoginMultiplayer", "MultiplayerMode" })
        {
            typeof(MPRequestsUI).GetField(field).SetValue(screen, Child(go, field));
        }
        screen.BattingTogglePrefab = Child(go, "Batting").AddComponent<Toggle>();
        screen.BowlingTogglePrefab = Child(go, "Bowling").AddComponent<Toggle>();
        go.SetActive(true);
        return screen;
    }

    [Fact]
    public void AChallengeSentToAFriendIsListedOnTheFriendsScreenAndAcceptingItAnswersTheSender()
    {
        GameWorld.NewStart();
        string sender = "s" + System.Guid.NewGuid().ToString("N"), friend = "f" + System.Guid.NewGuid().ToString("N");
        // The sender's device: a challenge to the friend.
        FB.LogInTestUser(sender, "Sam");
        Privador.Plugins.FBManager.Instance.AppRequest("Challenge", "Beat 100 in 10 balls",
            MultiplayerRequest.ConvertToJSON("ScoreRuns", 100, 10, 0, 0, 0, 0), friend);

        // The friend's device, logged in: the screen fetches the pending requests once.
        FB.LogInTestUser(friend, "Fay");
        MPRequestsUI screen = BuildRequestsScreen();
        GameWorld.Frames(2);
        MultiplayerRequest request = MultiplayerManager.Instance.AvailableRequests.Single();
        Assert.Equal(sender, request.fromID);
        GameObject row = screen.pendingRequestContentHolder.transform.GetChild(0).gameObject;
        Assert.Equal("Sam", Find<Text>(row, "InviteeName").text);
        Assert.Equal("Beat 100 in 10 balls", Find<Text>(row, "InviteDescription").text);
        Assert.False(screen.ChallengeRequestText.activeSelf);

        Find<Button>(row, "ACCEPT").onClick.Invoke();
        FB.LogInTestUser(sender, "Sam");
        MultiplayerManager.Instance.GetPendingRequests();
        MultiplayerRequest answer = MultiplayerManager.Instance.AvailableRequests.Single();
        Assert.Equal(friend, answer.fromID);
        Assert.Equal("ACK", answer.message);
        // The Facebook account lives for the whole process, as the SDK does on a device: sign it out for the next test.
        FB.LogInTestUser(null, null);
        FB.LogOut();
    }

    [Fact]
    public void PlayOnTheChallengesScreenStartsTheMatchInStadiumA()
    {
        GameWorld.NewStart();
        Program.Run(300);
        MPRequestsUI screen = BuildRequestsScreen();
        int before = Program.ScenesReached.Count;
        Find<Button>(screen.gameObject, "Play").onClick.Invoke();
        GameWorld.Frames(30);
        Assert.Contains(Program.ScenesReached.Skip(before + 1).First(), new[] { "InGameStadiumA_DAY", "InGameStadiumA_NIGHT" });
    }

    /// <summary>The contest score board screen as the stadium holds it: eleven rows and the two tabs.</summary>
    static ContestHighScoresUI BuildContestScreen()
    {
        GameObject go = new GameObject("ContestHighScores");
        go.SetActive(false);
        for (int i = 0; i < 11; i++)
        {
            GameObject row = Child(go, "user" + i);
            foreach (string text in new[] { "Item0", "Item1", "RANK" }) Child(row, text).AddComponent<Text>();
        }
        Child(go, "DAILY").AddComponent<Toggle>();
        Child(go, "AllTime").AddComponent<Toggle>();
        ContestHighScoresUI screen = go.AddComponent<ContestHighScoresUI>();
        go.SetActive(true);
        return screen;
    }

    static string[] Row(ContestHighScoresUI screen, int index)
    {
        GameObject row = GlobalHelper.FindChildGameObject(screen.transform, "user" + index, true);
        return new[] { "RANK", "Item0", "Item1" }.Select(n => Find<Text>(row, n).text).ToArray();
    }

    [Fact]
    public void ContestScoresSubmittedAfterMatchesAreListedBestFirstWithThePlayersOwnRowInRed()
    {
        GameWorld.NewStart();
        GameObject manager = new GameObject("InGameManager");
        CustomScores scores = manager.AddComponent<CustomScores>();
        manager.AddComponent<InGameManager>();
        GameWorld.Frames(1);
        Assert.Same(scores, InGameManager.Instance.ContestScores);
        // GameComplete submits each contest match's score.
        InGameManager.Instance.ContestScores.SubmitScore(40, "ann", "Ann");
        InGameManager.Instance.ContestScores.SubmitScore(70, "bob", "Bob");
        InGameManager.Instance.ContestScores.SubmitScore(30, "me", "Me");
        InGameManager.Instance.ContestScores.SubmitScore(55, "me", "Me");

        ContestHighScoresUI screen = BuildContestScreen();
        Assert.Equal(new[] { "1", "bob", "70" }, Row(screen, 0));
        Assert.Equal(new[] { "2", "me", "55" }, Row(screen, 1));
        Assert.Equal(new[] { "3", "ann", "40" }, Row(screen, 2));
        Assert.Equal(new[] { "", "", "" }, Row(screen, 3));
        Assert.Equal(Color.red, Find<Text>(GlobalHelper.FindChildGameObject(screen.transform, "user1", true), "Item0").color);
        Assert.Equal(Color.white, Find<Text>(GlobalHelper.FindChildGameObject(screen.transform, "user0", true), "Item0").color);

        Toggle allTime = Find<Toggle>(screen.gameObject, "AllTime");
        screen.OnValueChange(allTime, true);
        Assert.Equal(new[] { "2", "me", "55" }, Row(screen, 1));
    }
}
