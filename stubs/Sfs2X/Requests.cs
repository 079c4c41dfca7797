// Stand-in for the SmartFoxServer 2X client API: the requests a client sends (Sfs2X.Requests).
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Parameters = parameters;
        }

        /// <summary>
        /// The arguments are only stored, for SfsServer.Handle to read. Nothing is checked when the
        /// request is built, so an empty zone name reaches the server, which answers with
        /// LOGIN_ERROR.
        /// </summary>
        internal string UserName { get; private set; }
        internal string Password { get; private set; }
        internal string ZoneName { get; private set; }
        internal ISFSObject Parameters { get; private set; }
    }

    public class LogoutRequest : IRequest
    {
    }

    public class JoinRoomRequest : IRequest
    {
        public JoinRoomRequest(string roomName)
        {
            RoomName = roomName;
        }

        internal string RoomName { get; private set; }
    }

    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            Command = extCmd;
            Parameters = parameters;
        }

        internal string Command { get; private set; }
        internal ISFSObject Parameters { get; private set; }
    }

    public class PrivateMessageRequest : IRequest
    {
        public PrivateMessageRequest(string message, int recipientId)
        {
            Message = message;
            RecipientId = recipientId;
        }

        internal string Message { get; private set; }
        internal int RecipientId { get; private set; }
    }

    public class SetUserVariablesRequest : IRequest
    {
        public SetUserVariablesRequest(List<UserVariable> userVariables)
        {
            Variables = userVariables;
        }

        internal List<UserVariable> Variables { get; private set; }
    }
}
