/*
 * Drives a signed-in session against the in-memory SmartFoxServer and checks how the client reacts
 * to server events: user variable updates, extension pushes, a ban, lost connections, lag monitor
 * pings, buddy messages and app pause. Each test first goes through SignIn, which leaves the
 * client in the lobby with an empty profile. It then raises events and advances frames or seconds.
 * Finally it inspects the profile, the GUI events recorded by Listen, the requests the client sent
 * and the active scene.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

/// <summary>The signed-in session's server events (ServerConnection, SmartFoxConnection).</summary>
public class ServerEventsTests : GameTest
{
    /// <summary>Boots, plays now with the login data and variables given, and reaches the lobby.</summary>
    private static User SignIn(string userConfig = "{}", params UserVariable[] vars)
    {
        SFSObject data = new SFSObject();
        // The session S1 is what the banned test later expects to find in the logout address. The
        // user config JSON is what the getters read.
        data.PutUtfString("session", "S1");
        data.PutUtfString("userConfig", userConfig);
        SmartFoxServer.LoginData = data;
        SmartFoxServer.LoginVariables.AddRange(vars);
        // This starts from AwakeScene, so the whole boot path runs before the login screen
        // appears.
        PlayerLoop.Start("AwakeScene");
        Frames(3);
        Find<LoginController>().OnClickPlayNow();
        Frames(5);
        Assert.Equal("LobbyScene", ActiveScene);
        // A fresh profile replaces whatever the lobby filled in, so later checks see only values
        // written after sign-in. The other-user test relies on its money staying 0.
        LobbyManager.Instance.UserProfile = new UserProfileEntity();
        return SmartFoxServer.Client.MySelf;
    }

    /// <summary>Records the values of every GUI event of that type.</summary>
    private static List<object> Listen(string guiEvent)
    {
        List<object> seen = new List<object>();
        // The listener stays registered, so the list keeps growing with every later event of that
        // type.
        GUIManager.Instance.AddGUIEventListener(guiEvent, (t, v) => seen.Add(v));
        return seen;
    }

    /// <summary>
    /// Wraps data the way extension handlers expect it: a success error code plus the payload under
    /// "data".
    /// </summary>
    private static SFSObject Reply(SFSObject data)
    {
        SFSObject reply = new SFSObject();
        reply.PutInt(ConstantData.EXT_ERROR_CODE, (int)ExtError.SUCCESS);
        reply.PutSFSObject("data", data);
        return reply;
    }

    [Fact]
    public void OwnUserVariables_UpdateProfileAndRaiseGuiEvents()
    {
        User me = SignIn();
        List<object> money = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY), name = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_NAME),
            inbox = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX), rewards = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_REWARDS),
            vip = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_VIP), mau = Listen(GUIEvent.GUI_USER_VARIABLE_UPDATE_ISMAU);

        // One update carries eight variables. Only six have GUI events; avatarType and
        // isFreeUpdateName are checked on the profile alone.
        SmartFoxServer.SetUserVariables(me, new SFSUserVariable("money", 500.0), new SFSUserVariable("fullName", "Bob"),
            new SFSUserVariable("totalAvailableInboxs", 3), new SFSUserVariable("totalAvailableRewards", 2), new SFSUserVariable("vip", 4),
            new SFSUserVariable("avatarType", 5), new SFSUserVariable("isFreeUpdateName", true), new SFSUserVariable("isMau", true));
        // One frame lets the client dispatch the variable update.
        Frames(1);

        UserProfileEntity p = LobbyManager.Instance.UserProfile;
        Assert.Equal((500.0, "Bob", 3, 2, 4, 5, true, true), (p.money, p.fullName, p.inboxNumber, p.rewardsNumber, p.vip, p.avatarType, p.isFreeUpdateName, p.isMau));
        // Single fails if an event fired twice or not at all, so each of the six variables must
        // raise its event exactly once.
        Assert.Equal(new object[] { 500.0, "Bob", 3, 2, 4, true }, new[] { money, name, inbox, rewards, vip, mau }.Select(l => l.Single()));
    }

    [Fact]
    public void OtherUsersVariables_LeaveTheProfile()
    {
        SignIn();
        // The same money update aimed at another user must not reach my profile.
        SmartFoxServer.SetUserVariables(SmartFoxServer.CreateUser("other"), new SFSUserVariable("money", 500.0));
        Frames(1);
        Assert.Equal(0, LobbyManager.Instance.UserProfile.money);
    }

    /// <summary>
    /// With auto_level 2 in the user config, VIP 3 reaches the level, and the getters report the
    /// countryCode and isMau variables as sent: MM and true. VIP 1 is below the level, so the
    /// country comes back as VN and Mau as false, although the variables say MM and true.
    /// </summary>
    [Theory]
    [InlineData(3, "MM", true, true)]
    [InlineData(1, "VN", false, false)]
    public void Getters_AnswerFromSignedInUser_CountryAndMauFromAutoLevel(int vip, string country, bool isMau, bool isMM)
    {
        SignIn("{\"auto_level\":2}", new SFSUserVariable("money", 1234.0), new SFSUserVariable("vip", vip), new SFSUserVariable("countryCode", "MM"),
            new SFSUserVariable("isMau", true), new SFSUserVariable("email", "a@b.com"), new SFSUserVariable("userId", 77));
        LobbyManager.Instance.SetBomMauChanelInfo(0, "cate", "Channel");
        ServerConnection sc = ServerConnection.Instance;

        Assert.Equal((1234.0, vip, 77, "a@b.com"), (sc.GetMoney(), sc.GetUserVip(), sc.GetUserID(), sc.GetEmail()));
        Assert.Equal((country, isMau, isMM), (sc.GetCountryCode(), sc.GetIsMau(), sc.IsCountryCodeMM()));
        // SignIn emptied the profile, so this money was written into it after sign-in.
        Assert.Equal(1234.0, LobbyManager.Instance.UserProfile.money);
    }

    /// <summary>
    /// Each pair is a server command and the GUI event its push should raise.
    /// </summary>
    public static TheoryData<string, string> PushesToGuiEvents = new TheoryData<string, string>
    {
        { ConstantData.EXT_LIFE_TIME_FREE_CHIP, GUIEvent.GUI_LIFE_TIME_FREE_CHIP },
        { ConstantData.EXT_REWARD_VIDEO_ADS_REMAINING, GUIEvent.GUI_REWARD_ADS_REMAINING },
        { ConstantData.EXT_LINK_ACCOUNT, GUIEvent.GUI_USER_LINK_ACCOUNT },
        { ConstantData.EXT_CHANGE_PWD, GUIEvent.GUI_USER_CHANGE_PWD },
        { "notiReqBuddy", GUIEvent.GUI_BUDDY_NEW_REQUEST },
    };

    [Theory]
    [MemberData(nameof(PushesToGuiEvents))]
    public void ServerPush_RaisesItsGuiEvent(string cmd, string guiEvent)
    {
        SignIn();
        List<object> seen = Listen(guiEvent);
        // One payload carries the fields the different handlers read, so the same data serves
        // every row.
        SFSObject data = new SFSObject();
        data.PutLong("totalChipsReceived", 10);
        data.PutLong("money", 10);
        data.PutShort("totalRemaining", 2);

        SmartFoxServer.SendExtension(cmd, Reply(data));
        Frames(1);

        Assert.Single(seen);
        // Only the buddy request sets the new-buddy notice flag.
        Assert.Equal(cmd == "notiReqBuddy", LobbyManager.Instance.IsNewBuddyNotice);
    }

    [Fact]
    public void RewardVideoFinished_AsksForTheRemainingCount()
    {
        SignIn();
        SmartFoxServer.SendExtension(ConstantData.EXT_REWARD_VIDEO_ADS_FINISHED, new SFSObject());
        Frames(1);
        // A finished reward video is answered by a request for the remaining count.
        Assert.NotNull(SmartFoxServer.LastExtension(ConstantData.EXT_REWARD_VIDEO_ADS_REMAINING));
    }

    [Fact]
    public void UserUpVipLevel_ShowsTheNoticePopup()
    {
        SignIn();
        SmartFoxServer.SendExtension(ConstantData.USER_UP_VIP_LV, Reply(new SFSObject()));
        Frames(1);

        PopupErrorScript popup = Find<PopupErrorScript>();
        Assert.Equal("Notice", popup.textTitle.text);
        // The popup text is checked exactly as the client shows it.
        Assert.Equal("Congration! You have up level!!!!", popup.textMessage.text);
    }

    [Fact]
    public void Banned_LogsOutClearsSessionAndShowsBannedPopupOnLogin()
    {
        // The local HTTP server receives the logout call, because LOGOUT_URL points at it before
        // signing in.
        using (LocalServer server = new LocalServer())
        {
            LoginConfig.LOGOUT_URL = server.Url + "/logout";
            SignIn();

            SmartFoxServer.SendExtension(ConstantData.USER_BANNED, new SFSObject());
            // Runs until the login screen is active; the extra second lets the banned popup come
            // up.
            LocalServer.RunUntil(() => ActiveScene == "LoginScene");
            Run(1);

            Assert.Contains(SmartFoxServer.Requests, r => r is LogoutRequest);
            // The logout call carries the session from SignIn, the current time and a signature of
            // 32 lowercase hex digits.
            Assert.Matches(@"^/logout\?session=S1&timecurrent=\d+&sig=[0-9a-f]{32}$", server.Requests.Single().PathAndQuery);
            // The saved login session is emptied, so the next start does not sign in with it.
            Assert.Equal("", PlayerPrefs.GetString("SELRILIA.LoginSession"));
            Assert.StartsWith("You have been banned", Find<PopupErrorScript>().textMessage.text);
        }
    }

    /// <summary>
    /// An UNKNOWN reason sends the client back to login, while a MANUAL disconnect leaves it in the
    /// lobby.
    /// </summary>
    [Theory]
    [InlineData(ClientDisconnectionReason.UNKNOWN, "LoginScene")]
    [InlineData(ClientDisconnectionReason.MANUAL, "LobbyScene")]
    public void ConnectionLost_NotByTheUser_ReturnsToLogin(string reason, string scene)
    {
        SignIn();
        SmartFoxServer.LoseConnection(reason);
        Frames(2);
        Assert.Equal(scene, ActiveScene);
    }

    [Fact]
    public void LagMonitorPings_KeepTheSession_NoPongFor30SecondsDropsTheClientAndReturnsToLogin()
    {
        SignIn();
        // Forty seconds produce ten pings, one every four seconds, and the session stays in the
        // lobby.
        Run(40);
        Assert.Equal(10, SmartFoxServer.Requests.OfType<PingPongRequest>().Count());
        Assert.Equal("LobbyScene", ActiveScene);
        // Once pings stop, the client tolerates 29 silent seconds and gives up by 31, returning to
        // login with no connection object left.
        SmartFoxServer.Client.EnableLagMonitor(false);
        Run(29);
        Assert.Equal("LobbyScene", ActiveScene);
        Run(2);
        Assert.Equal("LoginScene", ActiveScene);
        Assert.Null(ServerConnection.Instance.sfs);
    }

    [Fact]
    public void BuddyMessages_KeptPerBuddyAtMost51_ReceivedMarksNew()
    {
        SignIn();
        List<object> seen = Listen(GUIEvent.GUI_BUDDY_MESSAGE);
        SFSBuddy buddy = new SFSBuddy(1, "friend");
        buddy.SetVariable(new SFSBuddyVariable("$userId", 7));
        SFSObject to9 = new SFSObject();
        to9.PutInt("SendToBuddy", 9);

        SmartFoxServer.Raise(SFSBuddyEvent.BUDDY_MESSAGE, "isItMe", true, "data", to9, "message", "hi", "buddy", null);
        // 53 received messages against a limit of 51 drop the two oldest, m0 and m1, so the list
        // runs from m2 to m52. All 54 messages, including mine, still raise a GUI event.
        for (int i = 0; i < 53; i++)
            SmartFoxServer.Raise(SFSBuddyEvent.BUDDY_MESSAGE, "isItMe", false, "data", new SFSObject(), "message", "m" + i, "buddy", buddy);
        Frames(1);

        Dictionary<int, BuddyMessage> kept = ServerConnection.Instance.BuddiesMessage;
        Assert.Equal(("hi", false), (kept[9].Messages.Single().message, kept[9].hasNewMessage));
        Assert.Equal(51, kept[7].Messages.Count);
        Assert.Equal(("m2", "m52", true), (kept[7].Messages[0].message, kept[7].Messages[50].message, kept[7].hasNewMessage));
        Assert.Equal(54, seen.Count);
    }

    [Fact]
    public void AppPause_TellsServerBackgroundAndForeground_ForegroundOfflineRestarts()
    {
        SignIn();
        // Pausing and resuming each send their extension at once, without waiting for a frame.
        PlayerLoop.Pause(true);
        Assert.NotNull(SmartFoxServer.LastExtension(ConstantData.EXT_ON_BACKGROUND));
        PlayerLoop.Pause(false);
        Assert.NotNull(SmartFoxServer.LastExtension(ConstantData.EXT_ON_FOREGROUND));

        // Resuming after the connection was lost restarts the game from AwakeScene.
        SmartFoxConnection.Connection.Disconnect();
        PlayerLoop.Pause(false);
        Frames(1);
        Assert.Equal("AwakeScene", ActiveScene);
    }
}
