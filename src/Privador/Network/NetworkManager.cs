/*
 * Connects the game to its server through a network layer and re-raises that layer's events. Start
 * picks the SmartFox layer, subscribes to its callbacks, fills in server details by game type and
 * then connects. For Ralvozo, each connection callback triggers a login, and the login reply
 * decides isGuest before OnLoginSuccess fires. Request stores one callback per message name, and
 * OnMessageRecived runs that callback once when a message of that name arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Privador.Network
{
    public class NetworkManager : SingleTon<NetworkManager>
    {
        /// <summary>
        /// Connection settings, all kept as strings. They are filled in Start according to the
        /// project's game type.
        /// </summary>
        public class ServerInfo
        {
            public string IpAddress { get; set; }
            public string Tcp_Port { get; set; }
            public string Udp_Port { get; set; }
            public string ZoneName { get; set; }
        }

        public ServerInfo serverDetails;
        /// <summary>
        /// Written only in OnServerLogin, so it keeps its default until the first successful login.
        /// </summary>
        public bool isGuest { get; private set; }
        public bool isLoaded { get; private set; }
        private INetworkLayer _networkLayer;

        /// <summary>
        /// Pending reply callbacks keyed by message name, with at most one per name. It is created
        /// in Start, so Request and OnMessageRecived need Start to have run first.
        /// </summary>
        private Dictionary<string, Action<MessageSyntax>> requestsList;

        //smartFox TimerMode Keys
        public string contestInfo = "CONTEST_INFO";

        public string contestWinners = "CONTEST_WINNERS";
        public string contestJoin = "CONTEST_JOIN";
        public string contestLeaderboard = "CONTEST_LEADERBOARD";
        public string contestSubmitScore = "CONTEST_SUBMIT_SCORE";
        public string checkUnclaimedRewards = "CHECK_UNCLAIMED_REWARD";
        public string claimReward = "CLAIM_REWARD";

        /// <summary>
        /// Chooses the SmartFox layer in Start and the SmartFox guest-name check in OnServerLogin.
        /// </summary>
        private bool IsServerSmartFox = true;

        public event Action<bool> OnConnected;

        public event Action<string> OnConnectionLost;

        public event Action<MessageSyntax> OnLoginSuccess;

        public event Action<string> OnLoginError;

        public event Action OnLogout;

        private void Start()
        {
            DoNotDestroyOnLoad = true;
            if (IsServerSmartFox)
            {
                _networkLayer = PrivadorSmartFox.Instance;
            }

            requestsList = new Dictionary<string, Action<MessageSyntax>>();

            // Must come after _networkLayer is assigned, because it subscribes to that layer's
            // callbacks.
            RegisterEvents();
            serverDetails = new ServerInfo();
            # region DYNAMIC CONNECTION DETAILS

            // Only the Ralvozo and MSD game types fill in these details. Any other type leaves
            // every ServerInfo property null.
            if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                serverDetails.IpAddress = "203.0.113.10";
                serverDetails.Tcp_Port = "9933";
                serverDetails.Udp_Port = "9933";
                serverDetails.ZoneName = "Ralvozo";
            }
            else if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.MSD)
            {
                serverDetails.IpAddress = "203.0.113.10";

                serverDetails.Tcp_Port = "9933";
                serverDetails.Udp_Port = "9933";
                serverDetails.ZoneName = "MSD";
            }

            # endregion DYNAMIC CONNECTION DETAILS

            isLoaded = true;
            // Connecting after RegisterEvents lets the connection callback reach
            // OnServerConnection, which triggers the Ralvozo login.
            ConnectServer();
        }

        /// <summary>
        /// Returns false only when the device reports no network at all. It says nothing about
        /// whether the server can be reached.
        /// </summary>
        public static bool IsNetAvailable()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }
            return true;
        }

        public bool IsConnected
        {
            // Guards against a missing layer. IsLoggedIn below has no such guard.
            get { return _networkLayer != null ? _networkLayer.IsConnected : false; }
        }

        public bool IsLoggedIn
        {
            get
            {
                return _networkLayer.IsLoggedIn;
            }
        }

        public void ConnectServer()
        {
            _networkLayer.ConnectServer();
        }

        /// <summary>
        /// For Ralvozo, a given loginData is sent with its username set to the device id. Without
        /// loginData, a stored "facebookId" is used, falling back to the device id. Other game
        /// types pass loginData on unchanged, including null.
        /// </summary>
        public void Login(MessageSyntax loginData)
        {
            //Login for Ralvozo Game
            if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                // When loginData is supplied, this new "Login" message is replaced by it and never
                // sent.
                MessageSyntax MessageToSend = new MessageSyntax("Login");
                if (loginData != null)
                {
                    MessageToSend = loginData;

                    //Add Username
                    MessageToSend.PutString("username", SystemInfo.deviceUniqueIdentifier);
                }
                else
                {
                    string fbId = PlayerPrefs.GetString("facebookId", null);
                    // A missing key returns the null default, and both null and an empty id fall
                    // back to the device id.
                    if (fbId != null && fbId.Length > 0)
                    {
                        MessageToSend.PutString("username", fbId);
                    }
                    else
                    {
                        MessageToSend.PutString("username", SystemInfo.deviceUniqueIdentifier);
                    }
                }

                _networkLayer.Login(MessageToSend);
            }
            else
            {
                _networkLayer.Login(loginData);
            }
        }

        /// <summary>
        /// When not connected this only connects. Login follows from OnServerConnection, and only
        /// for Ralvozo.
        /// </summary>
        public void AttemptLogin()
        {
            if (IsConnected)
            {
                Login(null);
            }
            else
            {
                ConnectServer();
            }
        }

        public void Logout()
        {
            _networkLayer.Logout();
        }

        public void Disconnect()
        {
            _networkLayer.DisconnectServer();
        }

        public void Request(MessageSyntax msg, Action<MessageSyntax> callback)
        {
            // While not logged in, the request is dropped and its callback is never called.
            if (!IsLoggedIn)
            {
                return;
            }

            if (!requestsList.ContainsKey(msg.MessageName))
            {
                requestsList.Add(msg.MessageName, callback);
            }
            else
            {
                // On a duplicate name, the first callback is kept and the message is still sent.
                // The reply for that name then goes to the first caller's callback.
                Debug.LogError("NetworkManager - Requested call " + msg.MessageName + "is already in queue");
            }

            _networkLayer.Request(msg);
        }

        public void OnMessageRecived(MessageSyntax msg)
        {
            if (requestsList.ContainsKey(msg.MessageName) && null != requestsList[msg.MessageName])
            {
                // The callback runs before its entry is removed, so each stored callback runs at
                // most once. Messages with no stored entry are ignored.
                requestsList[msg.MessageName](msg);
                requestsList.Remove(msg.MessageName);
            }
        }

        private void RegisterEvents()
        {
            _networkLayer.OnConnection_Callback += OnServerConnection;
            _networkLayer.OnConnectionLost_Callback += OnServerConnectionLost;
            _networkLayer.OnLoginSuccess_Callback += OnServerLogin;
            _networkLayer.OnLoginError_Callback += OnServerLoginError;
            // OnLogout is raised only when something has subscribed to it.
            _networkLayer.OnLogout_Callback += () =>
            {
                if (OnLogout != null)
                    OnLogout();
            };
        }

        private void OnServerConnection(bool isConnected)
        {
            // Ralvozo logs in on every connection callback, whatever the value of isConnected.
            if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                Login(null);
            }

            if (OnConnected != null)
                OnConnected(isConnected);
        }

        private void OnServerConnectionLost(string reason)
        {
            if (OnConnectionLost != null)
                OnConnectionLost(reason);
        }

        /// Login
        private void OnServerLogin(MessageSyntax msg)
        {
            if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                // For Ralvozo, a login reply with a "name" key means a named account. Without
                // that key the user is a guest.
                if (msg.HasKey("name"))
                {
                    isGuest = false;
                }
                else
                {
                    isGuest = true;
                }
            }
            else
            {
                if (IsServerSmartFox)
                {
                    // For other game types on SmartFox, a login name starting with "Guest_" marks
                    // a guest. For example, "Guest_42" gives true.
                    isGuest = msg.GetString("$FS_NEW_LOGIN_NAME").StartsWith("Guest_");
                }
            }

            // Raised after isGuest is updated, so handlers see the new value.
            if (OnLoginSuccess != null)
                OnLoginSuccess(msg);
        }

        /// LoginError
        private void OnServerLoginError(string error)
        {
            // Expects a numeric error code, since int.Parse throws on anything else. Code 2 is not
            // logged, but every parsed code is still passed on to OnLoginError.
            if (int.Parse(error) == 2)
            {
            }
            else
            {
                Debug.LogError("Login Error: " + error);
            }

            if (OnLoginError != null)
                OnLoginError(error);
        }
    }
}
