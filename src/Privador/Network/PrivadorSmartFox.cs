/*
 * Wraps a SmartFox client in a singleton that implements INetworkLayer. InitServer creates the
 * client. ConnectServer registers the listeners and connects using the host, port and zone from
 * NetworkManager's server details. Login, Request and Logout then send requests over that
 * connection. Because the client runs in thread-safe mode, its events fire only when Update calls
 * ProcessEvents, so every SFS callback here runs on the Unity main thread. A successful connection
 * starts a ping coroutine, and login, logout and connection loss update IsLoggedIn before raising
 * the public callback events. Outgoing MessageSyntax is converted to SFSObject, and extension
 * responses are converted back and handed to NetworkManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;

namespace Privador.Network
{
    public class PrivadorSmartFox : SingleTon<PrivadorSmartFox> , INetworkLayer
    {

        /// <summary>
        /// Null until InitServer runs, and set back to null by DisconnectServer and ResetServer.
        /// Login, Logout and Request use it without a null check, so InitServer and a connection
        /// must come before them.
        /// </summary>
        private SmartFox smartfox ;
        /// <summary>
        /// Set to true only in OnLogin. It is cleared on a login error, on logout, on connection
        /// loss and on a manual disconnect.
        /// </summary>
        private bool _isLoggedIn;


        #region CALLBACKS
        /// <summary>
        /// Raised with the "success" flag of the client's CONNECTION event, so listeners hear about
        /// failed attempts as well as successful ones.
        /// </summary>
        public event Action<bool> OnConnection_Callback;
        public event Action<MessageSyntax> OnLoginSuccess_Callback;
        public event Action<string> OnLoginError_Callback;
        /// <summary>
        /// Receives the client's disconnection reason, or ClientDisconnectionReason.MANUAL when
        /// DisconnectServer closes the connection itself.
        /// </summary>
        public event Action<string> OnConnectionLost_Callback;
        public event Action OnLogout_Callback;
        #endregion

        void Start()
        {
            SingleTon<PrivadorSmartFox>.DoNotDestroyOnLoad = true;
        }

        void Update()
        {
            // In thread-safe mode the client queues its events. Polling here every frame is what
            // invokes OnConnection, OnLogin and the other listeners.
            if (smartfox != null)
                smartfox.ProcessEvents();
        }


        #region PROPERTIES
        public bool IsConnected
        {
            get
            {
                // The null check lets callers query this before InitServer, or after
                // DisconnectServer has dropped the client.
                return smartfox != null && smartfox.IsConnected;
            }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            private set { _isLoggedIn = value; }
        }
        #endregion

        #region INTERFACE IMPLEMENTATION
        ///<summary>
        /// Initializes connection to the server
        /// </summary>
        public void InitServer()
        {
            // This method can be called more than once; an existing client is kept along with its
            // settings.
            if (smartfox == null)
            {
                smartfox = new SmartFox();
                // Makes the client queue events for ProcessEvents in Update instead of raising
                // them on its socket thread.
                smartfox.ThreadSafeMode = true;
            }
        }

        /// <summary>
        /// Connect with server
        /// </summary>
        public void ConnectServer()
        {
            if (smartfox != null)
            {
                // Returns early so that repeated calls while a connection is in progress neither
                // open a second connection nor register the listeners a second time.
                if (smartfox.IsConnecting || smartfox.IsConnected)
                    return;

                // Removing the listeners before adding them means a reconnect on the same client
                // never leaves duplicate listeners, so no event is handled twice.
                UnregisterEvents();
                RegisterEvents();

                ConfigData cfg = new ConfigData();
                cfg.Host = NetworkManager.Instance.serverDetails.IpAddress;
                // int.Parse throws a FormatException if Tcp_Port is not a number. UDP is given the
                // same port number as TCP.
                cfg.Port = int.Parse(NetworkManager.Instance.serverDetails.Tcp_Port);
                cfg.UdpPort = cfg.Port;
                cfg.Zone = NetworkManager.Instance.serverDetails.ZoneName;

                smartfox.Connect(cfg);
            }
            else
            {
                // With no client, ResetServer builds one and calls back into ConnectServer, which
                // now takes the connect branch above. If no network is available, nothing happens.
                if (NetworkManager.IsNetAvailable())
                {
                    ResetServer();
                }
            }
        }

        /// <summary>
        /// Login to the server using username
        /// </summary>
        public void Login(MessageSyntax msg)
        {
            // The username is pulled out and removed from msg, so it travels as the login name and
            // every remaining field goes as login parameters. The caller's msg no longer holds
            // "username" afterwards.
            string username = msg.GetString("username");
            msg.RemoveElement("username");

            // The password is always empty, and the zone is the one set in the config when
            // ConnectServer ran.
            smartfox.Send(new LoginRequest(username, String.Empty, smartfox.Config.Zone, ConvertMessageSyntaxTo_SFSObject(msg)));
        }

        /// <summary>
        /// Logout if has loggedin
        /// </summary>
        public void Logout()
        {
            // The server's answer arrives through OnLogout, which clears IsLoggedIn.
            smartfox.Send(new LogoutRequest());
        }

        public void DisconnectServer()
        {
            if (IsConnected)
            {
                // Listeners are removed before disconnecting, so OnConnectionLost does not also
                // handle this disconnect. Instead, the state is reset here and the callback is
                // raised directly with MANUAL.
                UnregisterEvents();
                smartfox.Disconnect();
                IsLoggedIn = false;
                // Stopping by name matches the string form of StartCoroutine used in OnConnection.
                StopCoroutine("CheckConnection");
                if (OnConnectionLost_Callback != null)
                    OnConnectionLost_Callback(ClientDisconnectionReason.MANUAL);
            }

            // The client is dropped even when it was not connected, so the next ConnectServer goes
            // through the ResetServer branch and builds a fresh client.
            smartfox = null;
        }

        #endregion


        #region EVENTS MANAGEMENT
        private void RegisterEvents()
        {
            if (smartfox != null)
            {
                smartfox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
                smartfox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
                smartfox.AddEventListener(SFSEvent.LOGIN, OnLogin);
                smartfox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
                smartfox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
                smartfox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
                smartfox.AddEventListener(SFSEvent.SOCKET_ERROR, OnSocketError);
                // Turns the client's log output into events, which is what the AddLogListener
                // calls below depend on.
                smartfox.Logger.EnableEventDispatching = true;
                smartfox.AddLogListener(LogLevel.INFO, OnInfoMessage);
                smartfox.AddLogListener(LogLevel.WARN, OnWarnMessage);
                smartfox.AddLogListener(LogLevel.ERROR, OnErrorMessage);
            }
        }

        private void UnregisterEvents()
        {
            if (smartfox != null)
            {
                // Each removal must pass the same method as its matching registration in
                // RegisterEvents, or that listener stays attached.
                smartfox.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
                smartfox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
                smartfox.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
                smartfox.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
                smartfox.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
                smartfox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
                smartfox.RemoveEventListener(SFSEvent.SOCKET_ERROR, OnSocketError);

                smartfox.RemoveLogListener(LogLevel.INFO, OnInfoMessage);
                smartfox.RemoveLogListener(LogLevel.WARN, OnWarnMessage);
                smartfox.RemoveLogListener(LogLevel.ERROR, OnErrorMessage);
            }
        }

        private void ResetServer()
        {
            // Only ConnectServer calls this, when the client is null. InitServer makes the client
            // non-null, so the nested ConnectServer connects instead of coming back here.
            smartfox = null;
            UnregisterEvents();
            InitServer();
            ConnectServer();
        }

        /// <summary>
        /// Walks every key of dataObj and recurses into nested objects and into each element of
        /// object arrays, building a path label for each level. Primitive arrays are joined into
        /// comma-separated strings.
        /// </summary>
        private void CheckSFSObject(ISFSObject dataObj, string param)
        {
            string[] dataParams = dataObj.GetKeys();
            for (int i = 0; i < dataParams.Length; i++)
            {
                var data = dataObj.GetClass(dataParams[i]);
                try
                {
                    Type type = data.GetType();
                    if (type == typeof(SFSArray))
                    {
                        var sfsArr = dataObj.GetSFSArray(dataParams[i]);
                        int x = 0;
                        foreach (ISFSObject sfsObj in (IEnumerable)sfsArr)
                        {
                            // For example, param "root", key "items" and element 2 give the label
                            // "root - items 2".
                            CheckSFSObject(sfsObj, param + " - " + dataParams[i] + " " + x);
                            x++;
                        }
                    }
                    else if (type == typeof(SFSObject))
                    {
                        CheckSFSObject(dataObj.GetSFSObject(dataParams[i]), param + " - " + dataParams[i]);
                    }
                    else if (type == typeof(int[]))
                    {
                        int[] intAr = dataObj.GetIntArray(dataParams[i]);
                        string[] convertedArr = intAr.Select(x => x.ToString()).ToArray();
                        data = String.Join(", ", convertedArr);
                    }
                    else if (type == typeof(double[]))
                    {
                        double[] doubleAr = dataObj.GetDoubleArray(dataParams[i]);
                        string[] convertedArr = doubleAr.Select(x => x.ToString()).ToArray();
                        data = String.Join(", ", convertedArr);
                    }
                    else if (type == typeof(string[]))
                    {
                        string[] strAr = dataObj.GetUtfStringArray(dataParams[i]);
                        data = String.Join(", ", strAr);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one key is logged, and the loop goes on with the next key.
                    Debug.LogWarning("Server Response: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Pings the server every 60 seconds while logged in and every 5 seconds otherwise. It
        /// loops until StopCoroutine is called in OnConnectionLost or DisconnectServer.
        /// </summary>
        IEnumerator CheckConnection()
        {
            while (true)
            {
                if (IsLoggedIn)
                    yield return new WaitForSeconds(60);
                else
                    yield return new WaitForSeconds(5);

                // A ping is sent only while the client has a user of its own, which the client
                // sets once a login succeeds.
                if (smartfox != null && smartfox.MySelf != null)
                {
                    smartfox.Send(new ExtensionRequest("PING", new SFSObject()));
                }
            }
        }
        #endregion

        #region SFS CALLBACKS
        private void OnConnection(BaseEvent evt)
        {
            // The callback receives the success flag. Only the ping
            // loop is gated on success.
            bool success = (bool)evt.Params["success"];
            Debug.Log("Sfs Server Connnected - " + smartfox.IsConnected);

            if (OnConnection_Callback != null)
                OnConnection_Callback(success);

            // Started by name so that the StopCoroutine("CheckConnection") calls elsewhere can
            // stop it.
            if (success)
                StartCoroutine("CheckConnection");


        }

        private void OnConnectionLost(BaseEvent evt)
        {
            // Clears the login state, stops the ping loop and removes the listeners, so the next
            // ConnectServer starts from a clean set of listeners.
            IsLoggedIn = false;
            StopCoroutine("CheckConnection");
            UnregisterEvents();

            String reason = (String)evt.Params["reason"];
            // A manual disconnect is expected, so only other reasons are logged. The callback
            // below receives every reason.
            if (reason != ClientDisconnectionReason.MANUAL)
            {
                Debug.Log("Connection was lost; reason is: " + reason);
            }

            if (OnConnectionLost_Callback != null)
                OnConnectionLost_Callback(reason);
        }

        private void OnLogin(BaseEvent evt)
        {
            // The server's login response object is converted under the message name "Login"
            // before it reaches listeners.
            ISFSObject responseObj = (ISFSObject)evt.Params["data"];
            Debug.Log("SFS OnLogin");
            IsLoggedIn = true;

            if (OnLoginSuccess_Callback != null)
                OnLoginSuccess_Callback(ConvertSFSObjectTo_MessageSyntax("Login", responseObj));
        }

        private void OnLoginError(BaseEvent evt)
        {
            Debug.Log("Login Error " + evt.Params["errorCode"]);
            IsLoggedIn = false;

            if (OnLoginError_Callback != null)
                OnLoginError_Callback(evt.Params["errorCode"].ToString());
        }

        private void OnLogout(BaseEvent evt)
        {
            IsLoggedIn = false;
            if (OnLogout_Callback != null)
                OnLogout_Callback();
        }

        private void OnSocketError(BaseEvent evt)
        {
        }
        #endregion

        #region SFS DEBUG CALLBACKS
        /// <summary>
        /// The info, warn and error log events are all written to the Unity console at warning
        /// level.
        /// </summary>
        private void OnInfoMessage(BaseEvent evt)
        {
            string message = (string)evt.Params["message"];
            Debug.LogWarning("OnInfoMessage - " + message);
        }

        private void OnWarnMessage(BaseEvent evt)
        {
            string message = (string)evt.Params["message"];
            Debug.LogWarning("OnWarnMessage - " + message);
        }

        private void OnErrorMessage(BaseEvent evt)
        {
            Debug.LogWarning("OnErrorMessage - " + evt.Params["message"]);
        }
        #endregion


        #region Sends Request To Server


        public void Request(MessageSyntax msg)
        {
            // MessageName becomes the extension command, and all the other fields become its
            // parameters. Any reply comes back through OnExtensionResponse under the server's
            // command name.
            smartfox.Send(new ExtensionRequest(msg.MessageName, ConvertMessageSyntaxTo_SFSObject(msg)));
        }

        #endregion

        #region DATA CONVERTER
        /// <summary>
        /// Converts MessageSyntax to SFSObject
        /// </summary>
        private ISFSObject ConvertMessageSyntaxTo_SFSObject(MessageSyntax msg)
        {
            // Copies each typed dictionary of msg into the matching SFSObject put call. Nested
            // MessageSyntax values are converted recursively, and MessageSyntax arrays become an
            // SFSArray of SFSObjects. An empty msg gives an empty SFSObject.
            ISFSObject param = new SFSObject();

            foreach (var element in msg.GetBool_Dict())
            {
                param.PutBool(element.Key, element.Value);
            }

            foreach (var element in msg.GetBoolArray_Dict())
            {
                param.PutBoolArray(element.Key, element.Value);
            }

            foreach (var element in msg.GetByte_Dict())
            {
                param.PutByte(element.Key, element.Value);
            }

            foreach (var element in msg.GetInt_Dict())
            {
                param.PutInt(element.Key, element.Value);
            }

            foreach (var element in msg.GetIntArray_Dict())
            {
                param.PutIntArray(element.Key, element.Value);
            }

            foreach (var element in msg.GetFloat_Dict())
            {
                param.PutFloat(element.Key, element.Value);
            }

            foreach (var element in msg.GetString_Dict())
            {
                param.PutUtfString(element.Key, element.Value);
            }

            foreach (var element in msg.GetStringArray_Dict())
            {
                param.PutUtfStringArray(element.Key, element.Value);
            }

            foreach (var element in msg.GetMessageSyntax_Dict())
            {
                param.PutSFSObject(element.Key, ConvertMessageSyntaxTo_SFSObject(element.Value));
            }

            foreach (var element in msg.GetMessageSyntaxArray_Dict())
            {
                SFSArray sfsArray = new SFSArray();
                foreach (var itemObj in element.Value)
                {
                    sfsArray.AddSFSObject(ConvertMessageSyntaxTo_SFSObject(itemObj));
                }

                param.PutSFSArray(element.Key, sfsArray);
            }

            return param;
        }

        /// <summary>
        /// Converts SFSObject to MessageSyntax
        /// </summary>
        private MessageSyntax ConvertSFSObjectTo_MessageSyntax(string messageName, ISFSObject param)
        {
            // Converts each key according to the runtime type of its value. Types not listed
            // below, such as long, double or byte[], are skipped without a warning.
            MessageSyntax msg = new MessageSyntax(messageName);
            string[] paramsKeys = param.GetKeys();
            for (int i = 0; i < paramsKeys.Length; i++)
            {
                var data = param.GetClass(paramsKeys[i]);

                try
                {
                    // If GetClass returns null, GetType throws here, and the catch logs the error
                    // and skips that key.
                    Type type = data.GetType();
                    if (type == typeof(SFSArray))
                    {
                        ISFSArray arrayData = param.GetSFSArray(paramsKeys[i]);
                        MessageSyntax[] arrayMsgSynx = new MessageSyntax[arrayData.Size()];

                        for (int j = 0; j < arrayData.Size(); j++)
                        {
                            // Each array element gets the key plus its index as its name; for
                            // example, element 1 of "players" becomes "players_1".
                            arrayMsgSynx[j] = ConvertSFSObjectTo_MessageSyntax(paramsKeys[i] + "_" + j, arrayData.GetSFSObject(j));
                        }

                        msg.PutMessageSyntaxArray(paramsKeys[i], arrayMsgSynx);
                    }
                    else if (type == typeof(SFSObject))
                    {
                        msg.PutMessageSyntax(paramsKeys[i], ConvertSFSObjectTo_MessageSyntax(paramsKeys[i], param.GetSFSObject(paramsKeys[i])));
                    }
                    else if (type == typeof(byte))
                    {
                        byte value = param.GetByte(paramsKeys[i]);
                        msg.PutByte(paramsKeys[i], value);
                    }
                    else if (type == typeof(int))
                    {
                        int value = param.GetInt(paramsKeys[i]);
                        msg.PutInt(paramsKeys[i], value);
                    }
                    else if (type == typeof(int[]))
                    {
                        int[] value = param.GetIntArray(paramsKeys[i]);
                        msg.PutIntArray(paramsKeys[i], value);
                    }
                    else if (type == typeof(float))
                    {
                        float value = param.GetFloat(paramsKeys[i]);
                        msg.PutFloat(paramsKeys[i], value);
                    }
                    else if (type == typeof(string))
                    {
                        string value = param.GetUtfString(paramsKeys[i]);
                        msg.PutString(paramsKeys[i], value);
                    }
                    else if (type == typeof(string[]))
                    {
                        string[] value = param.GetUtfStringArray(paramsKeys[i]);
                        msg.PutStringArray(paramsKeys[i], value);
                    }
                    else if (type == typeof(bool))
                    {
                        bool value = param.GetBool(paramsKeys[i]);
                        msg.PutBool(paramsKeys[i], value);
                    }
                    else if (type == typeof(bool[]))
                    {
                        bool[] value = param.GetBoolArray(paramsKeys[i]);
                        msg.PutBoolArray(paramsKeys[i], value);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("Server Response: " + ex.Message + " : " + ex.Source);
                }
            }

            return msg;
        }

        private void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            // The cast is to the concrete SFSObject type and then held as the interface type.
            ISFSObject param = (SFSObject)evt.Params["params"];

            Debug.Log("SFS Extension Response: " + cmd + ": " + param.GetKeys() + " : " + param);
            // The server command name becomes the MessageName that NetworkManager receives.
            NetworkManager.Instance.OnMessageRecived(ConvertSFSObjectTo_MessageSyntax(cmd, param));
        }
        #endregion


        public void OnDestroy()
        {
            // Unlike DisconnectServer, this neither removes the listeners nor raises
            // OnConnectionLost_Callback itself.
            if (smartfox != null)
                smartfox.Disconnect();
            base.OnDestroy();
        }

    }
}
