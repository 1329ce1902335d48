/*
 * Plays the Shan Koe Mee table scene against the in-memory SmartFoxServer; each test first calls
 * OpenTable to sign in and join a prepared room. The room field set there backs U and Seat, which
 * map player ids to room users and seat objects. Server replies go through Send and its wrappers
 * TableInfo, State and Deal, each building data with Data, Cards or Ints and then advancing
 * frames. The tests then read the scene through small finders such as Hand, Point, Texts and
 * Notice, and read the requests the client sent through Sent.
 */
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Shan Koe Mee table (deckShanKoeMee): seats, table info, a round, dealer change, kick, table menu, server pushes.</summary>

public class ShanTests : GameTest
{
    /// <summary>
    /// Set by OpenTable; U and Seat read it, so they work only after the table is open.
    /// </summary>
    private SFSRoom room;
    private User Me { get { return SmartFoxServer.Client.MySelf; } }
    /// <summary>
    /// Looks up by player id, not user id, among the room's players, and throws if there is none.
    /// </summary>
    private User U(int playerId) { return room.PlayerList.First(u => u.PlayerId == playerId); }

    /// <summary>
    /// The player info user variable holds three things: whether the seat plays this round, whether
    /// it is the dealer, and the money it has at the table, which the seat's money label shows.
    /// </summary>
    private static ISFSObject Info(bool playing, bool dealer, long ingame)
    {
        ISFSObject info = new SFSObject();
        info.PutBool("isPlaying", playing);
        info.PutBool("isDealer", dealer);
        info.PutLong("moneyIngame", ingame);
        return info;
    }

    /// <summary>
    /// Every test user has 9000 money but 5000 at the table, so a seat showing "$ 5,000" is reading
    /// the table money.
    /// </summary>
    private static UserVariable[] Vars(string name, int userId, bool playing, bool dealer, int vip = 1)
    {
        return new UserVariable[] {
            new SFSUserVariable(ConstantData.USER_VARIABLE_FULLNAME, name), new SFSUserVariable(ConstantData.USER_VARIABLE_USERID, userId),
            new SFSUserVariable(ConstantData.USER_VARIABLE_MONEY, 9000.0), new SFSUserVariable(ConstantData.USER_VARIABLE_AVATAR, ""),
            new SFSUserVariable(ConstantData.USER_VARIABLE_AVATARTYPE, 0), new SFSUserVariable(ConstantData.USER_VARIABLE_VIP, vip),
            new SFSUserVariable(ConstantData.USER_VARIABLE_PLAYER_INFO, Info(playing, dealer, 5000)) };
    }

    /// <summary>Signs in (me: userId 100, player 1), joins room 42 with players 2.. (player 2 the dealer unless I am; userId 100 + player id) and loads the table.</summary>
    protected void OpenTable(int maxUsers = 5, int others = 2, bool meDealer = false, bool mePlaying = true, string userConfig = "{}", int vip = 1)
    {
        ISFSObject data = new SFSObject();
        // userConfig is the JSON that the kick rules read: vipToKick and enable_kbtn.
        data.PutUtfString("userConfig", userConfig);
        SmartFoxServer.LoginData = data;
        SmartFoxServer.LoginVariables.AddRange(Vars("Me", 100, mePlaying, meDealer, vip));
        // The quick bet amounts become the labels of the min, medium and big bet buttons.
        ISFSArray quickBet = new SFSArray();
        foreach (long b in new long[] { 100, 200, 500 }) quickBet.AddLong(b);
        SmartFoxServer.LoginVariables.Add(new SFSUserVariable("quickBet", quickBet));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        // Waits at most 20 frames for the lobby and then asserts it, so a slow sign-in fails here
        // rather than in a later step.
        for (int i = 0; i < 20 && ActiveScene != "LobbyScene"; i++) Frames();
        Assert.Equal("LobbyScene", ActiveScene);
        ISFSArray bets = new SFSArray();
        foreach (int b in new[] { 10, 20, 50, 100, 200, 500, 1000, 2000 }) bets.AddInt(b);
        // Room 42 has a 1500 table bet (shown as 1.5K), eight bet amounts, a bank of 8000 and a
        // moneyDeck of 3000. The owner, 100, is my user id, which makes me the owner for the kick
        // rules.
        room = SmartFoxServer.CreateRoom(42, "shan42", "shankoemee", true, maxUsers, new SFSRoomVariable("moneyReq", 1500),
            new SFSRoomVariable("listBetMoney", bets), new SFSRoomVariable("bankAccount", 8000L), new SFSRoomVariable("moneyDeck", 3000L),
            new SFSRoomVariable("countDownDealer", 2), new SFSRoomVariable("owner", 100));
        for (int p = 2; p < 2 + others; p++)
            SmartFoxServer.AddUser(room, SmartFoxServer.CreateUser("u" + p, p, Vars("Player" + p, 100 + p, true, !meDealer && p == 2)));
        SmartFoxServer.JoinRoom(room, 1);
        for (int i = 0; i < 20 && ActiveScene != "deckShanKoeMee"; i++) Frames();
        Frames(2);
    }

    /// <summary>
    /// Every server reply in these tests passes through here, with errorCode 0 unless a test asks
    /// otherwise. Two frames let the handler and its first updates run before the test checks.
    /// </summary>
    private static void Send(string cmd, ISFSObject data, int errorCode = 0)
    {
        ISFSObject reply = new SFSObject();
        reply.PutInt(ConstantData.EXT_ERROR_CODE, errorCode);
        reply.PutSFSObject("data", data ?? new SFSObject());
        SmartFoxServer.SendExtension(cmd, reply);
        Frames(2);
    }

