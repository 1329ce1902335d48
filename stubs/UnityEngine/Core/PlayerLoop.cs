// Stand-in only (no such class in the engine): drives the engine stand-in for the host and the tests.
// It holds the scene table, starts the first scene, runs frames of simulated time, sends the
// application messages (pause, quit) and resets the engine between tests.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static event Action Poll;

        internal static void RaisePoll() { Poll?.Invoke(); }

        /// <summary>Registers a scene: the action builds its objects and components (placeholders and Awake follow).</summary>
        public static void AddScene(string name, Action build) { Engine.AddScene(name, build); }

        /// <summary>Loads the scene at once (the engine's first scene).</summary>
        public static void Start(string sceneName) { Engine.LoadNow(sceneName); }

        public static void RunFrame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.Step - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Runs frames in real time until the application quits or the token is cancelled.</summary>
        public static void RunRealtime(CancellationToken token)
        {
            while (!token.IsCancellationRequested && !Application.QuitRequested)
            {
                Engine.Frame();
                Thread.Sleep(TimeSpan.FromSeconds(Time.Step));
            }
            Quit();
        }

        public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }

        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }

        /// <summary>Exceptions the scripts threw inside engine messages (the engine logs and goes on).</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return Engine.Exceptions; } }

        /// <summary>Drops every object and restarts the clock; the scene table stays.</summary>
        public static void Reset() { Engine.Reset(); }
    }
}
