/*
 * Drives the chat box of the Shan table through the running scenes. SitAtShanTable signs in, has
 * the server join the client into a five-seat room with bob and waits for the table scene, then
 * clears the recorded requests so that each test sees only the requests it causes. Sent and
 * Payload read the single PublicMessageRequest that a chat action sends and write its data as
 * "type:value" or "type:value:sendto". Receive does the reverse by raising a PUBLIC_MESSAGE from a
 * chosen sender. The types these tests use are 0 for an emoji, 1 for a quick phrase, 2 for a
 * thrown emoji and 3 for free text.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The table chat on the Shan table: chat box, tabs, quick phrases, free text, emojis, thrown emojis.</summary>
public class ChatTests : GameTest
{
    /// <summary>
    /// These are the box's positions when open and when closed; the tests tell whether the box is
    /// open by its position alone.
    /// </summary>
    private static readonly Vector3 Shown = new Vector3(-14, -5, 0), Hidden = new Vector3(-30, -5, 0);
    /// <summary>
    /// SitAtShanTable sets both fields, so every test calls it first.
    /// </summary>
    private SFSRoom room;
    private SFSUser other;

    private static ChatController Chat { get { return ChatController.Instance; } }

    private static UserVariable[] Info(string name, int userId)
    {
        // Unlike the Bau Cua players, each user gets the userId passed in, plus money 5000 and
        // avatar "1".
        return new UserVariable[] { new SFSUserVariable("fullName", name), new SFSUserVariable("money", 5000.0), new SFSUserVariable("avatar", "1"),
            new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 1), new SFSUserVariable("userId", userId) };
    }

    /// <summary>Signs in and joins a 5-seat Shan table with bob in seat 2 (the lobby loads it).</summary>
    private void SitAtShanTable()
    {
        SmartFoxServer.LoginVariables.AddRange(Info("me", 700));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        // This waits for at most 20 frames, and the assert after it fails the test if the lobby
        // never loads.
        for (int i = 0; i < 20 && ActiveScene != "LobbyScene"; i++) Frames();
        Assert.Equal("LobbyScene", ActiveScene);
        // The room carries a moneyReq room variable of 100.
        room = SmartFoxServer.CreateRoom(50, "shan1", "shankoemee", true, 5, new SFSRoomVariable("moneyReq", 100));
        other = SmartFoxServer.CreateUser("bob", 2, Info("bob", 701));
        SmartFoxServer.AddUser(room, other);
        SmartFoxServer.JoinRoom(room, 1);
        for (int i = 0; i < 20 && ActiveScene != "deckShanKoeMee"; i++) Frames();
        Assert.Equal("deckShanKoeMee", ActiveScene);
        Frames(2);
        // Without this, requests sent during login and joining would make Sent().Single() fail.
        SmartFoxServer.ClearRequests();
    }

    private static T Part<T>() { return Chat.GetComponentInChildren<T>(); }

    private static GameObject Seat(int sfsUserId)
    {
        // This reads ChatController's private map, keyed by SFS user id; an id with no seat throws
        // KeyNotFoundException.
        return Field<Dictionary<int, GameObject>>(Chat, "mapUserPosition")[sfsUserId];
    }

    private static string Bubble(int sfsUserId)
    {
        PlayerController seat = Seat(sfsUserId).GetComponent<PlayerController>();
        // A hidden bubble reads as "", so tests can assert that nothing is shown.
        return seat.img_chat_msg.activeSelf ? seat.img_chat_msg.transform.GetChild(0).GetComponent<Text>().text : "";
    }

    private int Me { get { return SmartFoxServer.Client.MySelf.Id; } }

    private static PublicMessageRequest Sent()
    {
        // Single also checks that exactly one public message was sent, since it throws on none or
        // several.
        return SmartFoxServer.Requests.OfType<PublicMessageRequest>().Single();
    }

    private static string Payload(PublicMessageRequest r)
    {
        // Example: type 2, value 1, sendto 2 gives "2:1:2", while type 1, value 3 with no sendto
        // gives "1:3".
        return r.Params.GetInt("type") + ":" + r.Params.GetInt("value") + (r.Params.ContainsKey("sendto") ? ":" + r.Params.GetInt("sendto") : "");
    }

    /// <summary>
    /// Emojis appear at, and thrown emojis land on, this avatar image position.
    /// </summary>
    private static Vector3 Avatar(GameObject seat) { return seat.GetComponent<PlayerController>().img_avatar.transform.position; }

    private void OpenBox()
    {
        // The box is checked only after Run(1), so its move to Shown has to be over by then.
        Chat.onClickShowChat();
        Run(1);
        Assert.Equal(Shown, Chat.transform.position);
    }

    [Fact]
    public void ChatBox_OpensOnOwnSeatTapOrChatButton_TapElsewhereClosesIt()
    {
        SitAtShanTable();
        // Tapping my own seat opens the chat box.
        Seat(Me).GetComponent<PlayerController>().ViewUserInfo();
        Run(1);
        Assert.Equal(Shown, Chat.transform.position);

        // A mouse press held for one frame anywhere closes the box.
        Input.SetMouseButtonDown(0, true);
        Frames();
        Input.SetMouseButtonDown(0, false);
        Run(1);
        Assert.Equal(Hidden, Chat.transform.position);

        OpenBox();
        // onClickShowChat toggles the box, so a second call closes it.
        Chat.onClickShowChat();
        Run(1);
        Assert.Equal(Hidden, Chat.transform.position);
    }

    [Fact]
    public void Tabs_SwitchBetweenEmojiAndChat()
    {
        SitAtShanTable();
        TabController tabs = Part<TabController>();
        // Tab 1 shows chat and tab 0 shows emoji; the selected tab's button takes spriteBTEnable.
        tabs.onClickChangeTab(1);
        Assert.True(tabs.scrollView_Chat.activeSelf && tabs.inGameChat.activeSelf && !tabs.scrollView_Emoji.activeSelf);
        Assert.Same(tabs.spriteBTEnable, tabs.bt_chat.GetComponent<Image>().sprite);
        Assert.Same(tabs.spriteBTDisable, tabs.bt_emoticon.GetComponent<Image>().sprite);

        tabs.onClickChangeTab(0);
        Assert.True(!tabs.scrollView_Chat.activeSelf && !tabs.inGameChat.activeSelf && tabs.scrollView_Emoji.activeSelf);
        Assert.Same(tabs.spriteBTEnable, tabs.bt_emoticon.GetComponent<Image>().sprite);
        Assert.Same(tabs.spriteBTDisable, tabs.bt_chat.GetComponent<Image>().sprite);
    }

    [Fact]
    public void QuickPhrase_OneButtonEachInOrder_ClickShowsItOverMeAndSendsType1WithIndex()
    {
        SitAtShanTable();
        ContentChat content = Part<ContentChat>();
        // There is one button per entry of listContentChat, in the same order, each labelled by
        // its first child's Text.
        Assert.Equal(ChatConstantData.listContentChat, content.GetComponentsInChildren<Button>().Select(b => b.transform.GetChild(0).GetComponent<Text>().text));
        OpenBox();

        // The fourth phrase is shown over me and sent as type 1 with index 3, the phrase text as
        // the message and this room as the target; then the box closes.
        content.GetComponentsInChildren<Button>()[3].onClick.Invoke();
        Frames(2);
        Run(1);
        Assert.Equal(ChatConstantData.listContentChat[3], Bubble(Me));
        Assert.Equal("1:3", Payload(Sent()));
        Assert.Equal(ChatConstantData.listContentChat[3], Sent().Message);
        Assert.Same(room, Sent().Room);
        Assert.Equal(Hidden, Chat.transform.position);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FreeText_SendsOnSendOrEndOfEdit_ShownOverMeFieldClearedBoxClosed(bool endEdit)
    {
        SitAtShanTable();
        InputController input = Part<InputController>();
        InputField field = Field<GameObject>(input, "inputField").GetComponent<InputField>();
        OpenBox();

        // Both paths must send: onEndEdit with the field's text, or the send button.
        field.text = "good luck all";
        if (endEdit) field.onEndEdit.Invoke(field.text);
        else input.OnSendButtonClicked();
        Run(1);
        Assert.Equal("good luck all", Bubble(Me));
        Assert.Equal("good luck all", Sent().Message);
        // Free text is sent with type 3 and value -1, and the text itself as the message.
        Assert.Equal("3:-1", Payload(Sent()));
        Assert.Equal("", field.text);
        Assert.Equal(Hidden, Chat.transform.position);
    }

    [Theory]
    [InlineData(99, 'x')]
    [InlineData(100, '\0')]
    public void FreeText_TypingStopsAtTheSetLength(int length, char accepted)
    {
        SitAtShanTable();
        InputField field = Field<GameObject>(Part<InputController>(), "inputField").GetComponent<InputField>();
        // onValidateInput is called directly because setting text does not run it; at 99
        // characters an added 'x' is kept, and at 100 the result is '\0', which refuses it.
        field.text = new string('a', length);
        Assert.Equal(accepted, field.onValidateInput(field.text, length, 'x'));
    }

    [Fact]
    public void Emoji_ShowsOverMeReplacingTheLast_GoneAfter5s_SendsType0()
    {
        SitAtShanTable();
        Button[] buttons = Part<ContentEmoji>().GetComponentsInChildren<Button>();
        // Each emoji button sends type 0 with its own index as the value.
        buttons[0].onClick.Invoke();
        Frames(2);
        Assert.Equal("0:0", Payload(Sent()));
        buttons[1].onClick.Invoke();
        Frames(2);
        // The second emoji replaces the first: only one is left, the clone made for button 1.
        EmojiControllPrefab shown = Object.FindObjectsOfType<EmojiControllPrefab>().Single();
        Assert.Equal("emoji1(Clone)", shown.name);
        Assert.Equal(Avatar(Seat(Me)), shown.transform.position);
        Assert.Equal("0:1", Payload(SmartFoxServer.Requests.OfType<PublicMessageRequest>().Last()));

        // It is still there at 4.8 s and gone by 5.1 s, so it lasts about five seconds.
        Run(4.8f);
        Assert.Single(Object.FindObjectsOfType<EmojiControllPrefab>());
        Run(0.3f);
        Assert.Empty(Object.FindObjectsOfType<EmojiControllPrefab>());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ThrowEmoji_AtThePlayerWhosePopupIsOpen_FliesFromMySeatToTheirs(bool audioOn)
    {
        // The music switch in PlayerPrefs decides whether the landing sound plays.
        PlayerPrefs.SetInt("SELRILIA.Music", audioOn ? ConstantData.SWITCH_ON : ConstantData.SWITCH_OFF);
        SitAtShanTable();
        Button[] buttons = Part<ContentEmojiOtherPlayer>().GetComponentsInChildren<Button>();
        // An open info popup makes its player the target of a throw, and throwing closes the
        // popup.
        Seat(other.Id).GetComponent<PlayerController>().ViewUserInfo();
        Frames();
        Assert.True(UserInfo.Instance.panelUserInfo.activeSelf);

        buttons[1].onClick.Invoke();
        Assert.False(UserInfo.Instance.panelUserInfo.activeSelf);
        // A throw is sent as type 2 with the emoji index and sendto set to the target's SFS id.
        Assert.Equal("2:1:" + other.Id, Payload(Sent()));
        EmojiMoveController flying = Object.FindObjectsOfType<EmojiMoveController>().Single();
        Frames();
        // After one frame it is between the two avatars on x, which relies on my avatar being left
        // of bob's.
        Assert.True(flying.IsMove && flying.transform.position.x > Avatar(Seat(Me)).x && flying.transform.position.x < Avatar(Seat(other.Id)).x);

        // Within a second it lands on bob's avatar and stops; the sound plays only with music on,
        // and the emoji is gone within five more seconds.
        Run(1);
        Assert.Single(Object.FindObjectsOfType<EmojiMoveController>());
        Assert.Equal(Avatar(Seat(other.Id)), flying.transform.position);
        Assert.False(flying.IsMove);
        Assert.Equal(audioOn, AudioAllManager.Instance.audioSource.PlayedOneShots.Contains(flying.soundEmoji));
        Run(5);
        Assert.Empty(Object.FindObjectsOfType<EmojiMoveController>());
    }

    private void Receive(User sender, int type, int value, string message = "x", int sendTo = -1)
    {
        ISFSObject data = new SFSObject();
        data.PutInt("type", type);
        data.PutInt("value", value);
        // sendto is added only for a value of 0 or more, so the default of -1 sends a message
        // without one.
        if (sendTo >= 0) data.PutInt("sendto", sendTo);
        SmartFoxServer.Raise(SFSEvent.PUBLIC_MESSAGE, "sender", sender, "message", message, "data", data, "room", room);
        // Two frames let the client handle the event before the asserts.
        Frames(2);
    }

    [Fact]
    public void Receiving_OthersPhraseTextEmojiAndThrow_ShowAtTheirSeat_MyEchoesNotAgain()
    {
        SitAtShanTable();
        // Bob's quick phrase, free text, emoji and throw are each shown at his seat, and the throw
        // lands on my avatar.
        Receive(other, 1, 5);
        Assert.Equal(ChatConstantData.listContentChat[5], Bubble(other.Id));
        Receive(other, 3, -1, "nice hand");
        Assert.Equal("nice hand", Bubble(other.Id));
        Receive(other, 0, 1);
        Assert.Equal(Avatar(Seat(other.Id)), Object.FindObjectsOfType<EmojiControllPrefab>().Single().transform.position);

        Receive(other, 2, 0, "emojimove", Me);
        EmojiMoveController flying = Object.FindObjectsOfType<EmojiMoveController>().Single();
        Run(1);
        Assert.Equal(Avatar(Seat(Me)), flying.transform.position);

        User me = SmartFoxServer.Client.MySelf;
        // My own messages echoed back by the server add nothing: my bubble stays empty, and there
        // is still one emoji and one thrown emoji, both from bob.
        Receive(me, 1, 2);
        Receive(me, 3, -1, "echo");
        Receive(me, 0, 0);
        Receive(me, 2, 0, "emojimove", other.Id);
        Assert.Equal("", Bubble(Me));
        Assert.Single(Object.FindObjectsOfType<EmojiControllPrefab>());
        Assert.Single(Object.FindObjectsOfType<EmojiMoveController>());
    }

    [Fact]
    public void Receiving_PhraseOrTextFromAUserWithNoSeat_ShowsNothing()
    {
        SitAtShanTable();
        // eve has SFS id -1 and no seat, so the chat must skip her without ChatController
        // throwing.
        User watcher = SmartFoxServer.CreateUser("eve", -1, Info("eve", 702));
        Receive(watcher, 1, 5);
        Receive(watcher, 3, -1, "hi");
        Assert.Empty(PlayerLoop.Exceptions.Where(e => e.StackTrace.Contains("ChatController")));
    }

    [Fact]
    public void Receiving_AThrowAtAFarSeat_FliesAllTheWayThenGoes()
    {
        SitAtShanTable();
        // A seat moved far away, to x = 100, is still reached within 4 s: the flight does not stop
        // short.
        Seat(Me).GetComponent<PlayerController>().img_avatar.transform.position = new Vector3(100, 0, 0);
        Receive(other, 2, 0, "emojimove", Me);
        EmojiMoveController flying = Object.FindObjectsOfType<EmojiMoveController>().Single();
        Run(4);
        Assert.Equal(Avatar(Seat(Me)), flying.transform.position);
        Assert.False(flying.IsMove);
        Run(5);
        Assert.Empty(Object.FindObjectsOfType<EmojiMoveController>());
    }

    /// <summary>
    /// Phrase indexes 99 and -1, free text with value 0 (the tests send free text only with -1) and
    /// emoji 64 must all show nothing and throw nothing.
    /// </summary>
    [Theory]
    [InlineData(1, 99)]
    [InlineData(1, -1)]
    [InlineData(3, 0)]
    [InlineData(0, 64)]
    public void Receiving_UnknownIndexOrValue_ShowsNothing(int type, int value)
    {
        SitAtShanTable();
        Receive(other, type, value);
        Assert.Equal("", Bubble(other.Id));
        Assert.Empty(Object.FindObjectsOfType<EmojiControllPrefab>());
        Assert.Empty(PlayerLoop.Exceptions.Where(e => e.StackTrace.Contains("ChatController")));
    }

    [Theory]
    [InlineData(false, "Enter your text...", "")]
    [InlineData(true, "Type here", "Emoji")]
    public void Labels_FromLanguageTextsWithDefaults(bool language, string placeholder, string emoticon)
    {
        // When TextLanguageManager is initialized, labels come from MapText; otherwise the
        // placeholder falls back to "Enter your text..." and the emoticon button stays empty.
        TextLanguageManager.IsInitialized = language;
        TextLanguageManager.MapText["enter_your_text"] = "Type here";
        TextLanguageManager.MapText["chatbox_bt_emoticon"] = "Emoji";
        try
        {
            SitAtShanTable();
            Assert.Equal(placeholder, Chat.InputFieldPlaceHolder.text);
            Assert.Equal(emoticon, Part<ChatLanguage>().bt_emoticon.text);
        }
        finally
        {
            // This resets the static language state so that later tests start uninitialized with
            // an empty map.
            TextLanguageManager.IsInitialized = false;
            TextLanguageManager.MapText.Clear();
        }
    }
}
