/*
 * Defines a server session contract: connect, log in with a MessageSyntax, send requests, log out
 * and disconnect, with outcomes reported through events rather than return values.
 */
using System;
using UnityEngine.Events;

namespace Privador.Network
{
    public interface INetworkLayer
    {
        bool IsConnected { get; }
        bool IsLoggedIn { get; }

        void ConnectServer();
        void Login(MessageSyntax msg);
        void Logout();
        void DisconnectServer();
        void Request(MessageSyntax msg);

        event Action<bool> OnConnection_Callback;
        event Action<MessageSyntax> OnLoginSuccess_Callback;
        event Action<string> OnLoginError_Callback;
        event Action OnLogout_Callback;
        event Action<string> OnConnectionLost_Callback;
    }
}
