// Stand-in for the SmartFox 2X server, in process (no sockets): SmartFoxServer answers what the
// SmartFox server itself answers (connect, login, join/leave room, public message, logout, buddy
// list init, the lag monitor's ping). Extension requests are recorded and not answered: the game's
// replies come only from the server's script, i.e. the static members below that tests, runs and
// the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Buddylist;
using Sfs2X.Util;

namespace Sfs2X
{
    public static class SmartFoxServer
    {
        private static readonly List<SmartFox> clients = new List<SmartFox>();
        private static readonly List<SFSRoom> rooms = new List<SFSRoom>();
        private static readonly List<IRequest> requests = new List<IRequest>();
        private static int nextUserId;
        private static bool refuseConnect;
        private static string loginError;
        private static short loginErrorCode;

        /// <summary>Data of every LOGIN answer (an empty SFSObject when null).</summary>
        public static ISFSObject LoginData { get; set; }
        /// <summary>User variables that every logged-in user starts with.</summary>
        public static List<UserVariable> LoginVariables { get; } = new List<UserVariable>();
        /// <summary>The buddy list that BUDDY_LIST_INIT hands over.</summary>
        public static List<Buddy> Buddies { get; } = new List<Buddy>();
        /// <summary>Raised after each request a client sends has been recorded and answered.</summary>
        public static event Action<SmartFox, IRequest> RequestReceived;

        /// <summary>The connected client (the last one that connected).</summary>
        public static SmartFox Client => clients.LastOrDefault();
        public static IReadOnlyList<SFSRoom> Rooms => rooms;
        /// <summary>Every request the clients sent, in order.</summary>
        public static IReadOnlyList<IRequest> Requests => requests;

        public static void Reset()
        {
            foreach (SmartFox c in clients)
            {
                c.IsConnected = false;
                c.MySelf = null;
                c.LastJoinedRoom = null;
                c.joinedRooms.Clear();
            }
            clients.Clear();
            rooms.Clear();
            requests.Clear();
            nextUserId = 0;
            refuseConnect = false;
            loginError = null;
            LoginData = null;
            LoginVariables.Clear();
            Buddies.Clear();
            RequestReceived = null;
        }

        public static void RefuseNextConnect() { refuseConnect = true; }

        public static void RefuseNextLogin(string errorMessage, short errorCode = 2)
        {
            loginError = errorMessage;
            loginErrorCode = errorCode;
        }

        public static SFSRoom CreateRoom(int id, string name, string groupId, bool isGame, int maxUsers, params RoomVariable[] vars)
        {
            SFSRoom room = new SFSRoom(id, name, groupId) { IsGame = isGame, MaxUsers = maxUsers };
            room.SetVariables(vars);
            rooms.Add(room);
            return room;
        }

        public static void RemoveRoom(Room room)
        {
            rooms.Remove((SFSRoom)room);
            foreach (SmartFox c in clients.Where(c => c.joinedRooms.Remove(room))) c.LastJoinedRoom = c.joinedRooms.LastOrDefault();
        }

        public static SFSRoom GetRoom(int id) => rooms.FirstOrDefault(r => r.Id == id);
        public static SFSRoom GetRoom(string name) => rooms.FirstOrDefault(r => r.Name == name);

        public static SFSUser CreateUser(string name, int playerId = 0, params UserVariable[] vars)
        {
            SFSUser user = new SFSUser(++nextUserId, name) { PlayerId = playerId };
            user.SetVariables(vars);
            return user;
        }

        /// <summary>Puts a user into a room; notify sends USER_ENTER_ROOM to the clients in the room.</summary>
        public static void AddUser(Room room, User user, bool notify = false) { Enter((SFSRoom)room, user, notify); }

        /// <summary>Takes a user out of a room (a client's own user too); notify sends USER_EXIT_ROOM to the clients in it.</summary>
        public static void RemoveUser(Room room, User user, bool notify = false) { Exit((SFSRoom)room, user, notify, true); }

