// Stand-in for the engine's (Unity's) UnityEngine.Screen, Resolution and SystemInfo: a fixed 1280x720
// screen and a desktop machine.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }

        /// <summary>A stable id generated once and kept in the data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = System.IO.Path.Combine(Application.persistentDataPath, "device-id");
                if (!System.IO.File.Exists(file)) System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return System.IO.File.ReadAllText(file).Trim();
            }
        }
    }
}
