/*
 * Tests the 9k game lobby scene and the LoadingScene path into a game. Each test signs in,
 * subscribes to the game's room group and waits for the scene. It then works the table list: bet
 * bands, live room events, joining, quick start, creating, searching, leaving, invitations and
 * server notices. Helpers build tables as game rooms carrying a moneyReq variable. Another helper
 * sends server replies with an error code and the fixed message "Server says no". Rows are read
 * back as "id:players/max:bet" strings, so ordering and number formatting can be compared
 * directly.
 */
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game lobby (HiloLobbyScene): the table list by bet band, joining, creating, searching; and LoadingScene.</summary>
public class GameLobbyTests : GameTest
{
    /// <summary>
    /// Every table and every subscribe or unsubscribe uses this group id.
    /// </summary>
    private const string Game = LobbyManager.GAME_9K;

    /// <summary>
    /// Looked up on each use, because a reload replaces the controller and destroys the old one.
    /// </summary>
    private GameLobbyController Lobby { get { return Find<GameLobbyController>(); } }

    /// <summary>Signs in, then the lobby subscribes to the game's group: the server puts the client into the group's lobby room.</summary>
    private void SignInToGameLobby(double money = 1000, string scene = "HiloLobbyScene")
    {
        ISFSObject data = new SFSObject();
        // The userConfig sets table_show_red and user_vip_autojr for the lobby.
        data.PutUtfString("userConfig", "{\"table_show_red\":1000,\"user_vip_autojr\":-1}");
        SmartFoxServer.LoginData = data;
        // The money variable decides which bet band the lobby opens at.
        SmartFoxServer.LoginVariables.Add(new SFSUserVariable(UserDef.USER_MONEY_VARIABLE, money));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        FramesUntil("LobbyScene");
        // Answers the main lobby's profile request with empty data.
        Reply(ConstantData.GET_PROFILE_CMD, 0, new SFSObject());
        // The client has to be in the group's lobby room before subscribing. This room is not a
        // game room, so it never appears in the table list.
        SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(1, "lobby", Game, false, 0));
        Find<LobbySceneController>().OnClickSubcribeRoomGroup(Game);
        ISFSObject groupData = new SFSObject();
        groupData.PutUtfString("groupId", Game);
        Reply(ConstantData.EXT_ROOM_GROUP_SUBSCRIBE, 0, groupData);
        // Usually waits for HiloLobbyScene. The change-room test waits for LoadingScene instead.
        FramesUntil(scene);
    }

    private static void FramesUntil(string scene)
    {
        // Waits at most 20 frames, then fails if the scene has not become active.
        for (int i = 0; i < 20 && ActiveScene != scene; i++) Frames();
        Assert.Equal(scene, ActiveScene);
        // The two extra frames let the new scene's Start code run before the test looks things up.
        Frames(2);
    }

    private static void Reply(string cmd, int errorCode, ISFSObject data = null)
    {
        ISFSObject reply = new SFSObject();
        reply.PutInt(ConstantData.EXT_ERROR_CODE, errorCode);
        // Every reply carries this message, even on success. Error popups show it, as the
        // other-error test checks.
        reply.PutUtfString(ConstantData.EXT_ERROR_MSG, "Server says no");
        if (data != null) reply.PutSFSObject("data", data);
        SmartFoxServer.SendExtension(cmd, reply);
        Frames(2);
    }

    private static SFSRoom Table(int id, int bet, int users = 0, int max = 4)
    {
        // The fourth argument marks the room as a game room. moneyReq holds the table's bet.
        SFSRoom room = SmartFoxServer.CreateRoom(id, "t" + id, Game, true, max, new SFSRoomVariable("moneyReq", bet));
        // Sets the player count that the row shows as "users/max".
        room.UserCount = users;
        return room;
    }

    private string[] Rows()
    {
        // Rows read like "10:1/4:50". Bets use thousands separators, as in "5,000".
        return Lobby.contentPanel.GetComponentsInChildren<TableItemScript>()
            .Select(r => r.tableId + ":" + r.numOfPlayers.text + ":" + r.tableMoneyJoin.text).ToArray();
    }

    private void Band(int level)
    {
        Lobby.sliderRoomLevel.value = level;
        // The change handler is called directly after setting the slider value, then one frame
        // lets the rows rebuild.
        Lobby.OnChangeRoomLevel();
        Frames();
    }

    /// <summary>
    /// The last component of the type under the main canvas, or null when none is there.
    /// </summary>
    private static T Popup<T>() where T : Component { return Find<GameLobbyController>().canvasMain.GetComponentsInChildren<T>().LastOrDefault(); }

    [Fact]
    public void Open_ListsTheGroupsGameTablesFreeSeatsFirstThenByBet()
    {
        Table(10, 50, 1); Table(11, 100, 4); Table(12, 20); Table(13, 1000); Table(14, 90, 0, 5);
        // This room belongs to another game's group and must not be listed.
        SmartFoxServer.CreateRoom(20, "other", LobbyManager.GAME_BAUCUA, true, 4, new SFSRoomVariable("moneyReq", 30));
        SignInToGameLobby(money: 1000);
        // Table 13, with bet 1000, is in band 1, so it is left out. Non-full tables come first by
        // falling bet (90, 50, 20), and the full table 11 comes last.
        Assert.Equal(new[] { "14:0/5:90", "10:1/4:50", "12:0/4:20", "11:4/4:100" }, Rows());
    }

    [Fact]
    public void Open_ChoosesTheBandFromMoneyAndShowsMoneyAndRedTables()
    {
        Table(10, 50); Table(13, 1000); Table(14, 5000);
        // With 60000 chips the lobby opens at band 1, which holds bets 1000 and 5000. Table 10,
        // with bet 50, is in band 0 and stays hidden.
        SignInToGameLobby(money: 60000);
        Assert.Equal(new[] { "14:0/4:5,000", "13:0/4:1,000" }, Rows());
        // The first row, bet 5000, gets the second table sprite.
        Assert.Equal(Lobby.tablesSprite[1], Lobby.contentPanel.GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal("60,000", Find<CurrentChipScript>().textCurrentChip.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>
    /// Band limits: 1–100 is band 0, 101–5000 band 1, 5001–100000 band 2, and anything higher band
    /// 3.
    /// </summary>
    [Theory]
    [InlineData(1, 0)]
    [InlineData(100, 0)]
    [InlineData(101, 1)]
    [InlineData(5000, 1)]
    [InlineData(5001, 2)]
    [InlineData(100000, 2)]
    [InlineData(100001, 3)]
    public void Slider_ShowsEachBetInItsBand(int bet, int band)
    {
        Table(10, bet);
        SignInToGameLobby();
        for (int level = 0; level < 4; level++)
        {
            Band(level);
            // Exactly one band lists the table, and the others are empty.
            Assert.Equal(level == band ? 1 : 0, Rows().Length);
        }
    }

    [Fact]
    public void LiveUpdates_MoveRowsAndRefreshTheList()
    {
        SFSRoom stays = Table(10, 50), leaves = Table(11, 60), moves = Table(12, 70);
        SignInToGameLobby();
        SFSRoom added = Table(13, 80);
        // The added room 13 goes into the list without a reload.
        SmartFoxServer.Raise(SFSEvent.ROOM_ADD, "room", added);
        // Room 11 is removed from the room list before the event, so the lobby sees it gone.
        SmartFoxServer.RemoveRoom(leaves);
        SmartFoxServer.Raise(SFSEvent.ROOM_REMOVE, "room", leaves);
        stays.UserCount = 3;
        // Table 10's count rises to 3 of 4.
        SmartFoxServer.Raise(SFSEvent.USER_COUNT_CHANGE, "room", stays, "uCount", 3, "sCount", 0);
        ISFSObject change = new SFSObject();
        // Table 12's bet moves from 70 to 2000, out of band 0 and into band 1. The room variable
        // is updated too, so the list reads the new bet.
        change.PutInt("roomId", 12); change.PutLong("oldMoneyReq", 70); change.PutLong("newMoneyReq", 2000);
        moves.SetVariables(new[] { new SFSRoomVariable("moneyReq", 2000) });
        Reply(ConstantData.CHANGE_TABLE_BET, 0, change);
        // After all the events band 0 holds 13 and then 10 with 3 players. Table 11 is gone and 12
        // has moved.
        Assert.Equal(new[] { "13:0/4:80", "10:3/4:50" }, Rows());
        Band(1);
        Assert.Equal(new[] { "12:0/4:2,000" }, Rows());
    }

    [Fact]
    public void JoinTable_RowSendsJoinRoomAndTheJoinLoadsTheGame()
    {
        SFSRoom table = Table(10, 50);
        SignInToGameLobby();
        Lobby.contentPanel.GetChild(0).GetComponent<Button>().onClick.Invoke();
        // Clicking a row only sends a joinRoom extension with the room id. The scene changes once
        // the server puts the client into the room.
        Assert.Equal(10, SmartFoxServer.LastExtension(ConstantData.EXT_ROOM_JOIN).GetInt(ConstantData.ROOM_ID));
        SmartFoxServer.JoinRoom(table);
        FramesUntil(LobbyManager.SCENE_GAME_9K);
    }

    /// <summary>
    /// Not enough money uses different codes per command: 19 for joinRoom and 20 for autoJR.
    /// </summary>
    [Theory]
    [InlineData("joinRoom", 19)]
    [InlineData("autoJR", 20)]
    public void JoinOrQuickStart_NotEnoughMoneyShowsItsPopup(string cmd, int code)
    {
        SignInToGameLobby();
        Reply(cmd, code);
        Assert.True(Lobby.popupNotEnoughMoney.activeSelf);
        Assert.Equal("Buy chip to continue", Lobby.popupNotEnoughMoney.GetComponent<PopupCommonScript>().textMessage.text);
    }

    /// <summary>
    /// The same codes swapped between the commands count as ordinary errors.
    /// </summary>
    [Theory]
    [InlineData("joinRoom", 20)]
    [InlineData("autoJR", 19)]
    public void JoinOrQuickStart_OtherErrorShowsItsPopupWhoseOkReloadsTheLobby(string cmd, int code)
    {
        SignInToGameLobby();
        Reply(cmd, code);
        PopupErrorScript popup = Popup<PopupErrorScript>();
        Assert.Equal("Server says no", popup.textMessage.text);
        GameLobbyController lobby = Lobby;
        popup.OnButtonOkClicked();
        Frames(3);
        // Unity's overloaded equality reports the old controller as null once it is destroyed,
        // which proves the scene was reloaded.
        Assert.True(lobby == null);
        Assert.Equal("HiloLobbyScene", ActiveScene);
    }

    [Fact]
    public void QuickStart_SendsAutoJoin()
    {
        SignInToGameLobby();
        Lobby.OnQuickStartClicked();
        Assert.Single(SmartFoxServer.Extensions(ConstantData.EXT_ROOM_AUTO_JOIN));
    }

    [Theory]
    [InlineData(6, true)]
    [InlineData(0, false)]
    public void CreateTable_SendsTheChosenBetPlayersAndFastFlag(int players, bool fast)
    {
        SignInToGameLobby();
        Lobby.GetPivotInfo();
        // Opening the create panel starts with a pivot (bet suggestion) request.
        Assert.Single(SmartFoxServer.Extensions(ConstantData.EXT_SUGGEST_PIVOT));
        ISFSObject pivots = new SFSObject();
        ISFSArray values = SFSArray.NewInstance();
        values.AddInt(10); values.AddInt(50); values.AddInt(200);
        pivots.PutSFSArray("pivots", values);
        Reply(ConstantData.EXT_SUGGEST_PIVOT, 0, pivots);
        CreateTableController panel = Lobby.panelCreateTable.GetComponent<CreateTableController>();
        // The panel starts at the first pivot, 10. Next moves it to 50, the bet that is sent.
        Assert.Equal("10", panel.textChipValue.text);
        panel.OnButtonNextClicked();
        panel.SetMaxUsers(players);
        panel.toggleFast.isOn = fast;
        panel.buttonCreate.onClick.Invoke();
        ISFSObject sent = SmartFoxServer.LastExtension(ConstantData.CREATE_ROOM_CMD);
        Assert.Equal(50, sent.GetInt(ConstantData.ROOM_VARIABLE_MONEY));
        // A max-user count is sent only when it is above zero.
        Assert.Equal(players > 0, sent.ContainsKey(ConstantData.ROOM_VARIABLE_MAX_USER));
        if (players > 0) Assert.Equal(players, sent.GetInt(ConstantData.ROOM_VARIABLE_MAX_USER));
        Assert.Equal(fast, sent.GetBool(ConstantData.ROOM_VARIABLE_IS_FAST));
    }

    /// <summary>
    /// Searching for "1" finds the group's lobby room, which is not a game room, so it shows not
    /// found just like "99".
    /// </summary>
    [Theory]
    [InlineData("10", 10)]
    [InlineData("1", 0)]
    [InlineData("99", 0)]
    public void Search_JoinsAGameRoomFoundElseShowsNotFound(string typed, int joined)
    {
        Table(10, 50);
        SignInToGameLobby();
        SearchTableScript search = Lobby.panelSearchTable.GetComponent<SearchTableScript>();
        search.inputFieldTableId.text = typed;
        search.OnButtonFindClicked();
        // The ?? 0 maps "no joinRoom sent" to 0.
        Assert.Equal(joined, SmartFoxServer.LastExtension(ConstantData.EXT_ROOM_JOIN)?.GetInt(ConstantData.ROOM_ID) ?? 0);
        if (joined == 0) Assert.Equal("Table " + typed + " not found", Popup<PopupErrorScript>().textMessage.text);
    }

    [Fact]
    public void Back_UnsubscribesAndTheReplyLoadsTheLobby()
    {
        SignInToGameLobby();
        Lobby.OnBackClicked();
        // Leaving the lobby unsubscribes from the group, and the scene change waits for the reply.
        Assert.Equal(Game, SmartFoxServer.LastExtension(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE).GetUtfString("groupId"));
        Reply(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE, 0);
        FramesUntil("LobbyScene");
        // Answers the main lobby's profile request after it loads.
        Reply(ConstantData.GET_PROFILE_CMD, 0, new SFSObject());
    }

    private static void Invite(long roomId)
    {
        ISFSObject p = new SFSObject();
        // The popup text is built from the inviter's name and chips (900) and the room bet (50).
        p.PutLong("roomId", roomId); p.PutInt("moneyRoom", 50); p.PutUtfString("username", "Bob"); p.PutDouble("moneyUser", 900);
        SmartFoxServer.Raise(SFSEvent.INVITATION, "invitation", new SFSInvitation(SmartFoxServer.CreateUser("Bob"), SmartFoxServer.Client.MySelf, 15, p));
        Frames(2);
    }

    [Theory]
    [InlineData(PopupCommonScript.EventType.POSITIVE, 1)]
    [InlineData(PopupCommonScript.EventType.NEGATIVE, 1)]
    [InlineData(PopupCommonScript.EventType.NEGATIVE_ALL, 0)]
    public void Invitation_OnePopupAcceptJoinsRefuseClosesRefuseAllSaves(PopupCommonScript.EventType button, int enabledAfter)
    {
        // A second invitation while a popup is open does not open another popup.
        SignInToGameLobby();
        Invite(10);
        Invite(11);
        PopupCommonScript popup = Popup<PopupCommonScript>();
        Assert.Single(Lobby.canvasMain.GetComponentsInChildren<PopupCommonScript>());
        Assert.Equal("Bob 900 chips invite you to join in the room bet 50", popup.textMessage.text);
        popup.OnButtonClicked(button);
        // Any button detaches the popup. Only accept joins, and it joins the first invitation's
        // room, 10.
        Assert.Null(popup.transform.parent);
        Assert.Equal(button == PopupCommonScript.EventType.POSITIVE ? 10 : 0,
            SmartFoxServer.LastExtension(ConstantData.EXT_ROOM_JOIN)?.GetInt(ConstantData.ROOM_ID) ?? 0);
        // Only "refuse all" stores 0 under this key, and the default read back is 1.
        Assert.Equal(enabledAfter, PlayerPrefs.GetInt("TVP.PopupInvitationEnable", 1));
        Invite(12);
        // A later invitation still brings up a popup after each button.
        Assert.NotNull(Popup<PopupCommonScript>());
    }

    [Theory]
    [InlineData(0)]
    [InlineData(5)]
    public void ChangeRoom_LoadingSceneAsksForATableAtTheBetAndJoinsOrReturns(int errorCode)
    {
        SFSRoom table = Table(10, 500);
        // These PlayerPrefs values make the sign-in end in LoadingScene rather than the lobby.
        PlayerPrefs.SetInt("playerChangeRoom9k", 1);
        PlayerPrefs.SetInt("changeRoomMoneyReq", 500);
        PlayerPrefs.SetString("roomName", "t9");
        SignInToGameLobby(scene: "LoadingScene");
        // After 1.1 seconds LoadingScene asks for a table at the stored bet 500. The request is
        // marked as a change of room and names the room "t9".
        Run(1.1f);
        ISFSObject sent = SmartFoxServer.LastExtension("autoJRWithTableBet");
        Assert.Equal(500L, sent.GetLong("tableBet"));
        Assert.True(sent.GetBool("isChangeRoom"));
        Assert.Equal("t9", sent.GetUtfString("roomName"));
        if (errorCode == 0) SmartFoxServer.JoinRoom(table);
        else Reply("autoJRWithTableBet", errorCode);
        // A join loads the game scene. Error 5 sends the client back to the game lobby.
        FramesUntil(errorCode == 0 ? LobbyManager.SCENE_GAME_9K : "HiloLobbyScene");
    }

    /// <summary>
    /// With 1000 chips the popup shows the formatted amount and nothing more is asked for. With 0
    /// there is no popup and one free-chip info request is sent.
    /// </summary>
    [Theory]
    [InlineData(1000, "You have received 1,000 chips")]
    [InlineData(0, null)]
    public void LifeTimeFreeChips_ShowsTheChipsOrOpensFreeChips(long chips, string message)
    {
        SignInToGameLobby();
        ISFSObject data = new SFSObject();
        data.PutLong("totalChipsReceived", chips); data.PutInt("totalRemaining", 0);
        Reply(ConstantData.EXT_LIFE_TIME_FREE_CHIP, 0, data);
        Assert.Equal(message, Popup<PopupErrorScript>()?.textMessage.text);
        Assert.Equal(message == null ? 1 : 0, SmartFoxServer.Extensions(ConstantData.CMD_FREE_CHIP_INFO).Count);
    }

    [Fact]
    public void BonusNewAccAndNotifyIngame_ShowTheServersText()
    {
        SignInToGameLobby();
        ISFSObject bonus = new SFSObject(), notice = new SFSObject();
        bonus.PutLong("moneyBonus", 500);
        notice.PutUtfString("content", "Server maintenance at noon");
        Reply(ConstantData.EXT_AUTO_BONUS_NEW_ACC, 0, bonus);
        Reply(ConstantData.EXT_AUTO_NOTIFY_INGAME, 0, notice);
        // The bonus text includes the moneyBonus value. The notice shows the server's content
        // unchanged.
        Assert.Equal("Congratulations! You got 500 chips for new account", Popup<PopupErrorScript>().textMessage.text);
        Assert.Equal("Server maintenance at noon", Popup<IngameNotifyController>().textContent.text);
    }
}
