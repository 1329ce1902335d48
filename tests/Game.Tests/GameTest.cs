using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared set-up: a fresh engine, PlayerPrefs folder and server stand-in for every test, the host's
/// scene table, and helpers to load a scene and run frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        PlayerLoop.Reset();
        Sfs2X.SmartFoxServer.Reset();
        Facebook.Unity.FB.Reset();
        LoginConfig.LOG_SERVER_URL = "http://127.0.0.1:1"; // AwakeScene's open-app log: nothing listens there
        SetStatic(typeof(LobbyManager), "m_sInstance", null);
        SetStatic(typeof(SmartFoxConnection), "sfs", null);
        SetStatic(typeof(ShanGameState), "Instance", null);
        SceneTable.Register();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>Loads a scene as the engine does (end of frame) and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
    }

    protected static void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++) PlayerLoop.RunFrame();
    }

    protected static void Run(float seconds) { PlayerLoop.Run(seconds); }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}

/// <summary>A local HTTP server on 127.0.0.1: answers every GET with the status and the body given (or made for its URL), records the URLs asked for.</summary>
internal sealed class LocalServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly List<Uri> Requests = new List<Uri>();
    public readonly string Url;

    public LocalServer(int status = 200, byte[] body = null) : this(url => body, status) { }

    public LocalServer(Func<Uri, byte[]> answer, int status = 200)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                lock (Requests) Requests.Add(ctx.Request.Url);
                ctx.Response.StatusCode = status;
                byte[] bytes = answer(ctx.Request.Url) ?? new byte[0];
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        });
    }

    /// <summary>Runs frames until done (at most 5 s of real time), then 0.2 s more for the answer to arrive.</summary>
    public static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end) { PlayerLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
        for (int i = 0; i < 20; i++) { PlayerLoop.RunFrame(); System.Threading.Thread.Sleep(10); }
    }

    public void Dispose() { listener.Close(); }
}
