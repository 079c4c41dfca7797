using System;
using System.Collections.Generic;
using UnityEngine;
using MeldeLia;
using Sfs2X.Entities;

/// <summary>
/// Finds an opponent for a multiplayer match. After a sign-in (Facebook, Google or a multiplayer id) the player goes
/// on the SmartFox lobby through the NetworkEventManager's SfsClient; invitations go to other players as "MM_"
/// private messages. In the global view requests go out on their own to random players and, when nobody accepts in
/// time, the player is matched with the bot.
/// </summary>
public class MatchMaker : SingleTon<MatchMaker>
{
    /// <summary>
    /// The states up to SMARTFOXCONNECTION need no server connection; MultiplayerUI relies on this order.
    /// </summary>
    public enum MMState
    {
        MMLOGIN,
        MMLOGINFAILED,
        MMREGISTER,
        MMQUICKREGISTER,
        SMARTFOXCONNECTION,
        MMPING,
        MMFRIENDS,
        MMGLOBAL,
        USEROCCUPIED,
        REQUESTFAILED,
        STARTGAME,
        PLAYGAME,
        MMNETWORKERROR
    }

    /// <summary>
    /// A received request is ACCEPT while it can still be accepted; REJECT marks a refused request or a player gone
    /// offline.
    /// </summary>
    public enum UserState
    {
        NONE,
        ACCEPT,
        REJECT
    }

    [Serializable]
    public class UserDetails
    {
        public string displayName = string.Empty;
        public string facebookId = string.Empty;
        public string serverId = string.Empty;
        public string profilePicData = string.Empty;
        public UserState userState = UserState.NONE;
    }

    private const string INVITE = "MM_INVITE";
    private const string ACCEPT = "MM_ACCEPT";
    private const string REJECT = "MM_REJECT";
    private const string BUSY = "MM_BUSY";

    // Seconds between automatic requests, and before the bot is taken when nobody accepted.
    public float autoRequestInterval = 4f;
    public float botWaitTime = 15f;

    public MMState currentState = MMState.MMLOGIN;
    public UserDetails MyDetails = new UserDetails();
    public UserDetails Opponentdetails;
    public List<UserDetails> UsersList = new List<UserDetails>();
    public List<UserDetails> ReceivedDetails = new List<UserDetails>();
    public List<UserDetails> SentDetails = new List<UserDetails>();
    public bool AllowRandowUser;
    public bool IsLoading;
    public Texture2D profilePic;

    private bool isSignedIn;
    private bool isAutoSending;
    private float autoTimer;
    private float autoWaitTimer;
    private BotClient bot;

    public BotClient Bot
    {
        get { return bot; }
    }

    private void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    /// <summary>
    /// The network components on this object if it has them (a second player in one process), else the game's.
    /// </summary>
    private NetworkEventManager Network
    {
        get
        {
            NetworkEventManager manager = GetComponent<NetworkEventManager>();
            return manager != null ? manager : NetworkEventManager.Instance;
        }
    }

    private SfsClient Client
    {
        get { return Network.GetComponent<SfsClient>(); }
    }

    public void SetCurrentState(MMState state)
    {
        currentState = state;
        switch (state)
        {
            case MMState.MMLOGIN:
                if (isSignedIn || IsSignedInElsewhere())
                {
                    SetCurrentState(MultiplayerUIDManager.Instance.HasUID ? MMState.MMQUICKREGISTER : MMState.MMREGISTER);
                }
                else
                {
                    SetCurrentState(MMState.MMLOGINFAILED);
                }
                break;
            case MMState.MMREGISTER:
            case MMState.MMQUICKREGISTER:
                Register();
                SetCurrentState(MMState.SMARTFOXCONNECTION);
                break;
            case MMState.SMARTFOXCONNECTION:
                Connect();
                break;
            case MMState.MMNETWORKERROR:
                IsLoading = false;
                isAutoSending = false;
                break;
            case MMState.USEROCCUPIED:
            case MMState.REQUESTFAILED:
                IsLoading = false;
                break;
        }
    }

