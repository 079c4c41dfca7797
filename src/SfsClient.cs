using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.Events;
using Privador;

/// <summary>
/// SmartFox side of a multiplayer match, on the NetworkEventManager object. It logs in with the player's unique id,
/// waits in the zone's lobby room and passes "TYPE#data#index" packets to the opponent as private messages. Packets
/// starting with "MM_" are match making messages and go to the MatchMaker. With the bot as opponent, packets go to
/// the BotClient, which answers through addMessageToQueue.
/// </summary>
public class SfsClient : IClient
{
    public const string LobbyRoom = "Lobby";

    /// <summary>
    /// Server address; the SmartFox layer may point it elsewhere (GAME_SFS_HOST in this build).
    /// </summary>
    public string host = string.Empty;
    public int port = 9933;

    private SmartFox smartFox;
    private UnityAction<bool> initCallback;
    private bool isRoomJoined;
    private BotClient bot;
    private readonly Queue<string> messageQueue = new Queue<string>();

    /// <summary>
    /// One zone per game build, named after the build's game type.
    /// </summary>
    public static string ZoneName
    {
        get { return GameManager.Instance.ProjectSettings.gameType.ToString(); }
    }

    /// <summary>
    /// The MatchMaker on this object if it has one (a second player in one process), else the game's.
    /// </summary>
    private MatchMaker Matcher
    {
        get
        {
            MatchMaker matcher = GetComponent<MatchMaker>();
            return matcher != null ? matcher : MatchMaker.Instance;
        }
    }

    public override bool IsRoomSucces()
    {
        return isRoomJoined && smartFox != null && smartFox.IsConnected;
    }

