/*
 * Plays the 9k and 9k2 table scenes end to end against SmartFoxServer. Open signs in through the
 * login screen, waits for the lobby, creates a room with a stake of 100 and a bet list, seats the
 * other users and then me, and waits for the deck scene. Server messages are pushed with Reply,
 * which wraps data built by Obj, Ints and Objs in an extension response with err_code 0. Open
 * fills the fields that every helper reads, so each test calls it first. Assertions read seat
 * widgets, card sprites, button labels and the requests the client sent.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NineKTests : GameTest
{
    /// <summary>
    /// Set by Open and used by the helpers and tests after it. They stay null until Open has run.
    /// </summary>
    private SFSRoom room;
    private User me;
    private Main9K main;
    private Main9K2 main2;
    private CalreTo view;

    /// <summary>Signs in with "play now"; the server seats me (PlayerId, or a spectator) at a table of that game and size, with the others already there.</summary>
    private void Open(int maxUsers, int myPlayerId, string game, params SFSUser[] others)
    {
        // My login variables are queued before the login scene loads. The signed-in user therefore
        // has name Me, user id 7 and money 5000. The raise slider maximum and the all-in amount
        // rely on these values.
        SmartFoxServer.LoginVariables.AddRange(Vars("Me", 7, 5000));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        // Waits up to 20 frames for the lobby and then two more. If the lobby never loads, the
        // loop simply ends and the later lookups fail.
        for (int i = 0; i < 20 && ActiveScene != "LobbyScene"; i++) Frames();
        Frames(2);
        SFSArray bets = new SFSArray();
        bets.AddInt(100);
        bets.AddInt(500);
        // Room id 10, name Table 10, a money requirement of 100 and a bet list of 100 and 500.
        // Tests later read back 100 as the stake and Table 10 when changing room.
        room = SmartFoxServer.CreateRoom(10, "Table 10", game, true, maxUsers, new SFSRoomVariable("moneyReq", 100), new SFSRoomVariable("listBetMoney", bets));
        foreach (SFSUser u in others) SmartFoxServer.AddUser(room, u);
        // A negative player id joins as a spectator, which is the fourth argument. The other users
        // were added before this join, so they are present when the table scene builds.
        SmartFoxServer.JoinRoom(room, myPlayerId, null, myPlayerId < 0);
        for (int i = 0; i < 20 && !ActiveScene.StartsWith("deck"); i++) Frames();
        Frames(2);
        me = SmartFoxServer.Client.MySelf;
        main = Find<Main9K>();
        main2 = Find<Main9K2>();
        view = Find<CalreTo>();
    }

    private static SFSUser Other(string name, int playerId, long money = 9000)
    {
        // The user id is 100 plus the player id, so Ann as player 2 is user 102, matching the
        // userId values sent in server replies.
        return SmartFoxServer.CreateUser(name, playerId, Vars(name, 100 + playerId, money));
    }

    private static SFSUserVariable[] Vars(string name, int userId, long money)
    {
        // The money variable is stored as a double. The same amount also goes into
        // playerInfo.moneyIngame through Info.
        return new[] { new SFSUserVariable("fullName", name), new SFSUserVariable("userId", userId), new SFSUserVariable("money", (double)money),
            new SFSUserVariable("avatar", ""), new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 1), Info(money) };
    }

    private static SFSUserVariable Info(long money)
    {
        SFSObject info = new SFSObject();
        info.PutLong("moneyIngame", money);
        return new SFSUserVariable("playerInfo", info);
    }

    /// <summary>
    /// Sends only a fresh playerInfo. Tests call it just before a server action so that the seat
    /// redraw that follows shows the new amount.
    /// </summary>
    private static void SetMoney(User user, long money) { SmartFoxServer.SetUserVariables(user, Info(money)); }

    private void Reply(string cmd, params (string, object)[] data)
    {
        SFSObject p = new SFSObject();
        // Every reply is marked as a success with err_code 0. The two frames afterwards let the
        // scene handle the message before assertions run.
        p.PutInt("err_code", 0);
        p.PutSFSObject("data", Obj(data));
        SmartFoxServer.SendExtension(cmd, p, room);
        Frames(2);
    }

    private static SFSObject Obj(params (string, object)[] values)
    {
        SFSObject o = new SFSObject();
        foreach (var (k, v) in values)
        {
            // Each value is typed by pattern: int, long and arrays get their own put calls, and
            // anything else is cast to string. Any other type throws InvalidCastException. The L
            // suffix in tests such as 6000L matters because a plain 6000 would be put as an int.
            if (v is int i) o.PutInt(k, i);
            else if (v is long l) o.PutLong(k, l);
            else if (v is ISFSArray a) o.PutSFSArray(k, a);
            else o.PutUtfString(k, (string)v);
        }
        return o;
    }

    private static SFSArray Ints(params int[] values)
    {
        SFSArray a = new SFSArray();
        foreach (int v in values) a.AddInt(v);
        return a;
    }

    private static SFSArray Objs(params SFSObject[] items)
    {
        SFSArray a = new SFSArray();
        foreach (SFSObject o in items) a.AddSFSObject(o);
        return a;
    }

    /// <summary>recvcards then start (the dealer d), run until dealt.</summary>
    private void Deal(int d, params int[] cards)
    {
        // recvcards delivers my cards and hand type before start names the dealer. Run(2) then
        // lets the dealing finish.
        Reply("recvcards", ("typecards", "Nine"), ("cards", Ints(cards)));
        Reply("start", ("d", d));
        Run(2);
    }

    /// <summary>
    /// The user id 7 and time 10 stay fixed. Only playerId decides whose turn begins.
    /// </summary>
    private void Begin(int playerId) { Reply("begin", ("userId", 7), ("playerId", playerId), ("userName", "x"), ("time", 10)); }

    private static List<GameObject> Cards(int seat)
    {
        // Reads the private mapCardSeat dictionary by reflection, keyed by seat index with my seat
        // as 0. In a two-player table, Cards(1) is Ann's hand. An unknown seat throws
        // KeyNotFoundException.
        var map = typeof(DistributeCard).GetField("mapCardSeat", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        return ((Dictionary<int, List<GameObject>>)map.GetValue(Find<DistributeCard>()))[seat];
    }

    /// <summary>The sprite a card shows: "faces&lt;n&gt;" for card n, "cardBack" face down.</summary>
    private static string Face(GameObject card) { return card.GetComponent<SpriteRenderer>().sprite.name; }

    /// <summary>
    /// Looks up the path under the seat's first child and throws if that path is missing.
    /// </summary>
    private static string SeatText(GameObject seat, string path) { return seat.transform.GetChild(0).Find(path).GetComponent<Text>().text; }

    private static string Money(GameObject seat) { return SeatText(seat, "panel_player_money/tx_player_money"); }

    /// <summary>
    /// True when any Text in the scene has exactly this text, so it cannot tell which seat or pile
    /// shows it.
    /// </summary>
    private static bool Shows(string text) { return Object.FindObjectsOfType<Text>().Any(t => t.text == text); }

    private static string Label(Button button) { return button.GetComponentInChildren<Text>().text; }

    [Fact]
    public void Open_StakeAndSeatsByRoomSize_PlayersComeAndGo_MyLeavingGoesToGameLobby()
    {
        // In a 5-seat room with me as player 4, Ann as player 5 sits at index 1 and Bob as player
        // 2 at index 3. These values match (playerId - 4 + 5) % 5.
        Open(5, 4, "9k", Other("Ann", 5));
        Assert.Equal("deck9k", ActiveScene);
        Assert.Equal(100, view.betMoneyRoom);
        Assert.True(view.panelSeat5.activeSelf);
        Assert.False(view.panelSeat9.activeSelf);
        Assert.Equal("Me", SeatText(view.Player, "panel_player_info/tx_player_name"));
        GameObject ann = view.MapUserOther[5];
        Assert.Equal(1, ann.GetComponent<PlayerController>().IndexSeat);
        Assert.Equal("Ann", SeatText(ann, "panel_player_info/tx_player_name"));

        SmartFoxServer.AddUser(room, Other("Bob", 2), true);
        Frames(2);
        Assert.Equal(3, view.MapUserOther[2].GetComponent<PlayerController>().IndexSeat);
        SmartFoxServer.RemoveUser(room, room.UserList.First(u => u.Name == "Ann"), true);
        Frames(2);
        Assert.False(view.MapUserOther.ContainsKey(5));
        // Uses Unity's overloaded equality, which is true once Ann's seat object has been
        // destroyed.
        Assert.True(ann == null);

        // Removing my own user from the room sends the client back to the game lobby.
        SmartFoxServer.RemoveUser(room, me, true);
        Frames(3);
        Assert.Equal("HiloLobbyScene", ActiveScene);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void Hand_StartDealsEverySeat_ShowsMyCardsAndType_TakesTheStake()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        // Both seats get three cards. Mine show the received numbers 5, 17 and 30, and Ann's are
        // face down. The pot of $200 is the stake of 100 from each of the two players.
        Deal(2, 5, 17, 30);
        Assert.Equal(3, Cards(0).Count);
        Assert.Equal(3, Cards(1).Count);
        Assert.Equal("faces5", Face(Cards(0)[0]));
        Assert.Equal("faces30", Face(Cards(0)[2]));
        Assert.Equal("cardBack", Face(Cards(1)[0]));
        Assert.True(Shows("Nine"));
        Assert.Equal("$200", view.TextTotalMoney.text);
        Assert.True(view.PanelAuto.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void Turns_CountdownOnTheSeat_MyTurnShowsButtonsAndSlider_ButtonsSendOnlyOnMyTurn()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        Deal(2, 5, 17, 30);
        Begin(2);
        // After thirty frames on a time of 10, Ann's countdown slider must sit between 8 and 9.5,
        // so it counts down from the time sent.
        Frames(30);
        float left = view.MapUserOther[2].transform.GetChild(0).Find("slider_stroke").GetComponent<Slider>().value;
        Assert.InRange(left, 8f, 9.5f);
        Assert.False(view.PanelAction.activeSelf);
        // Fold, call and raise are pressed while it is Ann's turn, and none of cancel, follow or
        // raise may reach the server.
        view.ButtonFold.onClick.Invoke();
        main.ButtonCall.onClick.Invoke();
        main.SliderMoneyRaise.value = 100;
        main.buttonRaise.onClick.Invoke();
        Assert.Empty(SmartFoxServer.Extensions().Where(r => r.ExtCmd == "cancel" || r.ExtCmd == "follow" || r.ExtCmd == "raise"));

        Begin(1);
        Assert.True(view.PanelAction.activeSelf);
        // The slider maximum equals my 5000 money. A value of 1200 is shown as $1,200 and on the
        // button label, and after sending the label resets to Raise.
        Assert.Equal(5000f, main.SliderMoneyRaise.maxValue);
        main.SliderMoneyRaise.value = 1200;
        Assert.Equal("$1,200", main.TextMoneyRaise.text);
        Assert.Equal("Raise $1,200", Label(main.buttonRaise));
        main.buttonRaise.onClick.Invoke();
        Assert.Equal(1200, SmartFoxServer.LastExtension("raise").GetLong("money"));
        Assert.Equal("Raise", Label(main.buttonRaise));
        main.ButtonCall.onClick.Invoke();
        view.ButtonFold.onClick.Invoke();
        Assert.Single(SmartFoxServer.Extensions("follow"));
        Assert.Single(SmartFoxServer.Extensions("cancel"));
    }

    [Theory]
    [InlineData(5000, 3000, 3000L)]
    [InlineData(0, 5000, null)]
    public void Raise_CappedAtMyMoney_NothingWhenZero(int slider, long moneyNow, long? sent)
    {
        Open(9, 1, "9k", Other("Ann", 2));
        Deal(2, 5, 17, 30);
        Begin(1);
        SetMoney(me, moneyNow);
        main.SliderMoneyRaise.value = slider;
        main.buttonRaise.onClick.Invoke();
        Assert.Equal(sent, SmartFoxServer.LastExtension("raise")?.GetLong("money"));
    }

    [Fact]
    public void ServerActions_MoveChipsAndMoney_RaiseRelabelsCall_FoldDims()
    {
        SFSUser ann = Other("Ann", 2), bob = Other("Bob", 3);
        Open(9, 1, "9k", ann, bob);
        Deal(2, 5, 17, 30);
        SetMoney(ann, 3000);
        // Ann raises 6000 after her money is set to 3000. Her seat then reads $ 3,000, the call
        // button reads Call 5,000, and a 6,000 chip label appears.
        Reply("raise", ("playerId", 2), ("userId", 102), ("raiseMoney", 6000L));
        Run(1);
        Assert.Equal("Call 5,000", Label(main.ButtonCall));
        Assert.Equal("$ 3,000", Money(view.MapUserOther[2]));
        Assert.True(Shows("6,000"));

        SetMoney(me, 0);
        // My money is set to 0 before my follow of 5000, so my seat reads $ 0 and a 5,000 chip
        // label appears.
        Reply("follow", ("playerId", 1), ("userId", 7), ("raiseMoney", 5000L));
        Run(1);
        Assert.Equal("$ 0", Money(view.Player));
        Assert.True(Shows("5,000"));

        // Bob as player 3 sits at index 2. His fold dims his avatar to alpha 0.3 and darkens his
        // cards, while Ann's avatar stays at alpha 1. No extra Run is needed because Reply has
        // already run two frames.
        Reply("cancel", ("playerId", 3), ("userId", 103));
        Assert.Equal(0.3f, view.MapUserOther[3].GetComponent<PlayerController>().img_avatar.color.a);
        CardModel card = Cards(2)[0].GetComponent<CardModel>();
        Assert.Equal(card.colorDark, card.getSpriteRenderer().color);
        Assert.Equal(1f, view.MapUserOther[2].GetComponent<PlayerController>().img_avatar.color.a);
    }

    [Fact]
    public void EndCircleGathersBets_FinishShowsHandsWinnerAndRefunds()
    {
        SFSUser ann = Other("Ann", 2);
        Open(9, 1, "9k", ann);
        Deal(2, 5, 17, 30);
        Reply("raise", ("playerId", 2), ("userId", 102), ("raiseMoney", 1000L));
        Reply("follow", ("playerId", 1), ("userId", 7), ("raiseMoney", 1000L));
        // endCircle gathers the bets into the pot: 200 stake plus 1000 from each player is $2,200,
        // and the 1,000 chip labels disappear.
        Reply("endCircle");
        Run(1);
        Assert.Equal("$2,200", view.TextTotalMoney.text);
        Assert.False(Shows("1,000"));

        SetMoney(ann, 10200);
        // finish reveals Ann's cards 1, 2 and 3 with type Eight and shows the win of +$2,000 and
        // Ann's refund of +$200. Ann's seat shows the 10200 set just before, and the pot text is
        // cleared.
        Reply("finish", ("winer", 2), ("winMoney", 2000L),
            ("cardsForUser", Objs(Obj(("playerId", 2), ("cards", Ints(1, 2, 3)), ("typecards", "Eight")), Obj(("playerId", 1), ("cards", Ints(5, 17, 30)), ("typecards", "Nine")))),
            ("moneyRefund", Objs(Obj(("playerId", 2), ("money", 200L)))));
        Run(1);
        Assert.Equal("faces3", Face(Cards(1)[2]));
        Assert.True(Shows("Eight"));
        Assert.True(Shows("+$2,000"));
        Assert.True(Shows("+$200"));
        Assert.Equal("$ 10,200", Money(view.MapUserOther[2]));
        Assert.Equal(string.Empty, view.TextTotalMoney.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Theory]
    [InlineData(0, "cancel", null)]
    [InlineData(1, "follow", null)]
    [InlineData(2, "raise", 5000L)]
    public void AutoAction_SentAtOnceOnMyTurn_ThenSwitchedOff(int choice, string cmd, long? money)
    {
        Open(9, 1, "9k", Other("Ann", 2));
        Deal(2, 5, 17, 30);
        Toggle[] toggles = { view.ToggleAutoFold, view.ToggleAutoCall, view.ToggleAutoAllIn };
        // The toggles act as a group: turning on the chosen one switches off the next one in
        // cyclic order, which was on. Index 0 maps to cancel, 1 to follow and 2 to raise.
        toggles[(choice + 1) % 3].isOn = true;
        toggles[choice].isOn = true;
        Assert.False(toggles[(choice + 1) % 3].isOn);

        // When my turn begins, the chosen action is sent at once with no button press. Every
        // toggle is then cleared, MyAuto returns to AUTO_NOT and the action panel stays hidden.
        Begin(1);
        Assert.NotNull(SmartFoxServer.LastExtension(cmd));
        // Money is checked only for all-in, which sends raise with all 5000 of my money.
        Assert.Equal(money, money == null ? null : SmartFoxServer.LastExtension(cmd).GetLong("money"));
        Assert.All(toggles, t => Assert.False(t.isOn));
        Assert.Equal(view.AUTO_NOT, view.MyAuto);
        Assert.False(view.PanelAction.activeSelf);
    }

    [Fact]
    public void Tip_SendsTip_ServerTipUpdatesMoney()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        view.ButtonTip.onClick.Invoke();
        // The tip request is sent without a room. The server's tip reply, with my money set to
        // 4900 beforehand, updates both the seat label and MyMoney.
        Assert.Null(SmartFoxServer.Extensions("tip").Single().Room);
        SetMoney(me, 4900);
        Reply("tip", ("playerId", 1), ("userId", 7), ("money", 100L));
        Run(1);
        Assert.Equal("$ 4,900", Money(view.Player));
        Assert.Equal(4900, view.MyMoney);
    }

    [Fact]
    public void Back_AsksFirst_NoStays_YesLeavesToGameLobby()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        // Back only opens a confirmation popup. No sends no LeaveRoomRequest, and Yes leaves for
        // the game lobby.
        main.Back();
        Frames();
        PopupCommonScript popup = main.popup.GetComponent<PopupCommonScript>();
        Assert.Equal("Notice", popup.textTitle.text);
        Assert.Equal("You'll lose all money. Do you want to exit? ", popup.textMessage.text);
        popup.buttonNegative.onClick.Invoke();
        Frames(2);
        Assert.False(main.popup.activeSelf);
        Assert.Empty(SmartFoxServer.Requests.OfType<LeaveRoomRequest>());

        main.Back();
        popup.buttonPositive.onClick.Invoke();
        Frames(3);
        Assert.Equal("HiloLobbyScene", ActiveScene);
    }

    [Fact]
    public void ChangeRoom_Yes_SavesBetRoomAndFlag_GameLobbyMovesOnToChangeRoom()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        main.ChangeRoom();
        Frames();
        PopupCommonScript popup = main.popup.GetComponent<PopupCommonScript>();
        Assert.Equal("Do you want to change room?", popup.textMessage.text);
        // Yes stores the room's stake 100 and name Table 10 right away. After six frames the game
        // lobby has moved on to the loading scene, and playerChangeRoom9k reads 0.
        popup.buttonPositive.onClick.Invoke();
        Assert.Equal(100, PlayerPrefs.GetInt("changeRoomMoneyReq"));
        Assert.Equal("Table 10", PlayerPrefs.GetString("roomName"));
        Frames(6);
        Assert.Equal("LoadingScene", ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("playerChangeRoom9k"));
    }

    [Fact]
    public void Rules_ComingSoon_NotifyIngameShows_UserSuggestGoesToInvite()
    {
        Open(9, 1, "9k", Other("Ann", 2));
        // Rule shows a Coming soon popup. The notifyIngame and user-suggest replies fill the
        // notify text and the invite list.
        main.Rule();
        Assert.Equal("Coming soon", Find<PopupErrorScript>().textMessage.text);
        Reply("notifyIngame", ("content", "Double chips tonight"));
        Assert.Equal("Double chips tonight", Find<IngameNotifyController>().textContent.text);
        Reply(HiloUtils.CMD_DECK_USER_SUGGEST, ("users", Objs(Obj(("fullName", "Zed")))));
        Assert.True(InviteController.Instance.panelInvite.activeSelf);
        Assert.Equal("Zed", InviteController.Instance.listTxUserSuggest[0].text);
    }

    [Theory]
    [InlineData("9k")]
    [InlineData("9k2")]
    public void TappingAnotherSeat_OpensTheirInfo(string game)
    {
        Open(5, 1, game, Other("Ann", 2));
        // Calls ViewUserInfo directly on Ann's seat, which fills the shared user info panel in
        // both variants.
        view.MapUserOther[2].GetComponent<PlayerController>().ViewUserInfo();
        Assert.Equal("Ann", UserInfo.Instance.txName.text);
    }

    [Fact]
    public void NineK2_TwoDealsPerHand_PotAtTheBetInForce_LeavingSpectatorTakesNoCards()
    {
        SFSUser zed = Other("Zed", -1);
        Open(9, 1, "9k2", Other("Ann", 2), zed);
        Assert.Equal("deck9k2", ActiveScene);
        // The stake is raised to 1000 before dealing. The first deal gives each seat two cards,
        // and spectator Zed (player -1) is then removed. After the second deal each of the two
        // seats holds three cards and the pot reads $2,000.
        SmartFoxServer.SetRoomVariables(room, new SFSRoomVariable("moneyReq", 1000));
        Deal(2, 5, 17);
        Assert.Equal(2, Cards(1).Count);
        SmartFoxServer.RemoveUser(room, zed, true);
        Deal(2, 5, 17, 30);
        Assert.Equal(3, Cards(0).Count);
        Assert.Equal(3, Cards(1).Count);
        Assert.Equal("faces30", Face(Cards(0)[2]));
        Assert.Equal("$2,000", view.TextTotalMoney.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void NineK2_SpectatorSeesWaitingUntilCardsCome()
    {
        Open(9, -1, "9k2", Other("Ann", 2));
        // As a spectator my seat is hidden. The waiting object is read from a private field of the
        // animation component and must be destroyed once an empty recvcards arrives.
        Assert.False(view.Player.activeSelf);
        CalreToAnimation anim = Find<CalreToAnimation>();
        GameObject waiting = Field<GameObject>(anim, "waitingInstant");
        Assert.True(waiting != null && waiting.activeInHierarchy);
        Reply("recvcards", ("typecards", ""), ("cards", Ints()));
        Assert.True(waiting == null);
    }

    [Fact]
    public void NineK2_ChangeBetPanelSlidesInAndOut()
    {
        Open(9, 1, "9k2", Other("Ann", 2));
        // ChangeBet slides the panel to the zero position within 1.5 of Run time, and closing it
        // slides it back to where it started.
        Vector3 origin = main2.panelChangeBet.transform.position;
        main2.ChangeBet();
        Run(1.5f);
        Assert.Equal(Vector3.zero, main2.panelChangeBet.transform.position);
        main2.ClosePanelChangeBet();
        Run(1.5f);
        Assert.Equal(origin, main2.panelChangeBet.transform.position);
        Assert.NotEqual(Vector3.zero, origin);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Theory]
    [InlineData("9k")]
    [InlineData("9k2")]
    public void Chat_MyPhraseShowsOverMySeat(string game)
    {
        Open(9, 1, game);
        // Clicks the first chat phrase button, and the first phrase in the list must appear in my
        // seat's chat bubble.
        ChatController.Instance.GetComponentInChildren<ContentChat>().GetComponentInChildren<Button>().onClick.Invoke();
        Assert.Equal(ChatConstantData.listContentChat[0], view.Player.GetComponent<PlayerController>().img_chat_msg.GetComponentInChildren<Text>().text);
    }

    [Theory]
    [InlineData("9k")]
    [InlineData("9k2")]
    public void SoundSwitch_StopsTheMusic(string game)
    {
        // Music is switched on before loading, so the background source plays.
        PlayerPrefs.SetInt("SELRILIA.Music", ConstantData.SWITCH_ON);
        Open(9, 1, game);
        CalreToSound sound = Find<CalreToSound>();
        Assert.True(sound.AudioSourceBg.isPlaying);
        sound.startSoundMoveChip();
        // stopSoundAction must leave the action source neither playing nor looping.
        sound.stopSoundAction();
        Assert.False(sound.AudioSourceAction.isPlaying || sound.AudioSourceAction.loop);
        sound.startSoundFlip();
        Assert.Equal(sound.Flip, sound.AudioSourceAction.clip);

        // After switching sound off, both sources are silent, and a click sound does not replace
        // the Flip clip.
        Find<ToggleSoundController>().Switching();
        Run(1);
        Assert.False(sound.AudioSourceBg.isPlaying || sound.AudioSourceAction.isPlaying);
        sound.startSoundClick();
        Assert.Equal(sound.Flip, sound.AudioSourceAction.clip);
    }

    [Theory]
    [InlineData(false, "Fold", "Call", "Raise", "Daily Reward")]
    [InlineData(true, "Bo", "Theo", "To", "Qua")]
    public void Labels_FromLanguageTexts_WithDefaults(bool loaded, string fold, string call, string raise, string daily)
    {
        // Texts come from MapText only when IsInitialized is true. Otherwise the English defaults
        // show, and Tip is never translated. The finally block resets both statics so that later
        // tests see no leftover translations.
        TextLanguageManager.IsInitialized = loaded;
        TextLanguageManager.MapText = new Dictionary<string, string> { { "9k_bt_fold", "Bo" }, { "9k_bt_call", "Theo" }, { "9k_bt_raise", "To" }, { LanguageHelper.DAILY_GIFT, "Qua" } };
        try
        {
            Open(9, 1, "9k", Other("Ann", 2));
            Assert.Equal(new[] { fold, call, raise, "Tip" }, new[] { Label(view.ButtonFold), Label(main.ButtonCall), Label(main.buttonRaise), Label(view.ButtonTip) });
            Assert.Equal(daily, Find<Language9K>().textDailyReward.text);
            Assert.Equal(new[] { fold, call }, new[] { view.ToggleAutoFold.GetComponentInChildren<Text>().text, view.ToggleAutoCall.GetComponentInChildren<Text>().text });
        }
        finally
        {
            TextLanguageManager.IsInitialized = false;
            TextLanguageManager.MapText = new Dictionary<string, string>();
        }
    }
}