    public void RetryCurrentState()
    {
        switch (currentState)
        {
            case MMState.MMNETWORKERROR:
                SetCurrentState(MMState.SMARTFOXCONNECTION);
                break;
            case MMState.MMLOGINFAILED:
                SetCurrentState(MMState.MMLOGIN);
                break;
            case MMState.USEROCCUPIED:
            case MMState.REQUESTFAILED:
                SetCurrentState(MMState.MMPING);
                break;
            default:
                SetCurrentState(currentState);
                break;
        }
    }

    public void OnLoginSuccessful()
    {
        isSignedIn = true;
        SetCurrentState(MMState.MMLOGIN);
    }

    /// <summary>
    /// Back to a fresh search: lists, opponent and automatic requests are dropped.
    /// </summary>
    public void Reset()
    {
        UsersList.Clear();
        SentDetails.Clear();
        ReceivedDetails.RemoveAll(u => u.userState == UserState.REJECT);
        Opponentdetails = null;
        bot = null;
        isAutoSending = false;
        IsLoading = false;
    }

    public bool IsBot()
    {
        return Opponentdetails != null && Opponentdetails.serverId == BotClient.BOT_USER;
    }

    public void GetFriendsList(Action<bool> callback)
    {
        FetchUsers(MMState.MMFRIENDS, callback);
    }

    public void GetGlobalList(Action<bool> callback)
    {
        FetchUsers(MMState.MMGLOBAL, callback);
    }

    /// <summary>
    /// The server keeps no friend lists: both lists hold the players now in the lobby.
    /// </summary>
    private void FetchUsers(MMState state, Action<bool> callback)
    {
        SetCurrentState(state);
        UsersList.Clear();
        SfsClient client = Client;
        bool success = client != null && client.IsRoomSucces();
        if (success)
        {
            foreach (User user in client.GetLobbyUsers())
            {
                UsersList.Add(ToDetails(user));
            }
        }
        if (callback != null)
        {
            callback(success);
        }
    }

    /// <summary>
    /// Keeps the connection alive, and ends a list fetch by going back to waiting for answers.
    /// </summary>
    public void PingServer()
    {
        SfsClient client = Client;
        if (client != null)
        {
            client.Ping();
        }
        if (currentState == MMState.MMFRIENDS || currentState == MMState.MMGLOBAL)
        {
            SetCurrentState(MMState.MMPING);
        }
    }

    public void StartAutoSendRequest()
    {
        isAutoSending = true;
        autoTimer = autoRequestInterval;
        autoWaitTimer = 0f;
        IsLoading = true;
    }

    /// <summary>
    /// Invites the player with this server id.
    /// </summary>
    public void JoinRequest(int id)
    {
        SendRequest(id, false);
    }

    private bool SendRequest(int id, bool isRandom)
    {
        SfsClient client = Client;
        User user = client != null ? client.GetLobbyUser(id) : null;
        if (user == null || user.IsItMe)
        {
            if (!isRandom)
            {
                SetCurrentState(MMState.REQUESTFAILED);
            }
            return false;
        }
        UserDetails details = SentDetails.Find(u => u.serverId == id.ToString());
        if (details == null)
        {
            details = ToDetails(user);
            SentDetails.Add(details);
        }
        details.userState = UserState.NONE;
        client.SendTo(id, INVITE + "#" + (isRandom ? 1 : 0));
        return true;
    }

    public void RespondToRequest(int id, bool accept)
    {
        UserDetails details = ReceivedDetails.Find(u => u.serverId == id.ToString());
        SfsClient client = Client;
        if (details == null || client == null)
        {
            SetCurrentState(MMState.REQUESTFAILED);
            return;
        }
        if (!accept)
        {
            details.userState = UserState.REJECT;
            client.SendTo(id, REJECT);
            return;
        }
        if (client.GetLobbyUser(id) == null)
        {
            details.userState = UserState.REJECT;
            SetCurrentState(MMState.REQUESTFAILED);
            return;
        }
        client.SendTo(id, ACCEPT);
        ReceivedDetails.Remove(details);
        StartGameWith(details);
    }