    public override void CreateClient(string userId)
    {
        Close();
        uniqueId = userId;
        smartFox = new SmartFox();
        smartFox.ThreadSafeMode = true;
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnFailure);
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnFailure);
        smartFox.AddEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessage);
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
    }

    /// <summary>
    /// Connects, logs in and joins the lobby; the callback hears once whether all of it worked.
    /// </summary>
    public override void Initialize(UnityAction<bool> callback)
    {
        initCallback = callback;
        if (smartFox == null)
        {
            Answer(false);
            return;
        }
        ConfigData cfg = new ConfigData();
        cfg.Host = host;
        cfg.Port = port;
        cfg.UdpPort = port;
        cfg.Zone = ZoneName;
        smartFox.Connect(cfg);
    }

    /// <summary>
    /// remoteId is the opponent's server id, or BotClient.BOT_USER for the bot. Fails when that user is not in the
    /// lobby.
    /// </summary>
    public override bool StartClient(string remoteId)
    {
        messageQueue.Clear();
        bot = null;
        opponetId = -1;
        if (!IsRoomSucces())
        {
            return false;
        }
        if (remoteId == BotClient.BOT_USER)
        {
            bot = Matcher.Bot ?? new BotClient();
            opponetId = BotClient.BOT_ID;
            return true;
        }
        int id;
        if (!int.TryParse(remoteId, out id) || smartFox.LastJoinedRoom.GetUserById(id) == null)
        {
            return false;
        }
        opponetId = id;
        return true;
    }

    public override void StopClient()
    {
        messageQueue.Clear();
        bot = null;
        opponetId = -1;
        remoteUniqueId = string.Empty;
    }

    public override void SetRemoteID(string ipaddress)
    {
        remoteUniqueId = ipaddress;
    }

    public override void Send(string message)
    {
        if (bot != null)
        {
            string type;
            string data;
            int index;
            Parse(message, out type, out data, out index);
            bot.OnMessageReceived(type, data, index);
        }
        else if (opponetId >= 0)
        {
            SendTo(opponetId, message);
        }
    }

    public void SendTo(int userId, string message)
    {
        if (IsRoomSucces())
        {
            smartFox.Send(new PrivateMessageRequest(message, userId));
        }
    }

    /// <summary>
    /// The lobby's users other than this player.
    /// </summary>
    public List<User> GetLobbyUsers()
    {
        List<User> list = new List<User>();
        if (IsRoomSucces())
        {
            list = smartFox.LastJoinedRoom.UserList;
            list.RemoveAll(u => u.IsItMe);
        }
        return list;
    }

    public User GetLobbyUser(int userId)
    {
        return IsRoomSucces() ? smartFox.LastJoinedRoom.GetUserById(userId) : null;
    }

    public void Ping()
    {
        if (IsRoomSucces())
        {
            smartFox.Send(new ExtensionRequest("PING", new Sfs2X.Entities.Data.SFSObject()));
        }
    }

    public override void Close()
    {
        StopClient();
        isRoomJoined = false;
        sfsId = -1;
        if (smartFox != null)
        {
            SmartFox old = smartFox;
            smartFox = null;
            old.Disconnect();
        }
    }

    public override bool IsConnecting()
    {
        return smartFox != null && (smartFox.IsConnecting || smartFox.IsConnected);
    }

    /// <summary>
    /// Connected to the opponent: the bot is always there, a player while still in the lobby.
    /// </summary>
    public override bool IsConnected()
    {
        if (bot != null)
        {
            return IsRoomSucces();
        }
        return IsRoomSucces() && opponetId >= 0 && smartFox.LastJoinedRoom.GetUserById(opponetId) != null;
    }

    public void addMessageToQueue(string message)
    {
        messageQueue.Enqueue(message);
    }

    public override void Update()
    {
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
        if (bot != null)
        {
            bot.Update();
        }
        NetworkEventManager manager = GetComponent<NetworkEventManager>();
        if (manager == null)
        {
            manager = NetworkEventManager.Instance;
        }
        while (messageQueue.Count > 0)
        {
            string type;
            string data;
            int index;
            Parse(messageQueue.Dequeue(), out type, out data, out index);
            manager.OnMessageReceived(type, data, index);
        }
    }

    /// <summary>
    /// "TYPE#data#index": a missing data is empty, a missing or bad index is -1.
    /// </summary>
    private static void Parse(string message, out string type, out string data, out int index)
    {
        string[] parts = message.Split('#');
        type = parts[0];
        data = parts.Length > 1 ? parts[1] : string.Empty;
        if (parts.Length < 3 || !int.TryParse(parts[2], out index))
        {
            index = -1;
        }
    }

    private void Answer(bool success)
    {
        UnityAction<bool> callback = initCallback;
        initCallback = null;
        if (callback != null)
        {
            callback(success);
        }
    }

    private void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            smartFox.Send(new LoginRequest(uniqueId, string.Empty, ZoneName, null));
        }
        else
        {
            Answer(false);
        }
    }

    private void OnConnectionLost(BaseEvent evt)
    {
        isRoomJoined = false;
        sfsId = -1;
        Answer(false);
    }

    /// <summary>
    /// The player's details go up as user variables, so the others can list and show this player.
    /// </summary>
    private void OnLogin(BaseEvent evt)
    {
        sfsId = smartFox.MySelf.Id;
        MatchMaker.UserDetails me = Matcher.MyDetails;
        List<UserVariable> vars = new List<UserVariable>();
        vars.Add(new SFSUserVariable("displayName", me.displayName ?? string.Empty));
        vars.Add(new SFSUserVariable("facebookId", me.facebookId ?? string.Empty));
        vars.Add(new SFSUserVariable("profilePicData", me.profilePicData ?? string.Empty));
        smartFox.Send(new SetUserVariablesRequest(vars));
        smartFox.Send(new JoinRoomRequest(LobbyRoom));
    }

    private void OnFailure(BaseEvent evt)
    {
        Debug.Log("SfsClient: " + evt.Params["errorMessage"]);
        Answer(false);
    }

    private void OnRoomJoin(BaseEvent evt)
    {
        isRoomJoined = true;
        Answer(true);
    }

    private void OnUserExitRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        if (Matcher)
        {
            Matcher.OnUserLeft(user.Id);
        }
    }

    private void OnPrivateMessage(BaseEvent evt)
    {
        User sender = (User)evt.Params["sender"];
        string message = (string)evt.Params["message"];
        if (sender.IsItMe || message == null)
        {
            return;
        }
        if (message.StartsWith("MM_"))
        {
            Matcher.OnMatchMessage(sender, message);
        }
        else if (sender.Id == opponetId)
        {
            addMessageToQueue(message);
        }
    }

    private void OnDestroy()
    {
        Close();
    }
}
