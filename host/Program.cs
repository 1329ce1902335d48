using System;
using System.Threading;
using UnityEngine;

/// <summary>Starts the game as the engine would: the scene table, then the player loop on AwakeScene.</summary>
public static class Program
{
    public static void Main()
    {
        var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Cancel(); };
        SceneTable.Register();
        PlayerLoop.Start("AwakeScene");
        PlayerLoop.RunRealtime(stop.Token);
    }
}