    public void OnStartGame()
    {
        isAutoSending = false;
        IsLoading = false;
        SetCurrentState(MMState.PLAYGAME);
    }

    public void ClearRequests()
    {
        ReceivedDetails.Clear();
        SentDetails.Clear();
        isAutoSending = false;
    }

    /// <summary>
    /// Invitations from before a match (or before coming back to the menu) are answered or stale: sent ones are
    /// dropped, received ones are kept only while they can still be accepted.
    /// </summary>
    public void ResetPreviousInvitations()
    {
        SentDetails.Clear();
        ReceivedDetails.RemoveAll(u => u.userState != UserState.ACCEPT);
    }

    /// <summary>
    /// data is a base64 PNG/JPG picture; null when there is none or it can't be read.
    /// </summary>
    public Sprite CreateDisplayPic(Vector2 pivot, string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }
        byte[] bytes;
        try
        {
            bytes = Convert.FromBase64String(data);
        }
        catch (FormatException)
        {
            return null;
        }
        Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        if (bytes.Length == 0)
        {
            return null;
        }
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot);
    }

    /// <summary>
    /// Called by SfsClient for every "MM_" private message.
    /// </summary>
    public void OnMatchMessage(User sender, string message)
    {
        string[] parts = message.Split('#');
        string id = sender.Id.ToString();
        SfsClient client = Client;
        // Two players who invited each other at once are already matched by whichever invite was accepted first.
        if (IsBusy() && Opponentdetails != null && Opponentdetails.serverId == id && (parts[0] == INVITE || parts[0] == ACCEPT))
        {
            SentDetails.RemoveAll(u => u.serverId == id);
            return;
        }
        switch (parts[0])
        {
            case INVITE:
                if (IsBusy())
                {
                    client.SendTo(sender.Id, BUSY);
                    break;
                }
                UserDetails received = ReceivedDetails.Find(u => u.serverId == id);
                if (received == null)
                {
                    received = ToDetails(sender);
                    ReceivedDetails.Add(received);
                }
                received.userState = UserState.ACCEPT;
                // A random request is taken at once by a player who is also looking for a random opponent.
                if (parts.Length > 1 && parts[1] == "1" && AllowRandowUser && currentState == MMState.MMPING)
                {
                    RespondToRequest(sender.Id, true);
                }
                break;
            case ACCEPT:
                UserDetails sent = SentDetails.Find(u => u.serverId == id && u.userState != UserState.REJECT);
                if (sent == null || IsBusy())
                {
                    client.SendTo(sender.Id, BUSY);
                    break;
                }
                SentDetails.Remove(sent);
                StartGameWith(sent);
                break;
            case REJECT:
                UserDetails rejected = SentDetails.Find(u => u.serverId == id);
                if (rejected != null)
                {
                    rejected.userState = UserState.REJECT;
                }
                break;
            case BUSY:
                UserDetails busy = SentDetails.Find(u => u.serverId == id);
                if (busy != null)
                {
                    busy.userState = UserState.REJECT;
                }
                if (Opponentdetails != null && Opponentdetails.serverId == id)
                {
                    Network.StopClient(false);
                    Opponentdetails = null;
                    SetCurrentState(MMState.USEROCCUPIED);
                }
                break;
        }
    }

    /// <summary>
    /// Called by SfsClient when a player leaves the lobby: that player's requests can no longer be answered.
    /// </summary>
    public void OnUserLeft(int userId)
    {
        string id = userId.ToString();
        ReceivedDetails.RemoveAll(u => u.serverId == id);
        foreach (UserDetails user in UsersList)
        {
            if (user.serverId == id)
            {
                user.userState = UserState.REJECT;
            }
        }
    }

    private void Update()
    {
        // The login screen waits for a sign-in made elsewhere (a multiplayer id created, Google...).
        if (currentState == MMState.MMLOGINFAILED && IsSignedInElsewhere())
        {
            SetCurrentState(MMState.MMLOGIN);
        }
        if (!isAutoSending || currentState != MMState.MMPING)
        {
            return;
        }
        autoTimer += Time.deltaTime;
        autoWaitTimer += Time.deltaTime;
        if (autoWaitTimer > botWaitTime)
        {
            isAutoSending = false;
            bot = new BotClient();
            Opponentdetails = bot.GetUser();
            IsLoading = false;
            SetCurrentState(MMState.STARTGAME);
            return;
        }
        if (autoTimer >= autoRequestInterval)
        {
            autoTimer = 0f;
            List<UserDetails> candidates = UsersList.FindAll(u => u.userState != UserState.REJECT && !SentDetails.Exists(s => s.serverId == u.serverId));
            if (candidates.Count > 0)
            {
                int id;
                UserDetails pick = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                if (int.TryParse(pick.serverId, out id) && !SendRequest(id, true))
                {
                    pick.userState = UserState.REJECT;
                }
            }
        }
    }

    private bool IsBusy()
    {
        return currentState == MMState.STARTGAME || currentState == MMState.PLAYGAME;
    }

    private void StartGameWith(UserDetails opponent)
    {
        bot = null;
        isAutoSending = false;
        IsLoading = false;
        opponent.userState = UserState.NONE;
        Opponentdetails = opponent;
        SetCurrentState(MMState.STARTGAME);
    }

    private bool IsSignedInElsewhere()
    {
        if (MultiplayerUIDManager.Instance.HasUID)
        {
            return true;
        }
        if (PrivadorFb.GetInstance() != null && PrivadorFb.GetInstance().IsLoggedIn())
        {
            return true;
        }
        return PrivadorGPGS.GetInstance() != null && PrivadorGPGS.GetInstance().isLoggedIn();
    }

    /// <summary>
    /// The player's name: the multiplayer id, else the Google name, else "Player". The facebook id (else the Google
    /// id, else the device id) is the login name on the server.
    /// </summary>
    private void Register()
    {
        PrivadorGPGS gpgs = PrivadorGPGS.GetInstance();
        bool google = gpgs != null && gpgs.isLoggedIn();
        string fbId = PlayerPrefs.GetString("facebookId", string.Empty);

        MyDetails.displayName = MultiplayerUIDManager.Instance.HasUID ? MultiplayerUIDManager.Instance.UID
            : (google && !string.IsNullOrEmpty(gpgs.GetUserDisplayName()) ? gpgs.GetUserDisplayName() : "Player");
        MyDetails.facebookId = !string.IsNullOrEmpty(fbId) ? fbId
            : (google && !string.IsNullOrEmpty(gpgs.GetUserId()) ? gpgs.GetUserId() : SystemInfo.deviceUniqueIdentifier);
        MyDetails.serverId = string.Empty;
    }

    /// <summary>
    /// The server id is the SmartFox user id, known once the client is in the lobby.
    /// </summary>
    private void Connect()
    {
        IsLoading = true;
        Network.CreateSocket(MyDetails.facebookId, (success) =>
        {
            IsLoading = false;
            if (success)
            {
                MyDetails.serverId = Client.MyChatId.ToString();
                SetCurrentState(MMState.MMPING);
            }
            else
            {
                SetCurrentState(MMState.MMNETWORKERROR);
            }
        });
    }

    private UserDetails ToDetails(User user)
    {
        UserDetails details = new UserDetails();
        details.serverId = user.Id.ToString();
        details.displayName = Variable(user, "displayName", user.Name);
        details.facebookId = Variable(user, "facebookId", user.Name);
        details.profilePicData = Variable(user, "profilePicData", string.Empty);
        return details;
    }

    private static string Variable(User user, string name, string fallback)
    {
        return user.ContainsVariable(name) ? user.GetVariable(name).GetStringValue() : fallback;
    }
}
