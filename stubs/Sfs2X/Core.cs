// Stand-in for the SmartFoxServer 2X client API: events (Sfs2X.Core), logging, connection settings.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; private set; }

        public Dictionary<string, object> Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string SOCKET_ERROR = "socketError";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string PRIVATE_MESSAGE = "privateMessage";

        public SFSEvent(string type, Dictionary<string, object> args) : base(type, args)
        {
        }
    }
}

namespace Sfs2X.Logging
{
    public enum LogLevel
    {
        INFO = 200,
        WARN = 300,
        ERROR = 400
    }

    /// <summary>
    /// With EnableEventDispatching, messages at a level are raised to that level's log listeners.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Here the flag is only stored. This Logger holds no listeners, so setting it raises
        /// nothing.
        /// </summary>
        public bool EnableEventDispatching { get; set; }
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public int UdpPort { get; set; }
        public string Zone { get; set; }
    }

    public static class ClientDisconnectionReason
    {
        public const string MANUAL = "manual";
    }
}
