// Stand-in for the SmartFox 2X client API (Sfs2X.Core, Sfs2X.Util, Sfs2X.Logging): the event
// object with its Params, the event names, the listener delegate, the connection settings and the
// disconnection reasons.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args = null)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; }
        public Dictionary<string, object> Params { get; }
        public object Target { get; set; }
        public override string ToString() => Type + " " + string.Join(", ", Params);
    }

    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, Dictionary<string, object> args = null) : base(type, args) { }

        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string ROOM_ADD = "roomAdd";
        public const string ROOM_REMOVE = "roomRemove";
        public const string ROOM_CREATION_ERROR = "roomCreationError";
        public const string ROOM_GROUP_SUBSCRIBE = "roomGroupSubscribe";
        public const string ROOM_GROUP_SUBSCRIBE_ERROR = "roomGroupSubscribeError";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string USER_COUNT_CHANGE = "userCountChange";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PUBLIC_MESSAGE = "publicMessage";
        public const string PING_PONG = "pingPong";
        public const string INVITATION = "invitation";
    }

    public class SFSBuddyEvent : BaseEvent
    {
        public SFSBuddyEvent(string type, Dictionary<string, object> args = null) : base(type, args) { }

        public const string BUDDY_LIST_INIT = "buddyListInit";
        public const string BUDDY_MESSAGE = "buddyMessage";
    }
}

namespace Sfs2X.Util
{
    public static class ClientDisconnectionReason
    {
        public const string KICK = "kick";
        public const string MANUAL = "manual";
        public const string UNKNOWN = "unknown";
    }
}

namespace Sfs2X.Logging
{
    /// <summary>Nothing reads it; it keeps the namespace that ChangeBet's using names.</summary>
    public enum LogLevel { DEBUG = 100, INFO = 200, WARN = 300, ERROR = 400 }
}
