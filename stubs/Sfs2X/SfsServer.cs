// Stand-in for the game's SmartFoxServer 2X: an in-process server with its zones, users, rooms and zone extension.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;

namespace Sfs2X
{
    /// <summary>
    /// The server every SmartFox client of this process talks to. GAME_SFS_HOST names the server a real build would
    /// use; unset, it is this machine, which this server stands for. Each zone (named at login) has a "Lobby" room.
    /// The zone extension answers PING (no reply) and CREATE_UID {uid, email, owner: login name, else the sender}
    /// -> {success, message}, after which the owner's logins carry "name" = uid; other commands are relayed to the
    /// other users of the sender's room.
    /// </summary>
    public static class SfsServer
    {
        public const string LobbyRoom = "Lobby";
        public const string HostSetting = "GAME_SFS_HOST";

        internal class UserInfo
        {
            public int Id;
            public string Name;
            public Dictionary<string, object> Variables;
        }

        internal class RoomInfo
        {
            public int Id;
            public string Name;
            public List<UserInfo> Users;
        }

        private class Session
        {
            public SmartFox Client;
            public int Id;
            public string Name;
            public string Zone;
            public Dictionary<string, object> Variables = new Dictionary<string, object>();
            public ServerRoom Room;
        }

        private class ServerRoom
        {
            public int Id;
            public string Name;
            public string Zone;
            public List<Session> Users = new List<Session>();
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<SmartFox, Session> sessions = new Dictionary<SmartFox, Session>();
        private static readonly List<ServerRoom> rooms = new List<ServerRoom>();
        // zone + "/" + uid -> login name of its owner
        private static readonly Dictionary<string, string> uids = new Dictionary<string, string>();
        private static int nextUserId;
        private static int nextRoomId;

        /// <summary>
        /// Forgets every user, room and registered id, as a restart of the server would.
        /// </summary>
        public static void Reset()
        {
            lock (sync)
            {
                sessions.Clear();
                rooms.Clear();
                uids.Clear();
                nextUserId = 0;
                nextRoomId = 0;
            }
        }

        private static bool IsThisMachine(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return true;
            }
            IPAddress address;
            if (IPAddress.TryParse(host, out address))
            {
                return IPAddress.IsLoopback(address);
            }
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// No socket is opened. A connection is only a Session entry keyed by the client object,
        /// and its CONNECTION event is delivered before Connect returns. A host that is not this
        /// machine is refused at once rather than tried.
        /// </summary>
        internal static void Connect(SmartFox client)
        {
            string host = Environment.GetEnvironmentVariable(HostSetting);
            if (!IsThisMachine(host))
            {
                client.Log(LogLevel.WARN, "No server at " + host + ": only the server on this machine is available");
                client.Deliver(SFSEvent.CONNECTION, "success", false, "errorMessage", "Connection refused");
                return;
            }
            lock (sync)
            {
                sessions[client] = new Session { Client = client };
            }
            client.Log(LogLevel.INFO, "Connection success");
            client.Deliver(SFSEvent.CONNECTION, "success", true);
        }

        internal static void Disconnect(SmartFox client)
        {
            lock (sync)
            {
                Session s;
                if (sessions.TryGetValue(client, out s))
                {
                    LeaveRoom(s);
                    sessions.Remove(client);
                }
            }
        }

        internal static void Handle(SmartFox client, IRequest request)
        {
            lock (sync)
            {
                Session s;
                if (!sessions.TryGetValue(client, out s))
                {
                    return;
                }
                if (request is LoginRequest)
                {
                    Login(s, (LoginRequest)request);
                    return;
                }
                if (s.Name == null)
                {
                    client.Log(LogLevel.ERROR, request.GetType().Name + " refused: not logged in");
                    return;
                }
                if (request is LogoutRequest)
                {
                    LeaveRoom(s);
                    s.Name = null;
                    s.Zone = null;
                    s.Variables.Clear();
                    client.Deliver(SFSEvent.LOGOUT, "zoneName", string.Empty);
                }
                else if (request is JoinRoomRequest)
                {
                    JoinRoom(s, ((JoinRoomRequest)request).RoomName);
                }
                else if (request is SetUserVariablesRequest)
                {
                    List<string> changed = new List<string>();
                    foreach (UserVariable v in ((SetUserVariablesRequest)request).Variables)
                    {
                        s.Variables[v.Name] = SFSObject.CopyValue(v.Value);
                        changed.Add(v.Name);
                    }
                    foreach (Session other in Audience(s, true))
                    {
                        other.Client.Deliver(SFSEvent.USER_VARIABLES_UPDATE, "user", Info(s), "changedVars", new List<string>(changed));
                    }
                }
                else if (request is PrivateMessageRequest)
                {
                    PrivateMessageRequest pm = (PrivateMessageRequest)request;
                    // The recipient must be logged in to the sender's zone. A user may message
                    // itself, and then gets the event only once.
                    Session to = sessions.Values.FirstOrDefault(x => x.Id == pm.RecipientId && x.Name != null && x.Zone == s.Zone);
                    if (to == null)
                    {
                        client.Log(LogLevel.WARN, "Private message to unknown user " + pm.RecipientId);
                        return;
                    }
                    to.Client.Deliver(SFSEvent.PRIVATE_MESSAGE, "sender", Info(s), "message", pm.Message, "data", null);
                    if (to != s)
                    {
                        s.Client.Deliver(SFSEvent.PRIVATE_MESSAGE, "sender", Info(s), "message", pm.Message, "data", null);
                    }
                }
                else if (request is ExtensionRequest)
                {
                    Extension(s, (ExtensionRequest)request);
                }
            }
        }