        /// <summary>Joins the client into a room as the server's extension does: ROOM_JOIN. playerId 0 takes the first free seat of a game room; a spectator gets PlayerId -1.</summary>
        public static void JoinRoom(Room room, int playerId = 0, Room leave = null, bool asSpectator = false) { Join(Client, (SFSRoom)room, leave, asSpectator, playerId); }

        /// <summary>An extension's answer: EXTENSION_RESPONSE with cmd, params, sourceRoom (id or -1) and room.</summary>
        public static void SendExtension(string cmd, ISFSObject parameters, Room room = null)
        {
            Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", parameters ?? new SFSObject(), "sourceRoom", room != null ? room.Id : -1, "room", room);
        }

        /// <summary>Sets the variables and sends USER_VARIABLES_UPDATE (user, changedVars).</summary>
        public static void SetUserVariables(User user, params UserVariable[] vars)
        {
            ((SFSUser)user).SetVariables(vars);
            Raise(SFSEvent.USER_VARIABLES_UPDATE, "user", user, "changedVars", vars.Select(v => v.Name).ToList());
        }

        /// <summary>Sets the variables and sends ROOM_VARIABLES_UPDATE (room, changedVars).</summary>
        public static void SetRoomVariables(Room room, params RoomVariable[] vars)
        {
            ((SFSRoom)room).SetVariables(vars);
            Raise(SFSEvent.ROOM_VARIABLES_UPDATE, "room", room, "changedVars", vars.Select(v => v.Name).ToList());
        }

        /// <summary>Sends any event to every connected client; keysAndValues alternate: "user", user, "room", room...</summary>
        public static void Raise(string type, params object[] keysAndValues)
        {
            foreach (SmartFox c in clients.ToList()) c.Enqueue(Event(type, keysAndValues));
        }

        /// <summary>The connection drops: every client gets CONNECTION_LOST with the reason.</summary>
        public static void LoseConnection(string reason = ClientDisconnectionReason.UNKNOWN)
        {
            foreach (SmartFox c in clients.ToList()) Drop(c, reason);
        }

        public static List<ExtensionRequest> Extensions(string cmd = null) =>
            requests.OfType<ExtensionRequest>().Where(r => cmd == null || r.ExtCmd == cmd).ToList();

        /// <summary>The params of the last extension request with that command, or null.</summary>
        public static ISFSObject LastExtension(string cmd) => Extensions(cmd).LastOrDefault()?.Params;

        public static void ClearRequests() { requests.Clear(); }

        internal static void Connect(SmartFox c)
        {
            bool ok = !refuseConnect;
            refuseConnect = false;
            if (ok)
            {
                c.IsConnected = true;
                clients.Add(c);
            }
            c.Enqueue(Event(SFSEvent.CONNECTION, "success", ok));
        }

        internal static void Drop(SmartFox c, string reason)
        {
            if (!c.IsConnected) return;
            LeaveAll(c);
            c.IsConnected = false;
            clients.Remove(c);
            c.Enqueue(Event(SFSEvent.CONNECTION_LOST, "reason", reason));
        }

