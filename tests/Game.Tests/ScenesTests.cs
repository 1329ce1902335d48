/*
 * Signs in once, then loads every scene of the build in turn, running each for 30 frames and
 * collecting any exception the player loop caught. The test fails with one message listing all of
 * them. Before a table scene loads, the client joins a freshly created room of that scene's game
 * group, so the scene's start-up code finds a room with bet, money and state variables.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScenesTests : GameTest
{
    /// <summary>Every scene of the scene table, and for a table scene the game group of the room it is joined through.</summary>
    private static readonly Dictionary<string, string> SceneGroups = new Dictionary<string, string>
    {
        { "AwakeScene", null }, { "LoginScene", null }, { "LobbyScene", null }, { "HiloLobbyScene", null }, { "LoadingScene", null },
        { "deckShanKoeMee", LobbyManager.GAME_SHANKOEMEE }, { "deck9k", LobbyManager.GAME_9K },
        { "deck9k2", LobbyManager.GAME_9K2 }, { "deckBaucua", LobbyManager.GAME_BAUCUA }, { "deckHilo", LobbyManager.GAME_HILO },
    };

    [Fact]
    public void EveryRegisteredScene_OpensAfterSignIn_WithoutExceptions()
    {
        // These variables are given to the user at sign-in, so the lobby and the tables can read a
        // name, money, avatar and VIP level.
        SmartFoxServer.LoginVariables.AddRange(new UserVariable[] {
            new SFSUserVariable("fullName", "Me"), new SFSUserVariable("money", 5000d), new SFSUserVariable("avatar", ""),
            new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 1) });
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        Frames(5);
        Assert.Equal("LobbyScene", ActiveScene);
        // This ties the dictionary to the build: adding a scene to the build without listing it
        // here fails this check.
        Assert.Equal(SceneManager.sceneCountInBuildSettings, SceneGroups.Count);
        var failures = new List<string>();
        // Room ids start at 101, because the counter is incremented before each table room is
        // created.
        int roomId = 100;
        var bets = new Sfs2X.Entities.Data.SFSArray();
        bets.AddInt(100);
        foreach (var scene in SceneGroups)
        {
            if (scene.Value != null)
                SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(++roomId, "t" + roomId, scene.Value, true, 5,
                    new SFSRoomVariable("moneyReq", 100), new SFSRoomVariable("money", 100), new SFSRoomVariable("listBetMoney", bets), new SFSRoomVariable("gameState", "")));
            // Only exceptions raised after this count are attributed to the scene. Each is
            // reported with its type, its message and the first line of its stack trace.
            int before = PlayerLoop.Exceptions.Count;
            Load(scene.Key);
            Frames(30);
            failures.AddRange(PlayerLoop.Exceptions.Skip(before).Select(e => scene.Key + ": " + e.GetType().Name + " " + e.Message + " @ " + e.StackTrace?.Split('\n').FirstOrDefault()));
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }
}