    /// <summary>
    /// Takes alternating key and value pairs; a value of a type not matched below is not put.
    /// </summary>
    private static ISFSObject Data(params object[] kv)
    {
        ISFSObject d = new SFSObject();
        for (int i = 0; i < kv.Length; i += 2)
        {
            string k = (string)kv[i];
            switch (kv[i + 1])
            {
                case int v: d.PutInt(k, v); break;
                case long v: d.PutLong(k, v); break;
                case bool v: d.PutBool(k, v); break;
                case string v: d.PutUtfString(k, v); break;
                case ISFSArray v: d.PutSFSArray(k, v); break;
            }
        }
        return d;
    }

    /// <summary>
    /// Each card is an object with its value under "value", the shape the dealing and end-of-game
    /// replies carry.
    /// </summary>
    private static ISFSArray Cards(params int[] values)
    {
        ISFSArray a = new SFSArray();
        foreach (int v in values) a.AddSFSObject(Data("value", v));
        return a;
    }

    private static ISFSArray Ints(params int[] values)
    {
        ISFSArray a = new SFSArray();
        foreach (int v in values) a.AddInt(v);
        return a;
    }

    /// <summary>
    /// dealer is a player id, while the playing list holds user ids. The game state is 0 and the
    /// bank is 8000.
    /// </summary>
    private static void TableInfo(int dealer, params int[] playingUserIds)
    {
        Send(ShanUtils.CMD_DECK_TABLEINFO, Data("dealerPlayerId", dealer, "gameState", 0, "bankAccount", 8000L, "arrPlayerUserId", Ints(playingUserIds)));
    }

    private static void State(int state, int downTime = 10)
    {
        // Changes the game phase, with the time the phase lasts in seconds.
        Send(ShanUtils.CMD_DECK_CHANGESTATE, Data(ShanUtils.PARAM_GAMESTATE, state, ShanUtils.PARAM_DOWNTIME, downTime));
    }

    /// <summary>My two cards and their point; the deal runs to its end.</summary>
    private static void Deal(int card1, int card2, int total)
    {
        Send(ShanUtils.CMD_DECK_DEALING, Data("cards", Cards(card1, card2), "total", total));
        // The two extra seconds let the deal animation finish, so every seat holds its cards face
        // down afterwards.
        Run(2);
    }

    /// <summary>
    /// Each lookup runs afresh, so it sees the scene's current objects.
    /// </summary>
    private static ShanPlayerManager Seats { get { return Find<ShanPlayerManager>(); } }
    private static ShanButtonController Buttons { get { return Find<ShanButtonController>(); } }
    private static ShanGameState Game { get { return Find<ShanGameState>(); } }
    /// <summary>
    /// My seat has its own object; other seats are found by the SFS user id of that player.
    /// </summary>
    private GameObject Seat(int playerId) { return playerId == 1 ? Seats.player : Seats.getGameObjectUserOtherById(U(playerId).Id); }
    /// <summary>
    /// Reads the text at panel/text under the seat's first child.
    /// </summary>
    private static Text Label(GameObject seat, string panel, string text) { return seat.transform.GetChild(0).Find(panel).Find(text).GetComponent<Text>(); }
    private static GameObject Named(string name) { return GameObject.Find(name); }
    private static bool Exists(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }
    /// <summary>
    /// A stack is named after the player id of its seat, for example stack_card_3 for player 3.
    /// </summary>
    private static Transform Stack(int playerId) { return Object.FindObjectsOfType<PokdengStackCardNewController>().Single(s => s.name == "stack_card_" + playerId).transform; }
    /// <summary>
    /// Lists the stack's cards in order, giving the card index when face up and # when face down.
    /// For example, "5,10,#" means a third card was dealt but not opened.
    /// </summary>
    private static string Hand(int playerId)
    {
        return string.Join(",", Enumerable.Range(0, Stack(playerId).childCount).Select(i => Stack(playerId).GetChild(i).GetComponent<CardModel>())
            .Select(c => c.isFaceUp ? c.cardIndex.ToString() : "#"));
    }
    /// <summary>
    /// The stack animator's integer state; the round test expects 1 after the deal, 4 after a third
    /// card and 6 at the showdown.
    /// </summary>
    private static int StackState(int playerId) { return Stack(playerId).GetComponent<PokdengStackCardNewController>().animator.GetInteger("state"); }
    private static Sprite Sprite(int playerId, int card) { return Stack(playerId).GetChild(card).GetComponent<SpriteRenderer>().sprite; }
    /// <summary>
    /// The point label of that player's seat, such as "7 Point".
    /// </summary>
    private static string Point(int playerId) { return Object.FindObjectsOfType<PokdengPointCardController>().Single(p => p.name == "point_card_" + playerId).txViewPoint.text; }
    private static string[] Texts(string name) { return Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray(); }
    /// <summary>
    /// Reads the text of the last notice panel found.
    /// </summary>
    private static string Notice() { return Object.FindObjectsOfType<PanelNotice>().Last().txNotice.text; }
    /// <summary>
    /// Presses the mouse at the stack's position for one frame, then releases it.
    /// </summary>
    private static void Tap(int playerId) { Input.SetMousePosition(Stack(playerId).position); Input.SetMouseButtonDown(0, true); Frames(); Input.SetMouseButtonDown(0, false); }
    /// <summary>
    /// Returns the last request of that command as JSON, or null if it was never sent.
    /// </summary>
    private static string Sent(string cmd) { ISFSObject p = SmartFoxServer.LastExtension(cmd); return p == null ? null : p.ToJson(); }

