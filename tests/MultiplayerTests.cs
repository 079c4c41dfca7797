/*
 * Drives the multiplayer flow end to end in one process. A player id is created on the id screen.
 * Two MatchMakers sign into the lobby: the game's own, and a second one on an "Opponent" object.
 * One player invites the other, and the invitation is accepted or rejected through the mail box.
 * The two NetworkEventManagers then exchange ids, teams, readiness, chat and the toss. Every test
 * starts from NewWorld, and most reach a started match through StartMatch, which calls SignIn,
 * JoinRequest, RespondToRequest, StartClient and OnStartGame in that order; nothing advances
 * between steps except the frames each test runs.
 */
using System;
using System.Linq;
using Privador;
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Multiplayer: the player id, match making on the SmartFox lobby (another player or the bot), the match events the
/// two NetworkEventManagers exchange, chat and the mail box.
/// </summary>
public class MultiplayerTests
{
    /// <summary>
    /// Called first by every test, directly or through StartMatch, so each one runs
    /// GameWorld.NewStart followed by SfsServer.Reset before signing anyone in.
    /// </summary>
    static void NewWorld()
    {
        GameWorld.NewStart();
        SfsServer.Reset();
    }

    /// <summary>
    /// Creates a named object under parent, with worldPositionStays false so the child keeps its
    /// local transform values; the tests later look these children up by name.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// The Email, UID and ErrorTxt children exist before UniqueIDCreationUI is added, and one frame
    /// then runs before any click.
    /// </summary>
    static UniqueIDCreationUI BuildIdScreen()
    {
        GameObject screen = new GameObject("UniqueIDCreation");
        Child(screen, "Email").AddComponent<InputField>();
        Child(screen, "UID").AddComponent<InputField>();
        Child(screen, "ErrorTxt").AddComponent<Text>();
        UniqueIDCreationUI ui = screen.AddComponent<UniqueIDCreationUI>();
        GameWorld.Frames(1);
        return ui;
    }

    /// <summary>
    /// Returns the ErrorTxt text, which carries the outcome message on success as well, as the
    /// expected "Your ID striker is created" shows.
    /// </summary>
    static string CreateId(UniqueIDCreationUI ui, string email, string uid)
    {
        Find<InputField>(ui.gameObject, "Email").text = email;
        Find<InputField>(ui.gameObject, "UID").text = uid;
        ui.OnClickCreateButton();
        GameWorld.Frames(3);
        return Find<Text>(ui.gameObject, "ErrorTxt").text;
    }

