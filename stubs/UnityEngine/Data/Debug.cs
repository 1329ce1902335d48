// Stand-in for the engine's (Unity's) UnityEngine.Debug (prints to the console), and the namespaces
// UnityEngine.Assertions and UnityEngine.SocialPlatforms, which the scripts import but call nothing from.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
