// Stand-in for the SmartFox 2X client API (Sfs2X.SmartFox): the client. There is no socket: it
// connects to the in-process server stand-in (SmartFoxServer), which answers its requests. Events
// are queued and delivered only by ProcessEvents, on the caller's thread, as the real client does in
// its thread-safe mode. The lag monitor pings the server every interval of engine time while connected.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        internal readonly List<Room> joinedRooms = new List<Room>();
        private float lagInterval, nextPing;

        public SmartFox() { RoomManager = new SFSRoomManager(this); }

        public bool IsConnected { get; internal set; }
        public User MySelf { get; internal set; }
        public Room LastJoinedRoom { get; internal set; }
        public List<Room> JoinedRooms => joinedRooms.ToList();
        public IRoomManager RoomManager { get; }

        public void Connect(string host, int port)
        {
            if (IsConnected) return;
            SmartFoxServer.Connect(this);
        }

        public void Disconnect() { SmartFoxServer.Drop(this, ClientDisconnectionReason.MANUAL); }

        /// <summary>Drops the connection abruptly (the server sees it as lost).</summary>
        public void KillConnection() { SmartFoxServer.Drop(this, ClientDisconnectionReason.UNKNOWN); }

        public void Send(IRequest request) { SmartFoxServer.Receive(this, request); }

        public void EnableLagMonitor(bool enabled, int interval = 4, int queueSize = 10)
        {
            lagInterval = enabled ? interval : 0;
            nextPing = UnityEngine.Time.realtimeSinceStartup + interval;
        }

        public Room GetRoomById(int id) => RoomManager.GetRoomById(id);
        public Room GetRoomByName(string name) => RoomManager.GetRoomByName(name);
        public List<Room> GetRoomListFromGroup(string groupId) => RoomManager.GetRoomListFromGroup(groupId);

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            listeners.TryGetValue(eventType, out EventListenerDelegate d);
            listeners[eventType] = d + listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            if (listeners.TryGetValue(eventType, out EventListenerDelegate d)) listeners[eventType] = d - listener;
        }

        public void RemoveAllEventListeners() { listeners.Clear(); }

        /// <summary>Delivers the events queued before this call to their listeners.</summary>
        public void ProcessEvents()
        {
            if (lagInterval > 0 && IsConnected && UnityEngine.Time.realtimeSinceStartup >= nextPing)
            {
                nextPing += lagInterval;
                Send(new PingPongRequest());
            }
            for (int n = queue.Count; n > 0 && queue.Count > 0; n--) Dispatch(queue.Dequeue());
        }

        internal void Enqueue(BaseEvent evt) { queue.Enqueue(evt); }

        private void Dispatch(BaseEvent evt)
        {
            evt.Target = this;
            if (listeners.TryGetValue(evt.Type, out EventListenerDelegate d) && d != null) d(evt);
        }
    }
}
