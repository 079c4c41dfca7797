// Stand-in for the SmartFoxServer 2X client API: the SmartFox client, talking to the in-process SfsServer.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// Never opens a socket: Connect reaches SfsServer in this process. What the server sends is queued and raised to
    /// the listeners by ProcessEvents (ThreadSafeMode, the default), or at once when ThreadSafeMode is false. The
    /// client's own view (MySelf, rooms, users, variables) changes as each event is processed, as in the real client.
    /// </summary>
    public class SmartFox
    {
        private readonly Queue<BaseEvent> inbox = new Queue<BaseEvent>();
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Dictionary<LogLevel, EventListenerDelegate> logListeners = new Dictionary<LogLevel, EventListenerDelegate>();
        private readonly Dictionary<int, User> users = new Dictionary<int, User>();
        private readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();

        public SmartFox()
        {
            ThreadSafeMode = true;
            Logger = new Logger();
        }

        public bool ThreadSafeMode { get; set; }

        public bool IsConnected { get; private set; }

        public bool IsConnecting { get; private set; }

        public ConfigData Config { get; private set; }

        public User MySelf { get; private set; }

        public Room LastJoinedRoom { get; private set; }

        public Logger Logger { get; private set; }

        public void Connect(ConfigData cfg)
        {
            if (IsConnected || IsConnecting)
            {
                Log(LogLevel.WARN, "Already connected");
                return;
            }
            Config = cfg;
            IsConnecting = true;
            SfsServer.Connect(this);
        }

        public void Disconnect()
        {
            if (!IsConnected && !IsConnecting)
            {
                return;
            }
            SfsServer.Disconnect(this);
            Deliver(SFSEvent.CONNECTION_LOST, "reason", ClientDisconnectionReason.MANUAL);
        }

        public void Send(IRequest request)
        {
            if (!IsConnected && !IsConnecting)
            {
                Log(LogLevel.ERROR, "Not connected: request " + request.GetType().Name + " dropped");
                return;
            }
            SfsServer.Handle(this, request);
        }

        public void ProcessEvents()
        {
            int count = inbox.Count;
            for (int i = 0; i < count && inbox.Count > 0; i++)
            {
                Dispatch(inbox.Dequeue());
            }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            if (listeners.TryGetValue(eventType, out current))
            {
                listeners[eventType] = current - listener;
            }
        }

        public void AddLogListener(LogLevel level, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            logListeners.TryGetValue(level, out current);
            logListeners[level] = current + listener;
        }

        public void RemoveLogListener(LogLevel level, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            if (logListeners.TryGetValue(level, out current))
            {
                logListeners[level] = current - listener;
            }
        }

        /// <summary>
        /// Called by the server: args alternate key and value.
        /// </summary>
        internal void Deliver(string type, params object[] args)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                p[(string)args[i]] = args[i + 1];
            }
            inbox.Enqueue(new SFSEvent(type, p));
            if (!ThreadSafeMode)
            {
                ProcessEvents();
            }
        }

        internal void Log(LogLevel level, string message)
        {
            if (!Logger.EnableEventDispatching)
            {
                return;
            }
            inbox.Enqueue(new BaseEvent("log:" + level, new Dictionary<string, object> { { "message", message } }));
            if (!ThreadSafeMode)
            {
                ProcessEvents();
            }
        }

        private void Dispatch(BaseEvent evt)
        {
            EventListenerDelegate listener;
            if (evt.Type.StartsWith("log:"))
            {
                foreach (KeyValuePair<LogLevel, EventListenerDelegate> pair in logListeners)
                {
                    if ("log:" + pair.Key == evt.Type && pair.Value != null)
                    {
                        pair.Value(evt);
                    }
                }
                return;
            }
            Apply(evt);
            if (listeners.TryGetValue(evt.Type, out listener) && listener != null)
            {
                listener(evt);
            }
        }

        /// <summary>
        /// Brings the client's view up to date and turns the server's snapshots into this client's entities.
        /// </summary>
        private void Apply(BaseEvent evt)
        {
            Dictionary<string, object> p = evt.Params;
            switch (evt.Type)
            {
                case SFSEvent.CONNECTION:
                    IsConnecting = false;
                    IsConnected = (bool)p["success"];
                    break;
                case SFSEvent.CONNECTION_LOST:
                    IsConnecting = false;
                    IsConnected = false;
                    ClearSession();
                    break;
                case SFSEvent.LOGIN:
                    users.Clear();
                    MySelf = ToUser((SfsServer.UserInfo)p["user"], true);
                    p["user"] = MySelf;
                    break;
                case SFSEvent.LOGOUT:
                    ClearSession();
                    break;
                case SFSEvent.ROOM_JOIN:
                    {
                        SfsServer.RoomInfo info = (SfsServer.RoomInfo)p["room"];
                        // Joining drops the previously joined room from this client's table, so
                        // only one room is tracked at a time, unlike the real client, which can
                        // stay in several rooms. Later enter or exit events for the older room
                        // find no room and carry null.
                        if (LastJoinedRoom != null)
                        {
                            rooms.Remove(LastJoinedRoom.Id);
                        }
                        Room room = new Room(info.Id, info.Name);
                        foreach (SfsServer.UserInfo u in info.Users)
                        {
                            room.users.Add(ToUser(u));
                        }
                        rooms[room.Id] = room;
                        LastJoinedRoom = room;
                        p["room"] = room;
                        break;
                    }
                case SFSEvent.USER_ENTER_ROOM:
                    {
                        Room room = GetRoom((int)p["room"]);
                        User user = ToUser((SfsServer.UserInfo)p["user"]);
                        if (room != null && room.GetUserById(user.Id) == null)
                        {
                            room.users.Add(user);
                        }
                        p["room"] = room;
                        p["user"] = user;
                        break;
                    }
                case SFSEvent.USER_EXIT_ROOM:
                    {
                        Room room = GetRoom((int)p["room"]);
                        User user = ToUser((SfsServer.UserInfo)p["user"]);
                        if (room != null)
                        {
                            room.users.RemoveAll(u => u.Id == user.Id);
                        }
                        p["room"] = room;
                        p["user"] = user;
                        break;
                    }
                case SFSEvent.USER_VARIABLES_UPDATE:
                    p["user"] = ToUser((SfsServer.UserInfo)p["user"]);
                    break;
                case SFSEvent.PRIVATE_MESSAGE:
                    p["sender"] = ToUser((SfsServer.UserInfo)p["sender"]);
                    break;
            }
        }

        private Room GetRoom(int id)
        {
            Room room;
            return rooms.TryGetValue(id, out room) ? room : null;
        }

        private User ToUser(SfsServer.UserInfo info, bool isItMe = false)
        {
            User user;
            if (!users.TryGetValue(info.Id, out user))
            {
                user = new User(info.Id, info.Name, isItMe);
                users[info.Id] = user;
            }
            user.variables.Clear();
            foreach (KeyValuePair<string, object> pair in info.Variables)
            {
                user.variables[pair.Key] = new SFSUserVariable(pair.Key, pair.Value);
            }
            return user;
        }

        private void ClearSession()
        {
            MySelf = null;
            LastJoinedRoom = null;
            rooms.Clear();
            users.Clear();
        }
    }
}