        private static void Login(Session s, LoginRequest request)
        {
            if (s.Name != null)
            {
                s.Client.Deliver(SFSEvent.LOGIN_ERROR, "errorMessage", "Already logged in", "errorCode", (short)6);
                return;
            }
            if (string.IsNullOrEmpty(request.ZoneName))
            {
                s.Client.Deliver(SFSEvent.LOGIN_ERROR, "errorMessage", "Zone not found", "errorCode", (short)2);
                return;
            }
            int id = ++nextUserId;
            string name = string.IsNullOrEmpty(request.UserName) ? "Guest_" + id : request.UserName;
            if (sessions.Values.Any(x => x.Name == name && x.Zone == request.ZoneName))
            {
                // The id taken above is given back. For example, with ids 1 and 2 in use, a
                // duplicate name takes 3 and returns it, so the next accepted login gets 3.
                nextUserId--;
                s.Client.Deliver(SFSEvent.LOGIN_ERROR, "errorMessage", "User name " + name + " is already logged in", "errorCode", (short)6);
                return;
            }
            s.Id = id;
            s.Name = name;
            s.Zone = request.ZoneName;
            if (!rooms.Any(r => r.Zone == s.Zone && r.Name == LobbyRoom))
            {
                rooms.Add(new ServerRoom { Id = ++nextRoomId, Name = LobbyRoom, Zone = s.Zone });
            }

            SFSObject data = new SFSObject();
            data.PutUtfString("$FS_NEW_LOGIN_NAME", name);
            // Only uids in the login zone are searched. With zone "Z" and uids {"Z/abc": "bob"},
            // bob's login data gets name = "abc".
            string uid = uids.Where(pair => pair.Key.StartsWith(s.Zone + "/") && pair.Value == name).Select(pair => pair.Key.Substring(s.Zone.Length + 1)).FirstOrDefault();
            if (uid != null)
            {
                data.PutUtfString("name", uid);
            }
            s.Client.Deliver(SFSEvent.LOGIN, "user", Info(s), "zone", s.Zone, "data", data);
        }

        private static void JoinRoom(Session s, string roomName)
        {
            ServerRoom room = rooms.FirstOrDefault(r => r.Zone == s.Zone && r.Name == roomName);
            if (room == null)
            {
                s.Client.Deliver(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Room " + roomName + " does not exist", "errorCode", (short)19);
                return;
            }
            if (s.Room == room)
            {
                s.Client.Deliver(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "Already in room " + roomName, "errorCode", (short)21);
                return;
            }
            LeaveRoom(s);
            room.Users.Add(s);
            s.Room = room;
            s.Client.Deliver(SFSEvent.ROOM_JOIN, "room", new RoomInfo { Id = room.Id, Name = room.Name, Users = room.Users.Select(Info).ToList() });
            foreach (Session other in Audience(s, false))
            {
                other.Client.Deliver(SFSEvent.USER_ENTER_ROOM, "user", Info(s), "room", room.Id);
            }
        }

        private static void LeaveRoom(Session s)
        {
            if (s.Room == null)
            {
                return;
            }
            foreach (Session other in Audience(s, false))
            {
                other.Client.Deliver(SFSEvent.USER_EXIT_ROOM, "user", Info(s), "room", s.Room.Id);
            }
            s.Room.Users.Remove(s);
            s.Room = null;
        }

        private static void Extension(Session s, ExtensionRequest request)
        {
            ISFSObject p = request.Parameters ?? new SFSObject();
            switch (request.Command)
            {
                case "PING":
                    break;
                case "CREATE_UID":
                    {
                        string uid = p.GetUtfString("uid");
                        string key = s.Zone + "/" + uid;
                        string me = string.IsNullOrEmpty(p.GetUtfString("owner")) ? s.Name : p.GetUtfString("owner");
                        SFSObject reply = new SFSObject();
                        string owner;
                        if (string.IsNullOrEmpty(uid))
                        {
                            reply.PutBool("success", false);
                            reply.PutUtfString("message", "The ID is empty");
                        }
                        else if (uids.TryGetValue(key, out owner) && owner != me)
                        {
                            reply.PutBool("success", false);
                            reply.PutUtfString("message", "The ID " + uid + " is taken, try another one");
                        }
                        else
                        {
                            // Registering drops every earlier uid of the same owner in this zone,
                            // so an owner keeps at most one per zone. An owner who registers the
                            // uid it already holds passes the taken check and keeps it.
                            foreach (string old in uids.Where(pair => pair.Value == me && pair.Key.StartsWith(s.Zone + "/")).Select(pair => pair.Key).ToList())
                            {
                                uids.Remove(old);
                            }
                            uids[key] = me;
                            reply.PutBool("success", true);
                            reply.PutUtfString("message", "Your ID " + uid + " is created");
                        }
                        s.Client.Deliver(SFSEvent.EXTENSION_RESPONSE, "cmd", request.Command, "params", reply);
                        break;
                    }
                default:
                    // With no room, Audience is empty, so s.Room.Id below is never read. Each
                    // recipient gets its own copy of the parameters.
                    foreach (Session other in Audience(s, false))
                    {
                        other.Client.Deliver(SFSEvent.EXTENSION_RESPONSE, "cmd", request.Command, "params", ((SFSObject)p).Copy(), "sourceRoom", s.Room.Id);
                    }
                    break;
            }
        }

        private static List<Session> Audience(Session s, bool withSelf)
        {
            List<Session> list = s.Room != null ? s.Room.Users.Where(x => x != s).ToList() : new List<Session>();
            if (withSelf)
            {
                list.Add(s);
            }
            return list;
        }

        private static UserInfo Info(Session s)
        {
            return new UserInfo { Id = s.Id, Name = s.Name, Variables = s.Variables.ToDictionary(pair => pair.Key, pair => SFSObject.CopyValue(pair.Value)) };
        }
    }
}
