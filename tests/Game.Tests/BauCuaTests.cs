/*
 * Runs the Bau Cua table scene end to end through SmartFoxServer. OpenTable signs in as a guest,
 * answers the profile request, creates room 10 with the wanted number of other players and joins
 * it, then steps frames until the deckBaucua scene is active. Each test works on the
 * PlayerBauCuaController that OpenTable returns: seating and the count of hidden players, leaving,
 * quitting from the deck menu, the info popup for a seat, the bowl's animation and dice, seat
 * money and target positions, and chat. Seat and Money reach a player's PlayerController and its
 * money label through the prefab's child names.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BauCuaTests : GameTest
{
    /// <summary>
    /// Looked up by id 10 on each use, because OpenTable creates the room with that id.
    /// </summary>
    private static SFSRoom room { get { return SmartFoxServer.GetRoom(10); } }

    private static UserVariable[] Vars(string name, double money)
    {
        // Every player built here gets userId 1 and an empty avatar; only the name and the money
        // differ.
        return new UserVariable[] { new SFSUserVariable("fullName", name), new SFSUserVariable("money", money),
            new SFSUserVariable("avatar", ""), new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 1), new SFSUserVariable("userId", 1) };
    }

    /// <summary>
    /// Example: Other(3) is user "P3" with SFS id 3 and money 300.
    /// </summary>
    private static SFSUser Other(int i) { return SmartFoxServer.CreateUser("P" + i, i, Vars("P" + i, 100 * i)); }

    /// <summary>Signs in as a guest, then the server joins the client into a Bau Cua room holding `others` players.</summary>
    internal static PlayerBauCuaController OpenTable(int others)
    {
        // My money of 5000 is what the seat later shows as "$ 5,000".
        SmartFoxServer.LoginVariables.AddRange(Vars("Me", 5000));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        // The loop stops as soon as the lobby is active, so 100 is only an upper bound on the
        // frames it waits.
        for (int i = 0; i < 100 && ActiveScene != "LobbyScene"; i++) Frames();
        SFSObject profile = new SFSObject();
        profile.PutInt(ConstantData.EXT_ERROR_CODE, 0);
        profile.PutSFSObject("data", new SFSObject());
        SmartFoxServer.SendExtension(ConstantData.GET_PROFILE_CMD, profile);
        Frames(2);
        // The room must exist before the others are added and before the client joins it.
        SmartFoxServer.CreateRoom(10, "baucua1", LobbyManager.GAME_BAUCUA, true, 20);
        for (int i = 1; i <= others; i++) SmartFoxServer.AddUser(room, Other(i));
        SmartFoxServer.JoinRoom(room);
        // This waits for up to 300 frames, and the two extra frames after it let the table finish
        // starting before the asserts.
        for (int i = 0; i < 300 && ActiveScene != "deckBaucua"; i++) Frames();
        Frames(2);
        Assert.Equal("deckBaucua", ActiveScene);
        // Setup counts as passing only if no frame threw.
        Assert.Empty(PlayerLoop.Exceptions);
        return Find<PlayerBauCuaController>();
    }

    private static PlayerController Seat(PlayerBauCuaController table, int id)
    {
        return table.getUserById(id).GetComponent<PlayerController>();
    }

    private static string Money(PlayerController pc)
    {
        // This reaches the label through the seat's first child, then panel_player_money, then
        // tx_player_money.
        return pc.transform.GetChild(0).Find("panel_player_money").Find("tx_player_money").GetComponent<Text>().text;
    }

    [Fact]
    public void OpenTable_SeatsEveryoneAndCountsThePlayersBeyondEight()
    {
        // Nine others plus me makes ten players, one more than the eight other seats shown.
        PlayerBauCuaController table = OpenTable(9);
        User me = SmartFoxServer.Client.MySelf;
        Assert.Equal("$ 5,000", Money(Seat(table, me.Id)));
        Assert.True(table.player.activeSelf);
        List<User> others = room.PlayerList.Where(u => u != me).ToList();
        // The others take seat indexes 1 to 9, in the order of the room's player list.
        Assert.Equal(Enumerable.Range(1, 9), others.Select(u => Seat(table, u.Id).IndexSeat));
        Assert.Equal("1", table.tx_totalUserHide.text);
        // The eight shown seats and the group position are nine different positions, so no shown
        // seat overlaps the group.
        Assert.Equal(9, others.Take(8).Select(u => table.getUserById(u.Id).transform.position).Append(table.getPosGroupUser()).Distinct().Count());
        // The ninth player's seat object keeps its own position; getPosUserById sends its targets
        // to the group position instead (see SeatMoney).
        Assert.Equal(new Vector3(-30, -8, 0), table.getUserById(others[8].Id).transform.position);

        // After the third other leaves, eight others remain and all fit, so the hidden count falls
        // to 0.
        SmartFoxServer.RemoveUser(room, others[2], true);
        Frames(2);
        Assert.Null(table.getUserById(others[2].Id));
        Assert.Equal("0", table.tx_totalUserHide.text);

        SFSUser late = Other(20);
        SmartFoxServer.AddUser(room, late, true);
        Frames();
        // The late joiner takes seat 3, the seat the leaver freed.
        Assert.Equal(3, Seat(table, late.Id).IndexSeat);
        Assert.Equal(Seat(table, late.Id).transform.position, table.getPosUserById(late.Id));
        Assert.Equal("P20", Seat(table, late.Id).transform.GetChild(0).Find("panel_player_info").Find("tx_player_name").GetComponent<Text>().text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>
    /// lobby comes from the server's answer: one value goes to the lobby, one to the room list, and
    /// 0 keeps the table open.
    /// </summary>
    [Theory]
    [InlineData(HiloUtils.EXIT_ROOM_SCENE_LIST_GAME, "LobbyScene")]
    [InlineData(HiloUtils.EXIT_ROOM_SCENE_LIST_ROOM, "HiloLobbyScene")]
    [InlineData(0, "deckBaucua")]
    public void MyOwnLeaving_KeepsMySeatAndTheServersAnswerPicksTheScene(int lobby, string scene)
    {
        PlayerBauCuaController table = OpenTable(1);
        // Even after my own leave event, my seat stays mine and stays visible until the server
        // answers.
        SmartFoxServer.RemoveUser(room, SmartFoxServer.Client.MySelf, true);
        Frames();
        Assert.Same(table.player, table.getUserById(SmartFoxServer.Client.MySelf.Id));
        Assert.True(table.player.activeSelf);
        SFSObject answer = new SFSObject();
        SFSObject data = new SFSObject();
        data.PutInt("lobby", lobby);
        answer.PutSFSObject("data", data);
        SmartFoxServer.SendExtension(HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM, answer, room);
        Frames(3);
        Assert.Equal(scene, ActiveScene);
    }

    [Fact]
    public void Menu_OpensAndReservingTheQuitSendsTheExitRequest()
    {
        PlayerBauCuaController table = OpenTable(1);
        DeckMenu menu = DeckMenu.Instance;
        table.onClickSettingDeck();
        Assert.True(menu.isShow);
        // The first quit click sends the exit request and offers "Undo quit".
        menu.OnQuitClick();
        Assert.Equal("Undo quit", menu.textButtonQuit.text);
        Assert.Single(SmartFoxServer.Extensions(HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM));
        Assert.Equal(room, SmartFoxServer.Extensions(HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM)[0].Room);

        table.onClickSettingDeck();
        // A second click undoes the quit without sending another request, so the request count
        // stays at one.
        menu.OnQuitClick();
        Assert.Equal("Lobby", menu.textButtonQuit.text);
        Assert.Single(SmartFoxServer.Extensions(HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM));
    }

    [Fact]
    public void TappingAnotherSeat_OpensTheirInfo()
    {
        PlayerBauCuaController table = OpenTable(1);
        Seat(table, room.PlayerList.First(u => !u.IsItMe).Id).ViewUserInfo();
        Assert.Equal("P1", UserInfo.Instance.txName.text);
    }

    [Fact]
    public void Bowl_MovesSetTheAnimationStateAndShowDiceShowsTheFaces()
    {
        OpenTable(0);
        BowlBaucuaController bowl = Find<BowlBaucuaController>();
        Animator anim = bowl.GetComponent<Animator>();
        bowl.startMoveStartGame();
        Assert.Equal(2, anim.GetInteger("state"));
        bowl.eventEndMoveStartGame();
        Assert.Equal(0, anim.GetInteger("state"));
        bowl.startMoveEndGame();
        Assert.Equal(1, anim.GetInteger("state"));
        bowl.eventEndMoveEndGame();
        Assert.Equal(0, anim.GetInteger("state"));

        // Dice values are 1-based indexes into listFaceDice: 1, 6 and 3 show faces 0, 5 and 2.
        bowl.showDice(new List<int> { 1, 6, 3 });
        Assert.Equal(new[] { bowl.listFaceDice[0], bowl.listFaceDice[5], bowl.listFaceDice[2] },
            bowl.listDice.Take(3).Select(d => d.GetComponent<SpriteRenderer>().sprite));
        // A list of two values leaves the dice as they were, so the first die keeps the face for 1
        // from the call above.
        bowl.showDice(new List<int> { 2, 2 });
        Assert.Equal(bowl.listFaceDice[0], bowl.listDice[0].GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void SeatMoney_UpdatesAtOnceOrCountsUp_AndPositionsAreFoundById()
    {
        PlayerBauCuaController table = OpenTable(9);
        User me = SmartFoxServer.Client.MySelf;
        List<User> others = room.PlayerList.Where(u => u != me).ToList();
        // updateMoneyUserOndeck sets every seat's label at once from the money user variables.
        SmartFoxServer.SetUserVariables(me, new SFSUserVariable("money", 7000d));
        SmartFoxServer.SetUserVariables(others[0], new SFSUserVariable("money", 2500d));
        table.updateMoneyUserOndeck();
        Assert.Equal("$ 7,000", Money(Seat(table, me.Id)));
        Assert.Equal("$ 2,500", Money(Seat(table, others[0].Id)));

        // My money counts up over frames: after one frame the label is not yet $ 8,000, and after
        // 15 more it is.
        table.updateMoneyUserMe(8000);
        SmartFoxServer.SetUserVariables(others[0], new SFSUserVariable("money", 1500d));
        table.updateMoneyUserOther(others[0]);
        Frames();
        Assert.NotEqual("$ 8,000", Money(Seat(table, me.Id)));
        Frames(15);
        Assert.Equal("$ 8,000", Money(Seat(table, me.Id)));
        Assert.Equal("$ 1,500", Money(Seat(table, others[0].Id)));

        // Hidden players take the group's position with z set to 0, so (4, 5, 6) becomes (4, 5,
        // 0).
        table.transPosUserGroup.position = new Vector3(4, 5, 6);
        Assert.Equal(new Vector3(4, 5, 0), table.getPosUserById(others[8].Id));
        Assert.Equal(table.getUserById(others[0].Id).transform.position, table.getPosUserById(others[0].Id));
        Assert.Equal(table.player.transform.position, table.getPosUserById(me.Id));
        // An id with no seat gives Vector3.zero.
        Assert.Equal(Vector3.zero, table.getPosUserById(999));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void Chat_MyPhraseShowsOverMySeat()
    {
        PlayerBauCuaController table = OpenTable(0);
        // Clicks the first quick-phrase button in the chat's phrase list.
        ChatController.Instance.GetComponentInChildren<ContentChat>().GetComponentInChildren<Button>().onClick.Invoke();
        Assert.Equal(ChatConstantData.listContentChat[0], table.player.GetComponent<PlayerController>().img_chat_msg.GetComponentInChildren<Text>().text);
    }
}
