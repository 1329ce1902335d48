// Stand-in for the SmartFox 2X client API (Sfs2X.Requests, .Buddylist, .Game): the requests the
// scripts send. Each only carries its arguments; SmartFoxServer records and answers them.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null, bool useUDP = false)
        {
            ExtCmd = extCmd;
            Params = parameters ?? new SFSObject();
            Room = room;
        }

        public string ExtCmd { get; }
        public ISFSObject Params { get; }
        public Room Room { get; }
        public override string ToString() => "ExtensionRequest " + ExtCmd + " " + Params.ToJson();
    }

    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password = "", string zoneName = null, ISFSObject parameters = null)
        {
            UserName = userName;
            Password = password;
            Params = parameters;
        }

        public string UserName { get; }
        public string Password { get; }
        public ISFSObject Params { get; }
    }

    public class LogoutRequest : IRequest { }

    /// <summary>The lag monitor's ping (sent by SmartFox itself).</summary>
    public class PingPongRequest : IRequest { }

    public class JoinRoomRequest : IRequest
    {
        /// <param name="id">room id (int), name (string) or the Room</param>
        /// <param name="roomIdToLeave">null leaves the last joined room, a negative id leaves none</param>
        public JoinRoomRequest(object id, string pass = null, int? roomIdToLeave = null, bool asSpect = false)
        {
            Id = id;
            Password = pass;
            RoomIdToLeave = roomIdToLeave;
            AsSpectator = asSpect;
        }

        public object Id { get; }
        public string Password { get; }
        public int? RoomIdToLeave { get; }
        public bool AsSpectator { get; }
    }

    public class LeaveRoomRequest : IRequest
    {
        public LeaveRoomRequest(Room theRoom = null) { Room = theRoom; }
        public Room Room { get; }
    }

    public class PublicMessageRequest : IRequest
    {
        public PublicMessageRequest(string message, ISFSObject parameters = null, Room targetRoom = null)
        {
            Message = message;
            Params = parameters;
            Room = targetRoom;
        }

        public string Message { get; }
        public ISFSObject Params { get; }
        public Room Room { get; }
    }
}

namespace Sfs2X.Requests.Buddylist
{
    public class InitBuddyListRequest : IRequest { }
}

namespace Sfs2X.Requests.Game
{
    /// <summary>Nothing sends it; it keeps the namespace that Main9K's using names.</summary>
    public class InvitationReplyRequest : IRequest { }
}
