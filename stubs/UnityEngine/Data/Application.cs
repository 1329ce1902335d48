// Stand-in for the engine's (Unity's) UnityEngine.Application as a desktop player: settings come from
// environment variables (GAME_APP_IDENTIFIER, GAME_APP_VERSION, GAME_DATA_PATH).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        // Every URL handed to OpenURL, oldest first (the browser is the host's).
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static bool QuitRequested;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }

        public static string identifier { get { return Setting("GAME_APP_IDENTIFIER", "com.example.cardgame"); } }
        public static string version { get { return Setting("GAME_APP_VERSION", "1.0.0"); } }

        public static string persistentDataPath
        {
            get
            {
                string path = Setting("GAME_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "cardgame"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            OpenedUrls.Add(url);
        }

        public static void Quit() { QuitRequested = true; }

        /// <summary>Not supported on this platform: false, and the delegate is not invoked (as the engine does).</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