    /// <summary>
    /// Looks up the named descendant of root with GlobalHelper.FindChildGameObject and returns its
    /// T component.
    /// </summary>
    static T Find<T>(GameObject root, string name) where T : Component
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true).GetComponent<T>();
    }

    [Fact]
    public void APlayerIdCreatedOnTheServerIsKeptAndNamesThePlayerInTheLobby()
    {
        NewWorld();
        UniqueIDCreationUI ui = BuildIdScreen();
        Assert.Equal("Your ID striker is created", CreateId(ui, "me@example.com", "striker"));

        // After Restart, HasUID shows the id outlived the restart; driven from MMLOGIN, the
        // MatchMaker must reach MMPING within three frames with the created uid as its display
        // name and a non-empty server id.
        GameWorld.Restart();
        Assert.True(MultiplayerUIDManager.Instance.HasUID);
        MatchMaker matcher = MatchMaker.Instance;
        matcher.SetCurrentState(MatchMaker.MMState.MMLOGIN);
        GameWorld.Frames(3);
        Assert.Equal(MatchMaker.MMState.MMPING, matcher.currentState);
        Assert.Equal("striker", matcher.MyDetails.displayName);
        Assert.NotEqual(string.Empty, matcher.MyDetails.serverId);
    }

    /// <summary>
    /// Signs a player in under a login name and waits until the MatchMaker is in the lobby. The game's own player
    /// uses the game's MatchMaker and NetworkEventManager; another player in this process has them on its own object.
    /// </summary>
    internal static MatchMaker SignIn(string loginName, bool other)
    {
        MatchMaker matcher = MatchMaker.Instance;
        if (other)
        {
            // The other device's objects: a scene load on this device must not take them away.
            GameObject go = new GameObject("Opponent");
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<NetworkEventManager>();
            matcher = go.AddComponent<MatchMaker>();
        }
        else
        {
            // Only touches Instance so the game's own NetworkEventManager exists before the login;
            // the ToString result is unused.
            NetworkEventManager.Instance.ToString();
        }
        // One frame lets the newly added components start before the login is driven.
        GameWorld.Frames(1);
        // Both players in this process share the facebookId preference, so each sign-in sets it
        // right before its own OnLoginSuccessful; the lobby then lists the other player under that
        // same name.
        PlayerPrefs.SetString("facebookId", loginName);
        matcher.OnLoginSuccessful();
        GameWorld.Frames(3);
        Assert.Equal(MatchMaker.MMState.MMPING, matcher.currentState);
        return matcher;
    }

    static int Id(MatchMaker matcher)
    {
        // Server ids are held as strings in MyDetails, but JoinRequest and RespondToRequest take
        // ints, so int.Parse throws on an id that is not a number.
        return int.Parse(matcher.MyDetails.serverId);
    }

    /// <summary>The mail box screen as the menu holds it, with its row template.</summary>
    static MailBoxUI BuildMailBox()
    {
        // The row template and the screen are both built inactive and switched on only once their
        // named children and playerTemplate are in place; the 20 frames let MailBoxUI produce the
        // rows the tests find by the sender's server id.
        GameObject template = new GameObject("Row");
        template.SetActive(false);
        Child(template, "Name").AddComponent<Text>();
        Child(Child(template, "Rejected"), "Label").AddComponent<Text>();
        foreach (string name in new[] { "Accept", "Reject", "SendBtn" })
        {
            Child(template, name).AddComponent<Button>();
        }
        template.SetActive(true);
        GameObject screen = new GameObject("MailBox");
        screen.SetActive(false);
        Child(screen, "Content");
        Child(screen, "myId").AddComponent<Text>();
        MailBoxUI mailBox = screen.AddComponent<MailBoxUI>();
        mailBox.playerTemplate = template;
        screen.SetActive(true);
        GameWorld.Frames(20);
        return mailBox;
    }

    [Fact]
    public void AnInvitationAcceptedFromTheMailBoxMatchesTheTwoPlayers()
    {
        NewWorld();
        MatchMaker me = SignIn("me", false);
        MatchMaker other = SignIn("other", true);
        bool listed = false;
        // GetGlobalList answers through its callback; a list of just "other" shows the signed-in
        // player is left out of its own list.
        me.GetGlobalList(ok => listed = ok);
        Assert.True(listed);
        Assert.Equal(new[] { "other" }, me.UsersList.Select(u => u.facebookId));

        // After two frames the invitation appears in my mail box as a row named by the sender's
        // server id, with both Accept and Reject shown.
        other.JoinRequest(Id(me));
        GameWorld.Frames(2);
        MailBoxUI mailBox = BuildMailBox();
        GameObject row = GlobalHelper.FindChildGameObject(mailBox.transform, other.MyDetails.serverId, true);
        Assert.Equal("Player has sent an invitation", Find<Text>(row, "Name").text);
        Assert.True(Find<Button>(row, "Accept").gameObject.activeSelf);
        Assert.True(Find<Button>(row, "Reject").gameObject.activeSelf);

        // Accepting moves both sides to STARTGAME, each holding the other's details as
        // Opponentdetails.
        mailBox.OnClick(Find<Button>(row, "Accept"));
        GameWorld.Frames(2);
        Assert.Equal(MatchMaker.MMState.STARTGAME, me.currentState);
        Assert.Equal(MatchMaker.MMState.STARTGAME, other.currentState);
        Assert.Equal(other.MyDetails.serverId, me.Opponentdetails.serverId);
        Assert.Equal(me.MyDetails.serverId, other.Opponentdetails.serverId);
        Assert.Equal("me", other.Opponentdetails.facebookId);
    }

    /// <summary>
    /// A new start with two players matched by an accepted invitation, with their match started as MultiplayerUI
    /// starts it.
    /// </summary>
    internal static NetworkEventManager[] StartMatch()
    {
        NewWorld();
        MatchMaker me = SignIn("me", false);
        MatchMaker other = SignIn("other", true);
        // Follows the accept test's path, but answers through RespondToRequest directly with no
        // mail box screen.
        other.JoinRequest(Id(me));
        GameWorld.Frames(2);
        me.RespondToRequest(Id(other), true);
        GameWorld.Frames(2);
        NetworkEventManager mine = NetworkEventManager.Instance;
        NetworkEventManager theirs = other.GetComponent<NetworkEventManager>();
        // Each side opens its client to its opponent's server id, and both must succeed before
        // OnStartGame is called on either.
        Assert.True(mine.StartClient(me.Opponentdetails.serverId));
        Assert.True(theirs.StartClient(other.Opponentdetails.serverId));
        me.OnStartGame();
        other.OnStartGame();
        return new[] { mine, theirs };
    }

    [Fact]
    public void TwoMatchedPlayersSwapIdsAndTeamsThenTakeOppositeRolesAndLoadTheSameGround()
    {
        NetworkEventManager[] sides = StartMatch();
        NetworkEventManager mine = sides[0], theirs = sides[1];
        // Only my side picks the stadium. Within 40 frames both sides must reach PLAYERS, with
        // each SfsClient naming the other's login as its remote id. My side holds 11 opponent
        // players, and theirs holds my Custom team.
        mine.SetRandomStadium();
        GameWorld.Frames(40);
        Assert.Equal(NetworkEventManager.NetEvent.PLAYERS, mine.CurentEvent);
        Assert.Equal(NetworkEventManager.NetEvent.PLAYERS, theirs.CurentEvent);
        Assert.Equal("other", mine.GetComponent<SfsClient>().RemoteUniqueId);
        Assert.Equal("me", theirs.GetComponent<SfsClient>().RemoteUniqueId);
        Assert.Equal(DataManager.Instance.GetPlayerIDsInTeam(Privador.GameConsts.Enums.Nation.Custom, true), theirs.OtherPlayers);
        Assert.Equal(11, mine.OtherPlayers.Count);

        // OnlinePlayersUI's Play: one player is ready first, the other a moment later.
        mine.SetUserReady();
        GameWorld.Frames(10);
        theirs.SetUserReady();
        // Polls one frame at a time, for at most 30 frames, until their side reaches LOADING, then
        // records the scene it set.
        for (int i = 0; i < 30 && theirs.CurentEvent != NetworkEventManager.NetEvent.LOADING; i++)
        {
            GameWorld.Frames(1);
        }
        Assert.Equal(NetworkEventManager.NetEvent.LOADING, theirs.CurentEvent);
        var theirGround = GameManager.Instance.SceneToLoad;
        // GameManager is shared by both sides here, so the check is that my later LOADING leaves
        // SceneToLoad as their side set it; isServer summing to 1 means exactly one side took the
        // server role.
        GameWorld.Frames(30);
        Assert.Equal(NetworkEventManager.NetEvent.LOADING, mine.CurentEvent);
        Assert.Equal(1, mine.isServer + theirs.isServer);
        Assert.Equal(theirGround, GameManager.Instance.SceneToLoad);
    }

    [Fact]
    public void AChatMessageReachesTheOpponentWithItsSeparatorsIntact()
    {
        NetworkEventManager[] sides = StartMatch();
        GameWorld.Frames(5);
        // The text holds an underscore and a #, which must arrive unchanged; Single throws unless
        // exactly one message arrived, and that message names the sender by my server id.
        sides[0].SendPrivateMessage("well_played #1");
        GameWorld.Frames(2);
        ChatMessenger.PrivateMessage received = sides[1].GetMessenger().GetMessages().Single();
        Assert.Equal("well_played #1", received.message);
        Assert.Equal(Id(MatchMaker.Instance), received.user);
    }

    [Fact]
    public void WithNobodyAcceptingThePlayerIsMatchedWithTheBotWhoSendsATeam()
    {
        NewWorld();
        MatchMaker me = SignIn("me", false);
        // With a null list callback, a ping and automatic requests, nobody answers. The frame
        // count treats botWaitTime as seconds at 30 frames each, plus 5 frames, so a botWaitTime
        // of 2 waits 65 frames.
        me.GetGlobalList(null);
        me.PingServer();
        me.StartAutoSendRequest();
        GameWorld.Frames((int)(me.botWaitTime * 30) + 5);
        Assert.Equal(MatchMaker.MMState.STARTGAME, me.currentState);
        Assert.True(me.IsBot());

        NetworkEventManager network = NetworkEventManager.Instance;
        Assert.True(network.StartClient(me.Opponentdetails.serverId));
        me.OnStartGame();
        GameWorld.Frames(30);
        Assert.Equal(NetworkEventManager.NetEvent.PLAYERS, network.CurentEvent);
        Assert.Equal(BotClient.BOT_USER, network.GetComponent<SfsClient>().RemoteUniqueId);
        Assert.Equal(11, network.OtherPlayers.Count);
        // The bot's team name must start with the first three characters of its display name and a
        // space; Substring throws if that name is shorter than three.
        Assert.StartsWith(me.Opponentdetails.displayName.Substring(0, 3) + " ", network.OtherTeamName);
    }

    [Fact]
    public void ARejectedInvitationIsMarkedOnTheSendersSideAndStartsNothing()
    {
        NewWorld();
        MatchMaker me = SignIn("me", false);
        MatchMaker other = SignIn("other", true);
        other.JoinRequest(Id(me));
        GameWorld.Frames(2);
        MailBoxUI mailBox = BuildMailBox();
        GameObject row = GlobalHelper.FindChildGameObject(mailBox.transform, other.MyDetails.serverId, true);

        mailBox.OnClick(Find<Button>(row, "Reject"));
        GameWorld.Frames(2);
        // Rejecting marks the sender's only sent entry REJECT, and both players stay at MMPING;
        // Single throws if more than one request was sent.
        Assert.Equal(MatchMaker.UserState.REJECT, other.SentDetails.Single().userState);
        Assert.Equal(MatchMaker.MMState.MMPING, me.currentState);
        Assert.Equal(MatchMaker.MMState.MMPING, other.currentState);
    }

    [Fact]
    public void AfterTheTossBothSidesAgreeWhoWonWhoBatsAndWhoBowls()
    {
        NetworkEventManager[] sides = StartMatch();
        // sides[1] is the Opponent object's manager, which this test makes the toss winner.
        NetworkEventManager loser = sides[0], winner = sides[1];
        GameManager.Instance.GameMode = Privador.GameConsts.Enums.GameMode.MultiPlayer;
        GameWorld.Frames(40);

        // TossUI on each device: the winner calls the toss right and chooses to bowl; the other side (the client
        // of the ready handshake) waits for the toss result.
        winner.SetTossVariable(true);
        // The winner calls right, waits in BATBALLWAIT and chooses to bowl (false). The loser is
        // set to isServer 0 before moving to TOSSSELCTED, then gets up to 60 frames to reach
        // WAIT_FOR_TURN.
        winner.SetEventState(NetworkEventManager.NetEvent.BATBALLWAIT);
        winner.SetBattingDecision(false);
        loser.isServer = 0;
        loser.SetEventState(NetworkEventManager.NetEvent.TOSSSELCTED);
        for (int i = 0; i < 60 && loser.CurentEvent != NetworkEventManager.NetEvent.WAIT_FOR_TURN; i++)
        {
            GameWorld.Frames(1);
        }
        Assert.False(loser.IsTossWon());
        Assert.Equal(NetworkEventManager.NetEvent.WAIT_FOR_TURN, loser.CurentEvent);
        Assert.False(winner.isBatting);
        Assert.True(loser.isBatting);
    }
}