    [Fact]
    public void Open_AsksTableInfo_SeatsPlayersWithHeader_JoinAndLeave()
    {
        OpenTable();
        // The table opens without any exception caught by the player loop.
        Assert.Empty(PlayerLoop.Exceptions);
        // Opening the table asks the server for the table info.
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_GETTABLEINFO));
        Assert.True(Seats.panelSeat5.activeSelf);
        Assert.Equal("Me", Label(Seats.player, "panel_player_info", "tx_player_name").text);
        GameObject p3 = Seat(3);
        // Player 3 sits on the second seat of the five-seat panel, lowered by the avatar offset.
        Assert.Equal(Seats.listTransformSeat5[1].position.y - HiloUtils.Delta_Y_Avatar, p3.transform.position.y, 3);
        Assert.Equal("Player3", Label(p3, "panel_player_info", "tx_player_name").text);
        Assert.Equal("$ 5,000", Label(p3, "panel_player_money", "tx_player_money").text);
        Assert.Equal("V1", p3.transform.GetChild(0).Find("panel_player_info").Find("img_vip").Find("tx_vip").GetComponent<Text>().text);
        TableInfoController header = Find<TableInfoController>();
        Assert.Equal("Room No.: 42", header.txTableId.text);
        // The header shows the room number and the 1500 table bet, abbreviated.
        Assert.Equal("Table Bet: 1.5K", header.txTableAmount.text);

        SFSUser u4 = SmartFoxServer.CreateUser("u4", 4, Vars("Player4", 104, false, false));
        // A user added to the room gets a seat, and a removed one loses it.
        SmartFoxServer.AddUser(room, u4, true);
        Frames(2);
        Assert.Equal("Player4", Label(Seats.getGameObjectUserOtherById(u4.Id), "panel_player_info", "tx_player_name").text);
        int u3 = U(3).Id;
        SmartFoxServer.RemoveUser(room, U(3), true);
        Frames(2);
        Assert.Null(Seats.getGameObjectUserOtherById(u3));

        SmartFoxServer.RemoveUser(room, Me, true);
        Frames(2);
        Assert.Equal("HiloLobbyScene", ActiveScene);
    }

    [Theory]
    [InlineData(5, 4)]
    [InlineData(7, 6)]
    [InlineData(9, 8)]
    public void Open_SeatPanelByRoomSize_LastSeatPlacedOnIt(int maxUsers, int others)
    {
        // The room size picks one of three seat panels. Player p sits on index p - 2 of that
        // panel's seats, so with five seats and four others, player 5 takes index 3.
        OpenTable(maxUsers, others);
        Assert.Equal(maxUsers == 5, Seats.panelSeat5.activeSelf);
        Assert.Equal(maxUsers == 7, Seats.panelSeat7.activeSelf);
        Assert.Equal(maxUsers == 9, Seats.panelSeat9.activeSelf);
        var list = maxUsers == 5 ? Seats.listTransformSeat5 : maxUsers == 7 ? Seats.listTransformSeat7 : Seats.listTransformSeat;
        Assert.Equal(list[others - 1].position.x, Seat(others + 1).transform.position.x, 3);
    }


    [Fact]
    public void TableInfo_DimsNonPlayers_DealerBankAtDealer_BankLabel_Waiting()
    {
        OpenTable(mePlaying: false);
        SmartFoxServer.SetUserVariables(U(3), new SFSUserVariable(ConstantData.USER_VARIABLE_PLAYER_INFO, Info(false, false, 5000)));
        TableInfo(2, 102);
        // Non-players are drawn with the avatar's dim alpha, while the dealer stays fully opaque.
        Assert.Equal(Seats.player.GetComponent<PlayerController>().dimValue, Seats.player.GetComponent<PlayerController>().img_avatar.color.a);
        Assert.Equal(1f, Seat(2).GetComponent<PlayerController>().img_avatar.color.a);
        Assert.True(Seat(3).GetComponent<PlayerController>().img_avatar.color.a < 1f);
        Assert.Equal(2, DealerIDManager.Instance.dealerID);
        // The bank marker moves to the dealer's bank position, which is not the origin.
        Assert.Equal(Seats.getPosBankByPlayerId(2), Game.dealerBank.transform.position);
        Assert.NotEqual(Vector3.zero, Game.dealerBank.transform.position);
        // The 8000 bank from the table info shows as 8K, and the waiting animation runs.
        Assert.Equal("Bank: 8K", Buttons.txMoneyBank.text);
        Assert.True(ShanAnimationController.Instance.aniWaiting.activeSelf);
    }

    /// <summary>A round as the server runs it, me a player (1), player 2 the dealer, player 3 playing.</summary>
    [Fact]
    public void Round_StartBetDealDrawShowdown_Clear()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        // The dealer change badge shows 2, the countDownDealer room variable. Starting a game asks
        // for the table info a second time.
        State(ShanUtils.STATE_MSG_STARTGAME, 5);
        Assert.True(CountDownDealer.Instance.panelCountDown.activeSelf);
        Assert.Equal("2", CountDownDealer.Instance.txCountDown.text);
        Assert.Equal("Bank: 8K", Buttons.txMoneyBank.text);
        Assert.Equal(2, SmartFoxServer.Extensions(ShanUtils.SEND_DECK_GETTABLEINFO).Count);

        // After 2.5 seconds, the bank chip shows the 8000 bank.
        State(ShanUtils.STATE_MSG_DEALER_BET, 5);
        Run(2.5f);
        Assert.True(Find<ShanChipManager>().chipBank.activeSelf);
        Assert.Equal("8K", Find<ShanChipManager>().txChipBank.text);

        // The three quick bets label the first buttons; the max is 3K, which equals the room's
        // moneyDeck.
        State(ShanUtils.STATE_MSG_PLAYER_BET, 10);
        Assert.True(Buttons.btBetMin.gameObject.activeSelf);
        Assert.Equal(new[] { "100", "200", "500", "Max 3K" }, new[] { Buttons.txBetMin.text, Buttons.txBetMedium.text, Buttons.txBetBig.text, Buttons.txBetMax.text });
        // A bet sends its amount and hides the button, so it cannot be sent twice.
        Buttons.btBetMedium.onClick.Invoke();
        Assert.Equal(200L, SmartFoxServer.LastExtension(ShanUtils.SEND_DECK_PLAYER_BET).GetLong("amount"));
        Assert.False(Buttons.btBetMedium.gameObject.activeSelf);

        // Player 3's table money drops from 5000 to 4900 after betting 100.
        SmartFoxServer.SetUserVariables(U(3), new SFSUserVariable(ConstantData.USER_VARIABLE_PLAYER_INFO, Info(true, false, 4900)));
        // Player 3's own bet, then all bets: the second refresh brings the same balance and the count ends on it.
        Send(ShanUtils.CMD_DECK_PLAYER_BET, Data("playerId", 3, "amount", 100L));
        ISFSArray arrBet = new SFSArray();
        arrBet.AddSFSObject(Data("playerId", 1, "amount", 200L));
        arrBet.AddSFSObject(Data("playerId", 3, "amount", 100L));
        Send(ShanUtils.CMD_DECK_ALL_PLAYER_BET, Data("arrBet", arrBet));
        Run(1);
        // Each bet chip sits at its player's chip position and shows the amount bet.
        Assert.Equal("100", Named("chip_bet_3").GetComponent<Text>().text);
        Assert.Equal(Seats.getPosChipByPlayerId(3), Named("chip_bet_3").transform.position);
        Assert.Equal("200", Named("chip_bet_1").GetComponent<Text>().text);
        Assert.Equal("$ 4,900", Label(Seat(3), "panel_player_money", "tx_player_money").text);

        // Two cards a seat, in seat order after the dealer (seat 1): players 3, 1, then the dealer 2.
        Send(ShanUtils.CMD_DECK_DEALING, Data("cards", Cards(5, 10), "total", 4));
        // Right after the message only player 3's stack exists, since player 3 is first in the
        // deal order.
        Assert.True(Exists("stack_card_3"));
        Assert.False(Exists("stack_card_1"));
        Run(2);
        Assert.Equal("#,#", Hand(1));
        Assert.Equal("#,#", Hand(3));
        Assert.Equal("#,#", Hand(2));
        Assert.Equal(1, StackState(3));
        // My point label appears only once my cards are opened.
        Assert.Empty(Texts("point_card_1"));
        Assert.True(Buttons.btGetMoreCard.gameObject.activeSelf);
        // The hand hint asks me to tap my stack; tapping opens my two cards and hides the hint.
        GameObject hint = Find<ShanDistributeCard>().handSelectCard;
        Assert.True(hint.activeSelf);
        Tap(1);
        Assert.Equal("5,10", Hand(1));
        Assert.False(hint.activeSelf);
        Assert.Equal(Find<ShanDistributeCard>().spriteCardBack, Sprite(1, 0)); // the flip shows the face from half-way
        Run(1);
        // A second later the first card shows face 5, and my point shows the total 4 sent with the
        // deal.
        Assert.Equal(Find<ShanDistributeCard>().listSpriteCard[5], Sprite(1, 0));
        Assert.Equal("4 Point", Point(1));

        State(ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD, 8);
        // Asking for a card sends the request and hides the button.
        Buttons.btGetMoreCard.onClick.Invoke();
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_GETMORECARD));
        Assert.False(Buttons.btGetMoreCard.gameObject.activeSelf);
        // The third card's value arrives through my cards and totalCardsValue variables: 5, 10 and
        // 2, worth 7.
        SmartFoxServer.SetUserVariables(Me, new SFSUserVariable("totalCardsValue", 7), new SFSUserVariable("cards", Ints(5, 10, 2)));
        Send(ShanUtils.CMD_DECK_NEXTCARD, Data("listPlayerDrawMoreCard", Ints(1, 3)));
        Assert.Equal("5,10,#", Hand(1));
        Assert.Equal("4 Point", Point(1));
        Assert.Equal("#,#,#", Hand(3));
        Assert.Equal(4, StackState(3));
        Tap(1);
        Assert.Equal("5,10,2", Hand(1));
        Run(1);
        Assert.Equal("7 Point", Point(1));

        // Once the dealer chooses the showdown, drawing is over.
        State(ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN, 8);
        Assert.False(Buttons.btGetMoreCard.gameObject.activeSelf);

        ISFSArray end = new SFSArray();
        end.AddSFSObject(Data("playerId", 2, "total", 5, "playerCards", Cards(1, 4), "money", 0L, "bankMoney", 0L, "isPlayerWin", false, "multipleWinTimes", 0, "isDealer", true));
        end.AddSFSObject(Data("playerId", 1, "total", 7, "playerCards", Cards(5, 10, 2), "money", 400L, "bankMoney", 7700L, "isPlayerWin", true, "multipleWinTimes", 2, "isDealer", false));
        end.AddSFSObject(Data("playerId", 3, "total", 3, "playerCards", Cards(3, 20, 30), "money", 100L, "bankMoney", 8100L, "isPlayerWin", false, "multipleWinTimes", 1, "isDealer", false));
        Send(ShanUtils.CMD_DECK_SHOW_ALL, Data("endGameArrInfo", end, "dealerWithdrawMoney", 7700L));
        // The dealer's hand opens first, after 1.5 seconds, and player 3's follows a second later.
        Run(1.5f);
        Assert.Equal("1,4", Hand(2));
        Assert.Equal("5 Point", Point(2));
        Run(1);
        Assert.Equal("3,20,30", Hand(3));
        Assert.Equal(6, StackState(3));
        Assert.Equal(Find<ShanDistributeCard>().listSpriteCard[20], Sprite(3, 1));
        Assert.Equal("3 Point", Point(3));
        // The win multiples come from multipleWinTimes 1 and 2.
        Assert.Equal(new[] { "x1", "x2" }, Texts("x_count_chip").OrderBy(t => t).ToArray());
        // Losers first: player 3's stake goes to the bank, then I get my stake and winnings back.
        Assert.Equal(new[] { "-100" }, Texts("money_result"));
        // Player 3's 100 takes the bank from 8000 to 8.1K; paying my 400 then takes it down to
        // 7.7K.
        Assert.Equal("Bank: 8.1K", Buttons.txMoneyBank.text);
        Assert.False(Exists("chip_bet_3"));
        Assert.True(Exists("chip_bet_1"));
        Run(1);
        Assert.False(Exists("chip_bet_1"));
        Assert.Equal(new[] { "+400", "-100" }, Texts("money_result").OrderBy(t => t, System.StringComparer.Ordinal).ToArray());
        Assert.Equal("Bank: 7.7K", Buttons.txMoneyBank.text);
        // The dealer then withdraws 7700, the whole bank, so the label reads 0.
        Run(2.5f);
        Assert.Equal("Bank: 0", Buttons.txMoneyBank.text);

        State(ShanUtils.STATE_MSG_STOPGAME, 3);
        // Clearing the game removes the card stacks, and the whole round ran without a caught
        // exception.
        Send(ShanUtils.CMD_DECK_CLEAR_GAME, null);
        Frames(2);
        Assert.False(Exists("stack_card_1"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>
    /// A total of 8 or 9 hides the draw button. In every case, when the one-second draw time runs
    /// out, my cards open on their own and show the total.
    /// </summary>
    [Theory]
    [InlineData(4, true)]
    [InlineData(8, false)]
    [InlineData(9, false)]
    public void Deal_DrawButtonUnlessEightOrNine_DrawTimeOpensMyCards(int total, bool drawShown)
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        Deal(3, 4, total);
        Assert.Equal(drawShown, Buttons.btGetMoreCard.gameObject.activeSelf);
        State(ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD, 1);
        Run(1.6f); // the draw time is up: my cards open themselves
        Assert.Equal("3,4", Hand(1));
        Assert.Equal(total + " Point", Point(1));
    }

    /// <summary>
    /// A choice made before the draw phase is held, with its light shown and nothing sent. The
    /// request leaves once the phase begins.
    /// </summary>
    [Theory]
    [InlineData(true, "shanGetMoreCard")]
    [InlineData(false, "shanPlayerCancelCard")]
    public void DrawPhase_ChoiceMadeBeforeIsSentWhenItComes(bool draw, string sent)
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        Deal(3, 4, 7);
        (draw ? Buttons.btGetMoreCard : Buttons.btCancel).onClick.Invoke();
        Assert.Null(Sent(sent));
        Assert.True((draw ? Buttons.lightGetMoreCard : Buttons.lightCancel).activeSelf);
        State(ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD, 8);
        Assert.NotNull(Sent(sent));
        // Once the held choice is sent, the draw button hides.
        Assert.False(Buttons.btGetMoreCard.gameObject.activeSelf);
    }

    [Fact]
    public void ShowShan_DuringTheDeal_OpensThatHandWithPoint_NoMoreCardsForIt()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        Send(ShanUtils.CMD_DECK_DEALING, Data("cards", Cards(3, 4), "total", 7));
        // Player 3 shows shan during the deal: its hand opens at once with the cards sent, and the
        // rest of the deal adds no cards to it.
        Send(ShanUtils.CMD_DECK_SHOW_SHAN, Data("playerId", 3, "total", 9, "cards", Cards(40, 5)));
        Assert.Equal("40,5", Hand(3));
        Run(2);
        Assert.Equal("40,5", Hand(3));
        Assert.Equal("9 Point", Point(3));
    }

    [Theory]
    [InlineData(new int[0], false)]
    [InlineData(new[] { 2 }, true)]
    [InlineData(new[] { 2, 3 }, false)]
    public void DealerPhase_Show3HiddenWhenAllHoldTwoOrAllThree(int[] drawers, bool show3)
    {
        OpenTable(meDealer: true);
        TableInfo(1, 101, 102, 103);
        Deal(3, 4, 7);
        Assert.True(Buttons.btShow3Card.gameObject.activeSelf);
        if (drawers.Length > 0) Send(ShanUtils.CMD_DECK_NEXTCARD, Data("listPlayerDrawMoreCard", Ints(drawers)));
        State(ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN, 8);
        Assert.Equal(show3, Buttons.btShow3Card.gameObject.activeSelf);
    }

    [Fact]
    public void DealerPhase_DealerDraws_ShowsThreeCardPlayersPreselected_ShowsAll()
    {
        OpenTable(meDealer: true);
        TableInfo(1, 101, 102, 103);
        Deal(3, 4, 7);
        // As dealer, pressing show-3 and draw during the players' draw phase sends nothing.
        State(ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD, 8);
        Buttons.btShow3Card.onClick.Invoke();
        Buttons.btGetMoreCard.onClick.Invoke();
        Assert.Empty(SmartFoxServer.Extensions(ShanUtils.SEND_DECK_SHOWUSER_3CARD).Concat(SmartFoxServer.Extensions(ShanUtils.SEND_DECK_GETMORECARD)));
        // The held draw is sent when the dealer phase starts. In that phase show-3 and show-all
        // send at once.
        State(ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN, 8);
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_GETMORECARD));
        Buttons.btShow3Card.onClick.Invoke();
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_SHOWUSER_3CARD));
        Buttons.btShowAll.onClick.Invoke();
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_SHOWHAND_ALL));
    }

    [Fact]
    public void ShowAll_WithNoDealerEntry_StillSettlesThePlayers()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        Deal(5, 10, 4);
        // The end info has no dealer entry, yet both players are settled and the bank ends at
        // 7.7K.
        ISFSArray end = new SFSArray();
        end.AddSFSObject(Data("playerId", 1, "total", 4, "playerCards", Cards(5, 10), "money", 400L, "bankMoney", 7700L, "isPlayerWin", true, "multipleWinTimes", 1, "isDealer", false));
        end.AddSFSObject(Data("playerId", 3, "total", 3, "playerCards", Cards(3, 20), "money", 100L, "bankMoney", 8100L, "isPlayerWin", false, "multipleWinTimes", 1, "isDealer", false));
        Send(ShanUtils.CMD_DECK_SHOW_ALL, Data("endGameArrInfo", end, "dealerWithdrawMoney", 7700L));
        Run(6);
        Assert.Equal("3,20", Hand(3));
        Assert.Equal(new[] { "+400", "-100" }, Texts("money_result").OrderBy(t => t, System.StringComparer.Ordinal).ToArray());
        Assert.Equal("Bank: 7.7K", Buttons.txMoneyBank.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>The dealer known only from the table info has its hand shown at the 3-card showdown.</summary>
    [Fact]
    public void ThreeCardShowdown_MyHandPointResult_DealersHandFromTableInfo()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        Deal(3, 4, 7);
        // The 3-card showdown opens my three cards with total 2 and plays the lose animation. The
        // dealer's hand and point come from dealerCards and totalDealer in the same message.
        Send(ShanUtils.CMD_DECK_SHOW_USER_3CARD, Data("playerId", 1, "total", 2, "playerCards", Cards(3, 4, 5), "isPlayerWin", false,
            "dealerCards", Cards(20, 21), "totalDealer", 6));
        Run(1);
        Assert.Equal("3,4,5", Hand(1));
        Assert.Equal("2 Point", Point(1));
        Assert.True(ShanAnimationController.Instance.aniMeLose.activeSelf);
        Assert.Equal("20,21", Hand(2));
        Assert.Equal("6 Point", Point(2));
    }

    /// <summary>
    /// The badge shows for 1 to 3 rounds left; 0 and 4 leave it hidden.
    /// </summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(3, true)]
    [InlineData(4, false)]
    [InlineData(0, false)]
    public void Start_DealerChangeBadgeOnlyForOneToThreeRoundsLeft(int roundsLeft, bool shown)
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        SmartFoxServer.SetRoomVariables(room, new SFSRoomVariable("countDownDealer", roundsLeft));
        State(ShanUtils.STATE_MSG_STARTGAME, 5);
        Assert.Equal(shown, CountDownDealer.Instance.panelCountDown.activeSelf);
    }

    [Fact]
    public void PlayerBet_RaiseOpensTheSlider_SecondTapSendsItsAmount()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        State(ShanUtils.STATE_MSG_PLAYER_BET, 10);
        // The first raise tap only opens the slider.
        Buttons.btBetRaise.onClick.Invoke();
        Assert.Null(Sent(ShanUtils.SEND_DECK_PLAYER_BET));
        Assert.True(Buttons.sliderRaise.gameObject.activeSelf);
        // A slider value of 5000 shows as 3K, the moneyDeck, and the second tap sends 3000 and
        // hides the button.
        Buttons.sliderRaise.value = 5000;
        Assert.Equal("3K", Buttons.txRaiseMoney.text);
        Buttons.btBetRaise.onClick.Invoke();
        Assert.Equal(3000L, SmartFoxServer.LastExtension(ShanUtils.SEND_DECK_PLAYER_BET).GetLong("amount"));
        Assert.False(Buttons.btBetRaise.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerBet_ButtonsHideWhenTheCountdownEnds()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        // When the three-second betting time ends without a bet, the buttons hide and nothing is
        // sent.
        State(ShanUtils.STATE_MSG_PLAYER_BET, 3);
        Assert.True(Buttons.btBetMax.gameObject.activeSelf);
        Run(3);
        Assert.False(Buttons.btBetMax.gameObject.activeSelf);
        Assert.Null(Sent(ShanUtils.SEND_DECK_PLAYER_BET));
    }

    [Fact]
    public void BreakGame_BankBackToDealer_LabelZero_CountdownHidden()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        State(ShanUtils.STATE_MSG_STARTGAME, 5);
        // Breaking the game returns the 8000 bank to the dealer. The bank label drops to 0, and
        // the countdown and the bank chip hide.
        Send(ShanUtils.CMD_DECK_BREAK_GAME, Data("dealerId", 2, "dealerWithdrawMoney", 8000L));
        Run(1.5f);
        Assert.Equal("Bank: 0", Buttons.txMoneyBank.text);
        Assert.False(CountDownDealer.Instance.panelCountDown.activeSelf);
        Assert.False(Find<ShanChipManager>().chipBank.activeSelf);
    }

    [Fact]
    public void DealerCountdown_RunsAtTheDealersSeat_AndStops()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        // The dealer's seat has a stroke slider that runs down from the time sent: about 9 one
        // second after starting from 10, and 0 once stopped.
        Slider slider = Seat(2).transform.GetChild(0).Find("slider_stroke").GetComponent<Slider>();
        Send(ShanUtils.CMD_DECK_COUNTDOWN_DEALER, Data(ShanUtils.PARAM_DOWNTIME, 10));
        Run(1);
        Assert.InRange(slider.value, 8.5f, 9.5f);
        Send(ShanUtils.CMD_DECK_STOP_COUNTDOWN_DEALER, null);
        Run(1);
        Assert.Equal(0f, slider.value);
    }

    [Fact]
    public void ChangeDealer_MovesTheDealerMarkerAndBank()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        // The bank marker follows the new dealer's seat, and DealerIDManager takes the new
        // dealer's player id.
        Send(ShanUtils.CMD_DECK_CHANGE_DEALER, Data("dealerId", 3));
        Run(1);
        Assert.Equal(Seats.getPosBankByPlayerId(3), Game.dealerBank.transform.position);
        Assert.NotEqual(Seats.getPosBankByPlayerId(2), Game.dealerBank.transform.position);
        Assert.Equal(3, DealerIDManager.Instance.dealerID);
    }

    /// <summary>
    /// A user config with a VIP threshold of 1 and the kick button enabled.
    /// </summary>
    private const string KickConfig = "{\"vipToKick\":1,\"enable_kbtn\":true}";

    [Fact]
    public void Kick_TapSeatOpensInfo_KickSends_KickedOnesStayOff_BeingKickedNotice()
    {
        OpenTable(others: 3, userConfig: KickConfig);
        TableInfo(2, 101, 102, 103, 104);
        Seat(3).GetComponent<PlayerController>().ViewUserInfo();
        Assert.True(UserInfo.Instance.panelUserInfo.activeSelf);
        Assert.Equal("Player3", UserInfo.Instance.txName.text);
        Assert.Equal(U(3).Id, UserInfo.Instance.IdSFSUserSelect);
        Button kick = Seats.kickBtn;
        Assert.True(kick.gameObject.activeSelf);
        Assert.True(kick.interactable);
        kick.onClick.Invoke();
        // The kick request carries player 3's user id, 103, not its player id.
        Assert.Equal(103, SmartFoxServer.LastExtension(ConstantData.EXT_KICK_USER).GetInt("userId"));
        // After kicking, the button stays disabled, also when that user's info is opened again.
        Assert.False(kick.interactable);
        Seat(3).GetComponent<PlayerController>().ViewUserInfo();
        Assert.False(kick.interactable);

        // Being kicked myself shows a notice.
        Send(ConstantData.EXT_BEING_KICKED, null);
        Assert.Equal("You are kicked by room's owner", Notice());
    }

    /// <summary>
    /// Each row after the first changes one condition: VIP below the threshold, another owner, only
    /// two playing, the tapped seat not playing, or the dealer tapped. enable_kbtn decides only
    /// whether the button is shown, so a hidden button can still be interactable.
    /// </summary>
    [Theory]
    [InlineData(1, 100, 4, true, 4, true)]
    [InlineData(0, 100, 4, true, 4, false)]   // VIP below vipToKick
    [InlineData(1, 7, 4, true, 4, false)]     // not the room owner
    [InlineData(1, 100, 2, true, 4, false)]   // only two playing
    [InlineData(1, 100, 3, true, 3, false)]   // the one tapped does not play
    [InlineData(1, 100, 4, true, 2, false)]   // the dealer
    [InlineData(1, 100, 4, false, 4, true)]   // enable_kbtn off: hidden
    public void Kick_ButtonRules(int vip, int owner, int playing, bool enable, int tapped, bool usable)
    {
        OpenTable(others: 3, vip: vip, userConfig: enable ? KickConfig : "{\"vipToKick\":1}");
        SmartFoxServer.SetRoomVariables(room, new SFSRoomVariable("owner", owner));
        // The playing list takes the first entries of these user ids; with three, user 103, player
        // 3, is left out.
        TableInfo(2, new[] { 104, 101, 102, 103 }.Take(playing).ToArray());
        Seat(tapped).GetComponent<PlayerController>().ViewUserInfo();
        Assert.Equal(usable, Seats.kickBtn.interactable);
        Assert.Equal(enable, Seats.kickBtn.gameObject.activeSelf);
    }

    [Fact]
    public void Menu_SettingsSlidesInAndOut()
    {
        OpenTable();
        DeckMenu menu = DeckMenu.Instance;
        // The settings panel starts at its hide position. It slides to pos within 1.5 seconds and
        // back on the second click.
        Assert.Equal(menu.hidePosition, menu.panel.transform.position);
        Seats.onClickSettingDeck();
        Run(1.5f);
        Assert.Equal(menu.pos.position, menu.panel.transform.position);
        Seats.onClickSettingDeck();
        Run(1.5f);
        Assert.Equal(menu.hidePosition, menu.panel.transform.position);
    }

    [Fact]
    public void Menu_QuitReservesLeaving_SecondTapCancels()
    {
        OpenTable();
        DeckMenu menu = DeckMenu.Instance;
        // The quit button toggles between reserving and canceling the exit, changing its label and
        // showing a notice each time.
        menu.OnQuitClick();
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_REUQEST_EXIT_ROOM));
        Assert.Equal("Undo quit", menu.textButtonQuit.text);
        Assert.Equal("You have reserved exit room", Notice());
        menu.OnQuitClick();
        Assert.NotNull(Sent(ShanUtils.SEND_DECK_REUQEST_CANCEL_EXIT_ROOM));
        Assert.Equal("Lobby", menu.textButtonQuit.text);
        Assert.Equal("You have canceled exit room", Notice());
    }

    [Fact]
    public void Menu_ChangeRoom_SendsRequest_ReplyLoadsLoadingScene()
    {
        OpenTable();
        // Changing room saves the current 1500 table bet under changeRoomMoneyReq, and the reply
        // loads LoadingScene.
        DeckMenu.Instance.OnChangeRoomClick();
        Assert.NotNull(Sent(ConstantData.USER_CHANGE_ROOM));
        Assert.Equal(1500, PlayerPrefs.GetInt("changeRoomMoneyReq"));
        Send(ConstantData.USER_CHANGE_ROOM, null);
        Assert.Equal("LoadingScene", ActiveScene);
    }

    [Fact]
    public void Menu_ChangeBet_NotDealerIsTold()
    {
        OpenTable();
        TableInfo(2, 101, 102, 103);
        // A player who is not the dealer gets a notice, and the change-bet panel stays at (0, -10,
        // 0) instead of opening at the origin.
        DeckMenu.Instance.OnChangeBetClick();
        Run(1);
        Assert.Equal("You are not a dealer", Notice());
        Assert.Equal(new Vector3(0f, -10f, 0f), Named("PanelChangeBet").transform.position);
    }

    [Theory]
    [InlineData(0, "You changed bet successful.", "Table Bet: 1K")]
    [InlineData(3, "Failed to change table bet", "Table Bet: 1.5K")]
    public void Menu_ChangeBet_DealerPicksOfLastSix_ReplyShowsBetAndNotice(int errorCode, string notice, string header)
    {
        OpenTable(meDealer: true);
        TableInfo(1, 101, 102, 103);
        // As dealer, the panel opens at the origin once a new game starts.
        DeckMenu.Instance.OnChangeBetClick();
        Run(1.2f);
        State(ShanUtils.STATE_MSG_STARTGAME, 5);
        Run(1.2f);
        Assert.Equal(Vector3.zero, Named("PanelChangeBet").transform.position);
        Transform list = Named("PanelListButton").transform;
        // The panel lists the last six of the eight bet amounts, 50 to 2K; the fifth is 1K and
        // sends 1000.
        Assert.Equal(new[] { "50", "100", "200", "500", "1K", "2K" }, Enumerable.Range(0, 6).Select(i => list.GetChild(i).Find("TextChip").GetComponent<Text>().text).ToArray());
        list.GetChild(4).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1000L, SmartFoxServer.LastExtension(ConstantData.CHANGE_TABLE_BET).GetLong("money"));
        // On success the room's moneyReq becomes 1000 and the header follows it; with error 3 the
        // header keeps 1.5K. Either way the panel returns to (0, -10, 0).
        if (errorCode == 0) SmartFoxServer.SetRoomVariables(room, new SFSRoomVariable("moneyReq", 1000));
        Send(ConstantData.CHANGE_TABLE_BET, null, errorCode);
        Run(1.2f);
        Assert.Equal(header, Find<TableInfoController>().txTableAmount.text);
        Assert.Equal(notice, Notice());
        Assert.Equal(new Vector3(0f, -10f, 0f), Named("PanelChangeBet").transform.position);
    }

    [Fact]
    public void Rules_MenuOpensTheRulePageInTheWebView_AndCloses()
    {
        OpenTable();
        RuleGameManager rules = Find<RuleGameManager>();
        WebViewObject web = rules.GetComponent<WebViewObject>();
        // The web view starts hidden, on the default rule address. The rule menu shows it, and
        // closing hides it again.
        Assert.Equal(rules.defaultUrlRule, web.Url);
        Assert.False(web.Visibility);
        DeckMenu.Instance.OnRuleClick();
        Assert.True(web.Visibility);
        Run(0.6f);
        rules.onCloseWedView();
        Assert.False(web.Visibility);
    }

    [Fact]
    public void ServerPushes_NoticeShown_UserSuggestionToInvitePanel()
    {
        OpenTable();
        // An in-game notify shows its content. A user suggestion opens the invite panel, filling
        // one slot per user and hiding the rest.
        Send(ConstantData.EXT_AUTO_NOTIFY_INGAME, Data("content", "Server restarts soon"));
        Assert.Equal("Server restarts soon", Find<IngameNotifyController>().textContent.text);
        ISFSArray users = new SFSArray();
        users.AddSFSObject(Data("fullName", "Ann"));
        Send(HiloUtils.CMD_DECK_USER_SUGGEST, Data("users", users));
        Assert.True(InviteController.Instance.panelInvite.activeSelf);
        Assert.Equal("Ann", InviteController.Instance.listTxUserSuggest[0].text);
        Assert.False(InviteController.Instance.listTxUserSuggest[1].gameObject.activeSelf);
    }
}