        internal static void Receive(SmartFox c, IRequest r)
        {
            if (!c.IsConnected) return;
            requests.Add(r);
            SFSUser me = (SFSUser)c.MySelf;
            if (r is LoginRequest login)
            {
                if (loginError != null)
                {
                    c.Enqueue(Event(SFSEvent.LOGIN_ERROR, "errorMessage", loginError, "errorCode", loginErrorCode));
                    loginError = null;
                }
                else
                {
                    me = new SFSUser(++nextUserId, string.IsNullOrEmpty(login.UserName) ? "Guest#" + nextUserId : login.UserName, true);
                    me.SetVariables(LoginVariables);
                    c.MySelf = me;
                    c.Enqueue(Event(SFSEvent.LOGIN, "user", me, "data", LoginData ?? new SFSObject()));
                }
            }
            else if (me == null) { }
            else if (r is LogoutRequest)
            {
                LeaveAll(c);
                c.MySelf = null;
                c.Enqueue(Event(SFSEvent.LOGOUT));
            }
            else if (r is JoinRoomRequest join)
            {
                SFSRoom room = join.Id is int id ? GetRoom(id) : join.Id is string name ? GetRoom(name) : join.Id as SFSRoom;
                (string error, short code) = room == null ? ("Room not found", (short)19) : room.ContainsUser(me) ? ("Room already joined", (short)21)
                    : room.MaxUsers > 0 && room.UserCount >= room.MaxUsers && !join.AsSpectator ? ("Room is full", (short)20) : (null, (short)0);
                if (error != null)
                    c.Enqueue(Event(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", error, "errorCode", code));
                else
                {
                    Room leave = join.RoomIdToLeave == null ? c.LastJoinedRoom : join.RoomIdToLeave < 0 ? null : GetRoom(join.RoomIdToLeave.Value);
                    Join(c, room, leave, join.AsSpectator, 0);
                }
            }
            else if (r is LeaveRoomRequest leaveReq)
            {
                Room room = leaveReq.Room ?? c.LastJoinedRoom;
                if (room != null) Exit((SFSRoom)room, me, true, true);
            }
            else if (r is PublicMessageRequest msg)
            {
                Room room = msg.Room ?? c.LastJoinedRoom;
                if (room != null && room.ContainsUser(me))
                    ToRoom(room, SFSEvent.PUBLIC_MESSAGE, null, "sender", me, "message", msg.Message, "data", msg.Params, "room", room);
            }
            else if (r is PingPongRequest)
            {
                // The pong; the client's lag monitor raises it as PING_PONG with the lag (none in process).
                c.Enqueue(Event(SFSEvent.PING_PONG, "lagValue", 0));
            }
            else if (r is InitBuddyListRequest)
            {
                c.Enqueue(Event(SFSBuddyEvent.BUDDY_LIST_INIT, "buddyList", Buddies.ToList(), "myVariables", new List<BuddyVariable>()));
            }
            RequestReceived?.Invoke(c, r);
        }

        private static void Join(SmartFox c, SFSRoom room, Room leave, bool asSpectator, int playerId)
        {
            SFSUser me = (SFSUser)c.MySelf;
            if (leave != null && leave != room) Exit((SFSRoom)leave, me, true, false);
            if (room.IsGame)
            {
                if (asSpectator) playerId = -1;
                else if (playerId <= 0) for (playerId = 1; room.UserList.Any(u => u != me && u.PlayerId == playerId); playerId++) { }
                me.PlayerId = playerId;
            }
            Enter(room, me, true);
            c.joinedRooms.Remove(room);
            c.joinedRooms.Add(room);
            c.LastJoinedRoom = room;
            c.Enqueue(Event(SFSEvent.ROOM_JOIN, "room", room));
        }

        private static void Enter(SFSRoom room, User user, bool notify)
        {
            room.AddUser(user);
            if (notify) ToRoom(room, SFSEvent.USER_ENTER_ROOM, user, "user", user, "room", room);
        }

        private static void Exit(SFSRoom room, User user, bool notify, bool notifySelf)
        {
            if (!room.ContainsUser(user)) return;
            if (notify) ToRoom(room, SFSEvent.USER_EXIT_ROOM, notifySelf ? null : user, "user", user, "room", room);
            room.RemoveUser(user);
            foreach (SmartFox c in clients.Where(c => c.MySelf == user && c.joinedRooms.Remove(room))) c.LastJoinedRoom = c.joinedRooms.LastOrDefault();
        }

        private static void LeaveAll(SmartFox c)
        {
            foreach (Room room in c.JoinedRooms) Exit((SFSRoom)room, c.MySelf, true, false);
            c.LastJoinedRoom = null;
        }

        private static void ToRoom(Room room, string type, User except, params object[] keysAndValues)
        {
            foreach (SmartFox c in clients.ToList())
                if (c.MySelf != null && c.MySelf != except && room.ContainsUser(c.MySelf)) c.Enqueue(Event(type, keysAndValues));
        }

        private static SFSEvent Event(string type, params object[] keysAndValues)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2) args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            return new SFSEvent(type, args);
        }
    }
}
