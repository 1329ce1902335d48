// Stand-in for the SmartFox 2X client API (Sfs2X.Entities, .Managers, .Invitation): users, rooms,
// buddies, the client's room manager and invitations. In this in-process stand-in the client and the
// server stand-in (SmartFoxServer) share the same user and room objects.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
        string Name { get; }
        int PlayerId { get; }
        bool IsItMe { get; }
        bool IsPlayer { get; }
        UserVariable GetVariable(string name);
        bool ContainsVariable(string name);
        List<UserVariable> GetVariables();
        bool IsJoinedInRoom(Room room);
    }

    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        public SFSUser(int id, string name, bool isItMe = false)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; }
        public string Name { get; }
        public bool IsItMe { get; }
        /// <summary>Player id in the game room (1..MaxUsers); 0 outside a game, -1 as a spectator.</summary>
        public int PlayerId { get; set; }
        public bool IsPlayer => PlayerId > 0;

        public UserVariable GetVariable(string name) => variables.TryGetValue(name, out UserVariable v) ? v : null;
        public bool ContainsVariable(string name) => variables.ContainsKey(name);
        public List<UserVariable> GetVariables() => variables.Values.ToList();
        public bool IsJoinedInRoom(Room room) => room != null && room.ContainsUser(this);

        /// <summary>A variable with a null value deletes the variable.</summary>
        public void SetVariable(UserVariable v)
        {
            if (v.IsNull()) variables.Remove(v.Name);
            else variables[v.Name] = v;
        }

        public void SetVariables(IEnumerable<UserVariable> vars)
        {
            foreach (UserVariable v in vars) SetVariable(v);
        }

        public override string ToString() => "[User: " + Name + ", Id: " + Id + "]";
    }

    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        bool IsGame { get; }
        int MaxUsers { get; }
        int UserCount { get; }
        List<User> UserList { get; }
        List<User> PlayerList { get; }
        RoomVariable GetVariable(string name);
        bool ContainsVariable(string name);
        List<RoomVariable> GetVariables();
        bool ContainsUser(User user);
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();
        private readonly List<User> users = new List<User>();

        public SFSRoom(int id, string name, string groupId = "default")
        {
            Id = id;
            Name = name;
            GroupId = groupId;
        }

        public int Id { get; }
        public string Name { get; set; }
        public string GroupId { get; set; }
        public bool IsGame { get; set; }
        public int MaxUsers { get; set; }
        /// <summary>Users in the room; kept by AddUser/RemoveUser, settable for rooms listed but not joined.</summary>
        public int UserCount { get; set; }
        public List<User> UserList => users.ToList();
        public List<User> PlayerList => users.Where(u => u.IsPlayer).ToList();

        public RoomVariable GetVariable(string name) => variables.TryGetValue(name, out RoomVariable v) ? v : null;
        public bool ContainsVariable(string name) => variables.ContainsKey(name);
        public List<RoomVariable> GetVariables() => variables.Values.ToList();
        public bool ContainsUser(User user) => users.Contains(user);

        public void AddUser(User user)
        {
            if (users.Contains(user)) return;
            users.Add(user);
            UserCount++;
        }

        public void RemoveUser(User user)
        {
            if (users.Remove(user)) UserCount--;
        }

        /// <summary>A variable with a null value deletes the variable.</summary>
        public void SetVariable(RoomVariable v)
        {
            if (v.IsNull()) variables.Remove(v.Name);
            else variables[v.Name] = v;
        }

        public void SetVariables(IEnumerable<RoomVariable> vars)
        {
            foreach (RoomVariable v in vars) SetVariable(v);
        }

        public override string ToString() => "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
    }

    public interface Buddy
    {
        int Id { get; }
        string Name { get; }
        bool IsBlocked { get; }
        BuddyVariable GetVariable(string name);
        bool ContainsVariable(string name);
        List<BuddyVariable> GetVariables();
    }

    public class SFSBuddy : Buddy
    {
        private readonly Dictionary<string, BuddyVariable> variables = new Dictionary<string, BuddyVariable>();

        public SFSBuddy(int id, string name, bool isBlocked = false)
        {
            Id = id;
            Name = name;
            IsBlocked = isBlocked;
        }

        public int Id { get; }
        public string Name { get; }
        public bool IsBlocked { get; set; }

        public BuddyVariable GetVariable(string name) => variables.TryGetValue(name, out BuddyVariable v) ? v : null;
        public bool ContainsVariable(string name) => variables.ContainsKey(name);
        public List<BuddyVariable> GetVariables() => variables.Values.ToList();
        public void SetVariable(BuddyVariable v) { variables[v.Name] = v; }
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IRoomManager
    {
        bool ContainsRoom(object idOrName);
        Room GetRoomById(int id);
        Room GetRoomByName(string name);
        List<Room> GetRoomListFromGroup(string groupId);
    }

    /// <summary>The client's view of the rooms: every room of the server stand-in.</summary>
    public class SFSRoomManager : IRoomManager
    {
        private readonly SmartFox sfs;

        public SFSRoomManager(SmartFox sfs) { this.sfs = sfs; }

        public bool ContainsRoom(object idOrName) => idOrName is int id ? GetRoomById(id) != null : GetRoomByName(idOrName as string) != null;
        public Room GetRoomById(int id) => SmartFoxServer.GetRoom(id);
        public Room GetRoomByName(string name) => SmartFoxServer.GetRoom(name);
        public List<Room> GetRoomListFromGroup(string groupId) => SmartFoxServer.Rooms.Where(r => r.GroupId == groupId).Cast<Room>().ToList();
    }
}

namespace Sfs2X.Entities.Invitation
{

    public interface Invitation
    {
        int Id { get; }
        User Inviter { get; }
        User Invitee { get; }
        int SecondsForAnswer { get; }
        ISFSObject Params { get; }
    }

    public class SFSInvitation : Invitation
    {
        private static int nextId;

        public SFSInvitation(User inviter, User invitee, int secondsForAnswer = 15, ISFSObject parameters = null)
        {
            Id = ++nextId;
            Inviter = inviter;
            Invitee = invitee;
            SecondsForAnswer = secondsForAnswer;
            Params = parameters ?? new SFSObject();
        }

        public int Id { get; }
        public User Inviter { get; }
        public User Invitee { get; }
        public int SecondsForAnswer { get; }
        public ISFSObject Params { get; }
    }
}
