// Stand-in for the engine's legacy Network API (UnityEngine.Network, NetworkPlayer): there is no
// network session here, so no address is ever known (empty string).
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string externalIP { get { return string.Empty; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
        public static void Connect(string GUID) { }
        public static void Disconnect() { }
    }
}
