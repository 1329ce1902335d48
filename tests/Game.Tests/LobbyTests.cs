/*
 * Exercises the lobby scene end to end against the test SmartFoxServer client. Tests write login
 * data into the shared login object, then call SignIn, which runs the login screen's play-now path
 * until LobbyScene is active and captures its LobbySceneController. Each test then acts through
 * buttons or controller methods and checks the extension requests sent, using
 * SmartFoxServer.LastExtension. It answers them with Reply, building payloads with Obj and Arr,
 * and asserts on the UI that results. SignIn and Reply fail as soon as the player loop has
 * recorded an exception, and the banner tests also start a LocalServer to answer HTTP requests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Handed to SmartFoxServer.LoginData by SignIn, so a test must put its config keys (userConfig
    /// JSON, gameAutoJrConfig, autoJLR, TVP flags) here before calling SignIn.
    /// </summary>
    private readonly SFSObject login = new SFSObject();
    /// <summary>
    /// Filled by SignIn once the lobby scene is up; ForcedRename reloads the scene and looks it up
    /// again, because the reload replaces the controller.
    /// </summary>
    private LobbySceneController lobby;

    /// <summary>
    /// Signs in as the login screen's "play now" does (login data and user variables from the server), runs until
    /// the lobby has started and, unless told not to, answers its getProfiler.
    /// </summary>
    private void SignIn(params (string, object)[] vars) { SignIn(true, vars); }

    /// <summary>
    /// Passing profile as false leaves getProfiler unanswered, so the caller can send its own first
    /// reply with the profile fields it wants to check.
    /// </summary>
    private void SignIn(bool profile, params (string, object)[] vars)
    {
        SmartFoxServer.LoginData = login;
        // Default user variables; any caller variable with the same key replaces the default, and
        // new keys are added.
        var all = new (string, object)[] { ("fullName", "Player One"), ("vip", 2), ("money", 5000.0), ("userId", 7),
            ("isFreeUpdateName", false), ("isMau", true), ("countryCode", "MM") };
        // Keeps each default whose key the caller did not pass, then appends the caller's pairs.
        // For example, SignIn(("isMau", false)) adds six defaults plus isMau=false, and
        // SignIn(("totalAvailableInboxs", 3)) adds all seven defaults plus the eighth new key.
        foreach (var (k, v) in all.Where(a => !vars.Any(b => b.Item1 == a.Item1)).Concat(vars)) SmartFoxServer.LoginVariables.Add(new SFSUserVariable(k, v));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        // Steps at most 20 rounds of Frames while the active scene is not yet LobbyScene, then two
        // more rounds so the lobby's start-up requests have been sent before tests inspect them.
        for (int i = 0; i < 20 && ActiveScene != "LobbyScene"; i++) Frames();
        Frames(2);
        lobby = Find<LobbySceneController>();
        // Fails sign-in at once if the player loop recorded any exception, listing them as strings
        // so the message shows each one.
        Assert.Empty(PlayerLoop.Exceptions.Select(e => e.ToString()));
        // The default profile reply matches the default variables (userId 7, vip 2), so tests
        // start from a lobby whose profile is already shown.
        if (profile) Reply("getProfiler", data: Obj(("userId", 7), ("fullName", "Player One"), ("vip", 2)));
    }

    /// <summary>
    /// Builds the server's extension response: err_code always, err_msg and data only when given.
    /// It then delivers the response as the command named cmd and steps two rounds of Frames so
    /// handlers have run. Passing err alone (for example Reply("autoJLR", 3)) produces an error
    /// reply with no data object.
    /// </summary>
    private static void Reply(string cmd, int err = 0, SFSObject data = null, string msg = null)
    {
        SFSObject p = new SFSObject();
        p.PutInt("err_code", err);
        if (msg != null) p.PutUtfString("err_msg", msg);
        if (data != null) p.PutSFSObject("data", data);
        SmartFoxServer.SendExtension(cmd, p);
        Frames(2);
        // Any exception a handler throws while processing the reply fails the test here rather
        // than at a later assert.
        Assert.Empty(PlayerLoop.Exceptions.Select(e => e.ToString()));
    }

    /// <summary>
    /// Turns tuples into an SFSObject, choosing the SmartFox type from the C# type of each value.
    /// So 5000L is stored as a long and 1000 as an int, and a test must use the literal type the
    /// handler reads.
    /// </summary>
    private static SFSObject Obj(params (string, object)[] values)
    {
        SFSObject o = new SFSObject();
        foreach (var (k, v) in values)
        {
            if (v is int i) o.PutInt(k, i);
            else if (v is long l) o.PutLong(k, l);
            else if (v is bool b) o.PutBool(k, b);
            else if (v is SFSArray a) o.PutSFSArray(k, a);
            else if (v is long[] la) o.PutLongArray(k, la);
            else o.PutUtfString(k, (string)v);
        }
        return o;
    }

    /// <summary>
    /// Each item is added as a nested SFSObject if it is one, and otherwise cast to string and
    /// added as a UTF string.
    /// </summary>
    private static SFSArray Arr(params object[] items)
    {
        SFSArray a = new SFSArray();
        foreach (object item in items)
            if (item is SFSObject o) a.AddSFSObject(o); else a.AddUtfString((string)item);
        return a;
    }

    /// <summary>A badge of the bottom bar shown (with or without the shop).</summary>
    private Transform Badge(string path) { return (lobby.bottomBar.activeSelf ? lobby.bottomBar : lobby.bottomBarNoShop).transform.Find(path); }

    /// <summary>
    /// Paths relative to either bottom bar; appending "/TextNumber" reaches the badge's count
    /// label.
    /// </summary>
    private const string InboxBadge = "ButtonParentInbox/ButtonInbox/NotificationInbox", FreeChipBadge = "ButtonFreeChip/NotificationFreeChip";

    /// <summary>
    /// A chat_default room must exist before sign-in for the lobby to join it, and the stored IP
    /// must be in PlayerPrefs before getProfiler is sent, because it is read into ClientIP.
    /// </summary>
    [Fact]
    public void OpenLobby_SendsRequestsAndShowsProfileGamesTopVipAndInbox()
    {
        SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        PlayerPrefs.SetString("SELRILIA.UserIP", "10.0.0.9");
        login.PutUtfString("gameHighlightConfig", "{\"game_9k\":true}");
        // Sign-in skips the default profile reply so the reply below, with a long name and avatar
        // type 3, is the first the lobby handles.
        SignIn(false, ("totalAvailableInboxs", 3));
        Assert.Equal("10.0.0.9", SmartFoxServer.LastExtension("getProfiler").GetUtfString("ClientIP"));
        foreach (string cmd in new[] { "getListGame", "topVip", "getSafeFromFriend", "getPublicChatHistory" })
            Assert.NotNull(SmartFoxServer.LastExtension(cmd));
        Assert.Equal("chat_default", SmartFoxServer.Client.LastJoinedRoom.Name);

        Reply("getProfiler", data: Obj(("userId", 7), ("fullName", "A very long player name"), ("avatarType", 3), ("avatar", ""), ("vip", 2), ("money", 5000L)));
        // The expected text keeps the first 12 characters of the name, trailing space included,
        // and appends "...".
        Assert.Equal("A very long ...", lobby.textPlayerName.text);
        AvatarScript avatar = lobby.panelAvatar.GetComponent<AvatarScript>();
        Assert.Same(avatar.avatarsSprite[3], avatar.imageAvatar.sprite);
        Assert.True(lobby.imageVipIcon.gameObject.activeSelf);
        // Vip level 2 maps to vipIconSprites[1]; the vip-update test checks that level 3 maps to
        // index 2.
        Assert.Same(lobby.vipIconSprites[1], lobby.imageVipIcon.sprite);
        Assert.Equal(5000.ToString("n0"), Find<CurrentChipScript>().textCurrentChip.text);
        // The badge count comes from the totalAvailableInboxs user variable passed to SignIn, not
        // from any reply.
        Assert.Equal("3", Badge(InboxBadge + "/TextNumber").GetComponent<Text>().text);

        lobby.gameItemPrefab.GetComponent<GameItemScript>().highlight.SetActive(false); // as the tile prefab holds it
        // Only "9k" is enabled in gameHighlightConfig, so the first tile is highlighted and the
        // "baucua" tile is not.
        Reply("getListGame", data: Obj(("games", Arr("9k", "baucua"))));
        Assert.Equal(2, lobby.listGameContentPanel.childCount);
        Assert.True(lobby.listGameContentPanel.GetChild(0).GetComponent<GameItemScript>().highlight.activeSelf);
        Assert.False(lobby.listGameContentPanel.GetChild(1).GetComponent<GameItemScript>().highlight.activeSelf);

        Reply("topVip", data: Obj(("lVip", Arr(Obj(("avatarType", 1), ("avatar", ""), ("fullName", "Rich"), ("money", 2500000L))))));
        TopVipItemScript row = lobby.topVipContentPanel.GetChild(0).GetComponent<TopVipItemScript>();
        // Rank 1 is rendered with a rich-text size tag on the number followed by the "st" suffix.
        Assert.Equal("<size=+10>1</size>st", row.textTop.text);
        Assert.Equal("Rich", row.textName.text);
        Assert.Equal(TextUtils.FormatMoneyWithAbbreviateNumber(2500000), row.textMoney.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>
    /// Toggling the label's object off and on checks that it still reacts to a later money
    /// user-variable change; the money value 8000 should appear within one second.
    /// </summary>
    [Fact]
    public void ChipLabel_HiddenAndShownAgainStillFollowsTheMoney()
    {
        SignIn();
        CurrentChipScript chips = Find<CurrentChipScript>();
        chips.gameObject.SetActive(false);
        chips.gameObject.SetActive(true);
        SmartFoxServer.SetUserVariables(SmartFoxServer.Client.MySelf, new SFSUserVariable("money", 8000.0));
        Run(1);
        Assert.Equal(8000.ToString("n0"), chips.textCurrentChip.text);
    }

    /// <summary>The last popup put on the lobby's canvas.</summary>
    private T Popup<T>() where T : Component
    {
        Transform canvas = lobby.canvasMain.transform;
        return canvas.GetChild(canvas.childCount - 1).GetComponent<T>();
    }

    /// <summary>
    /// Offers one game tile, clicks it, checks that a subcribeGroup request carries that game as
    /// groupId, and answers it successfully. The scene it leads to depends on the login config.
    /// </summary>
    private void EnterGame(string game)
    {
        Reply("getListGame", data: Obj(("games", Arr(game))));
        lobby.listGameContentPanel.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(game, SmartFoxServer.LastExtension("subcribeGroup").GetUtfString("groupId"));
        Reply("subcribeGroup", data: Obj(("groupId", game)));
    }

    /// <summary>
    /// Without auto-join config, a successful subscribe loads the game's own lobby scene and sends
    /// no autoJR.
    /// </summary>
    [Fact]
    public void EnterGame_TileSubscribesAndTheReplyLoadsTheGameLobby()
    {
        SignIn();
        EnterGame("9k");
        Assert.Equal("HiloLobbyScene", ActiveScene);
        Assert.Null(SmartFoxServer.LastExtension("autoJR"));
    }

    /// <summary>
    /// Either the game being listed in gameAutoJrConfig or user_vip_autojr in userConfig makes the
    /// lobby stay put and send autoJR. The room join then loads the table scene. Both rows use the
    /// default vip 2.
    /// </summary>
    [Theory]
    [InlineData("{\"game_9k\":true}", "{}")]
    [InlineData("{}", "{\"user_vip_autojr\":2}")]
    public void EnterGame_AutoJoinGameOrLowVipSendsAutoJrAndTheRoomJoinLoadsTheGame(string autoJr, string userConfig)
    {
        login.PutUtfString("gameAutoJrConfig", autoJr);
        login.PutUtfString("userConfig", userConfig);
        SignIn();
        EnterGame("9k");
        Assert.Equal("LobbyScene", ActiveScene);
        Assert.NotNull(SmartFoxServer.LastExtension("autoJR"));
        // A room in group "9k" is created and joined; three frames later the deck9k scene must be
        // active.
        SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(10, "9k_1", "9k", true, 4));
        Frames(3);
        Assert.Equal("deck9k", ActiveScene);
    }

    /// <summary>
    /// The loading panel covers the wait between the tile click and the reply; an error reply hides
    /// it and shows err_msg in an error popup on the canvas.
    /// </summary>
    [Fact]
    public void EnterGame_ErrorShowsTheErrorPopup()
    {
        SignIn();
        Reply("getListGame", data: Obj(("games", Arr("9k"))));
        Assert.False(lobby.panelLoading.activeSelf);
        lobby.listGameContentPanel.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.True(lobby.panelLoading.activeSelf);
        Reply("subcribeGroup", 5, msg: "Game closed");
        Assert.False(lobby.panelLoading.activeSelf);
        Assert.Equal("Game closed", Popup<PopupErrorScript>().textMessage.text);
        Assert.Equal("LobbyScene", ActiveScene);
    }

    /// <summary>
    /// Reply error code 20 for autoJR makes the lobby unsubscribe from the group. With auto_level 2
    /// it offers a choice popup; with auto_level 5 it shows a plain error. Both paths, when
    /// dismissed, lead to getIntermissionInfo being sent while the lobby scene stays active.
    /// </summary>
    [Theory]
    [InlineData(2, true)]
    [InlineData(5, false)]
    public void AutoJr_NotEnoughMoneyOffersFreeChipsOrShopByVip(int autoLevel, bool choices)
    {
        login.PutUtfString("gameAutoJrConfig", "{\"game_9k\":true}");
        login.PutUtfString("userConfig", "{\"auto_level\":" + autoLevel + "}");
        SignIn();
        EnterGame("9k");
        Reply("autoJR", 20, Obj(("groupId", "9k")));
        Assert.Equal("9k", SmartFoxServer.LastExtension("unSubcribeGroup").GetUtfString("groupId"));
        if (choices)
        {
            PopupCommonScript popup = Popup<PopupCommonScript>();
            Assert.Equal("Free chip", popup.textNegative.text);
            Assert.Equal("Buy chip", popup.textPositive.text);
            // The negative button is the "Free chip" choice, the path that must request the
            // intermission info.
            popup.buttonNegative.onClick.Invoke();
        }
        else
        {
            PopupErrorScript popup = Popup<PopupErrorScript>();
            Assert.Equal("Get more chips to continue", popup.textMessage.text);
            popup.buttonOk.onClick.Invoke();
        }
        Assert.NotNull(SmartFoxServer.LastExtension("getIntermissionInfo"));
        Assert.Equal("LobbyScene", ActiveScene);
    }

    /// <summary>
    /// With autoJLR set in login data, the lobby sends autoJLR at start and keeps the loading panel
    /// up until a room join. Joining a shankoemee room loads deckShanKoeMee.
    /// </summary>
    [Fact]
    public void ResumeLastRoom_SendsAutoJlrAndTheRoomJoinLoadsTheGame()
    {
        login.PutBool("autoJLR", true);
        SignIn();
        Assert.NotNull(SmartFoxServer.LastExtension("autoJLR"));
        Assert.True(lobby.panelLoading.activeSelf);
        SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(10, "shan_1", "shankoemee", true, 6));
        Frames(3);
        Assert.Equal("deckShanKoeMee", ActiveScene);
    }

    /// <summary>
    /// While autoJLR is pending, the chat room is not joined yet; only the error reply hides
    /// loading and joins chat_default.
    /// </summary>
    [Fact]
    public void ResumeLastRoom_ErrorHidesLoadingAndJoinsTheChat()
    {
        SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        login.PutBool("autoJLR", true);
        SignIn();
        Assert.Null(SmartFoxServer.Client.LastJoinedRoom);
        Reply("autoJLR", 3);
        Assert.False(lobby.panelLoading.activeSelf);
        Assert.Equal("chat_default", SmartFoxServer.Client.LastJoinedRoom.Name);
    }


    /// <summary>
    /// Returns the last child, where popups opened under that parent are expected to be.
    /// </summary>
    private static Transform Last(Transform parent) { return parent.GetChild(parent.childCount - 1); }

    private PanelProfileScript Profile() { return lobby.panelProfile.GetComponent<PanelProfileScript>(); }

    /// <summary>
    /// The profile lists one avatar item per lobby sprite. Selecting item 4 previews sprite 4, and
    /// Set sends changeAvartar with avatarType 4. Only the reply changes the lobby's own avatar.
    /// </summary>
    [Fact]
    public void Profile_PickingAndSettingAnAvatarSendsChangeAvatarAndTheReplyUpdatesTheLobby()
    {
        SignIn();
        PanelProfileScript profile = Profile();
        Assert.Equal(lobby.avatarsSprite.Count, profile.transformAvatar.childCount);
        profile.transformAvatar.GetChild(4).GetComponent<AvatarItemScript>().OnSelect(null);
        Assert.Same(lobby.avatarsSprite[4], profile.panelAvatar.GetComponent<AvatarScript>().imageAvatar.sprite);
        profile.OnButtonSetClicked();
        Assert.Equal(4, SmartFoxServer.LastExtension("changeAvartar").GetInt("avatarType"));
        Reply("changeAvartar", data: Obj(("avatarType", 4), ("avatar", "")));
        AvatarScript avatar = lobby.panelAvatar.GetComponent<AvatarScript>();
        Assert.Same(avatar.avatarsSprite[4], avatar.imageAvatar.sprite);
    }

    [Fact]
    public void Profile_NewNameSendsChangeNameAndTheReplyUpdatesNameAndNotice()
    {
        SignIn();
        PanelProfileScript profile = Profile();
        profile.inputFieldChangeName.text = "New Name";
        profile.OnButtonSetChangeNameClicked();
        Assert.Equal("New Name", SmartFoxServer.LastExtension("changeName").GetUtfString("name"));
        // The rename popup closes as soon as the request is sent, before any reply arrives.
        Assert.False(profile.popupChangeName.activeSelf);
        Reply("changeName", data: Obj(("name", "New Name")));
        Assert.Equal("New Name", lobby.textPlayerName.text);
        Assert.Equal("New Name", profile.textTMProName.text);
        Assert.Equal(TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_GOLD, profile.textNoticeChangeName.text);
    }

    /// <summary>
    /// With the input left empty, no changeName request goes out and the notice is added under the
    /// profile's transition panel.
    /// </summary>
    [Fact]
    public void Profile_EmptyNameShowsTheEnterNameNotice()
    {
        SignIn();
        PanelProfileScript profile = Profile();
        profile.OnButtonSetChangeNameClicked();
        Assert.Null(SmartFoxServer.LastExtension("changeName"));
        Assert.Equal("Please enter new name", Last(profile.basePanelTransition.panelBaseTransition.transform).GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// Rows: register with mismatched passwords shows the mismatch notice; register with a
    /// malformed email adds no popup; change-password with mismatched new passwords shows the
    /// notice even with an empty current field; change-password with empty new fields adds no
    /// popup. No row sends a request.
    /// </summary>
    [Theory]
    [InlineData(false, "a@b.co", "pw1", "pw2", "New password and re-type password does not match")]
    [InlineData(false, "not-an-email", "pw1", "pw1", null)]
    [InlineData(true, "", "old", "new", "New password and re-type password does not match")]
    [InlineData(true, "old", "", "", null)]
    public void Profile_RegisterAndChangePasswordFormsSendNothingWhenInvalid(bool changePwd, string first, string pw, string retype, string notice)
    {
        SignIn();
        PanelProfileScript profile = Profile();
        Transform panel = profile.basePanelTransition.panelBaseTransition.transform;
        // Child count before submitting, so "no notice" means no child was added.
        int popups = panel.childCount;
        (changePwd ? profile.changePwdCurrent : profile.registerEmail).text = first;
        (changePwd ? profile.changePwdNew : profile.registerPassword).text = pw;
        (changePwd ? profile.changePwdRetypeNew : profile.registerRetypePassword).text = retype;
        if (changePwd) profile.OnButtonChangePwdClicked(); else profile.OnButtonRegisterClicked();
        Assert.Null(SmartFoxServer.LastExtension(changePwd ? "changeLinkAccountIngamePassword" : "linkAccountIngame"));
        if (notice == null) Assert.Equal(popups, panel.childCount);
        else Assert.Equal(notice, Last(panel).GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// TVP.KeyEnableRegister is set in login data before sign-in, and after TogglePanel the
    /// protected-account button is active. A valid form sends the command; its reply's err_msg is
    /// shown in a popup under the profile, and the matching success event fires.
    /// </summary>
    [Theory]
    [InlineData(false, "linkAccountIngame")]
    [InlineData(true, "changeLinkAccountIngamePassword")]
    public void Profile_RegisterAndChangePasswordSendTheFormAndShowTheReply(bool changePwd, string cmd)
    {
        login.PutInt("TVP.KeyEnableRegister", 1);
        SignIn(("avatarType", 0));
        PanelProfileScript profile = Profile();
        profile.basePanelTransition.TogglePanel();
        Assert.True(profile.buttonProtected.activeSelf);
        bool succeeded = false;
        (changePwd ? profile.changePwdSuccess : profile.registerSuccess).AddListener(() => succeeded = true);
        if (changePwd)
        {
            profile.changePwdCurrent.text = "old";
            profile.changePwdNew.text = profile.changePwdRetypeNew.text = "new";
            profile.OnButtonChangePwdClicked();
        }
        else
        {
            profile.registerEmail.text = "me@mail.test";
            profile.registerPassword.text = profile.registerRetypePassword.text = "secret";
            profile.OnButtonRegisterClicked();
        }
        Assert.NotNull(SmartFoxServer.LastExtension(cmd));
        Reply(cmd, msg: "Done");
        Assert.Equal("Done", Last(profile.transform).GetComponent<PopupErrorScript>().textMessage.text);
        Assert.True(succeeded);
    }

    /// <summary>
    /// Checks that the register reply still reaches the profile after its object is deactivated and
    /// reactivated.
    /// </summary>
    [Fact]
    public void Profile_HiddenAndShownAgainStillShowsTheRegisterReply()
    {
        login.PutInt("TVP.KeyEnableRegister", 1);
        SignIn();
        PanelProfileScript profile = Profile();
        profile.gameObject.SetActive(false);
        profile.gameObject.SetActive(true);
        profile.registerEmail.text = "me@mail.test";
        profile.registerPassword.text = profile.registerRetypePassword.text = "secret";
        profile.OnButtonRegisterClicked();
        Reply("linkAccountIngame", msg: "Done");
        Assert.Equal("Done", Last(profile.transform).GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// Each toggle switches its own form's fields: true shows plain text, false masks it, across
    /// all five password fields.
    /// </summary>
    [Theory]
    [InlineData(true, InputField.ContentType.Standard)]
    [InlineData(false, InputField.ContentType.Password)]
    public void Profile_ShowPasswordTogglesSwitchTheFields(bool show, InputField.ContentType type)
    {
        SignIn();
        PanelProfileScript profile = Profile();
        profile.OnToggleRegisterShowPwdChange(show);
        profile.OnToggleChangePwdShow(show);
        foreach (InputField f in new[] { profile.registerPassword, profile.registerRetypePassword, profile.changePwdCurrent, profile.changePwdNew, profile.changePwdRetypeNew })
            Assert.Equal(type, f.contentType);
    }

    /// <summary>
    /// isFreeUpdateName true with user_vip_change_name 2 must open the forced rename panel once the
    /// lobby is reloaded with the profile known. Its OK button sends changeName and closes the
    /// panel.
    /// </summary>
    [Fact]
    public void ForcedRename_ShowsWhenTheNameIsFreeAndSendsTheName()
    {
        login.PutUtfString("userConfig", "{\"user_vip_change_name\":2}");
        SignIn(("isFreeUpdateName", true));
        Load("LobbyScene"); // back in the lobby with the profile known
        Frames();
        lobby = Find<LobbySceneController>();
        PanelChangeNameScript rename = lobby.panelChangeName.GetComponent<PanelChangeNameScript>();
        Assert.True(lobby.panelChangeName.activeSelf);
        rename.inputFieldChangeName.text = "Fresh";
        rename.buttonOk.onClick.Invoke();
        Assert.Equal("Fresh", SmartFoxServer.LastExtension("changeName").GetUtfString("name"));
        Assert.False(lobby.panelChangeName.activeSelf);
    }

    /// <summary>
    /// One inbox entry with a fixed note and time; money is a long, as the handlers read it.
    /// </summary>
    private static SFSObject Mail(int safeId, long money, string from) { return Obj(("safeId", safeId), ("money", money), ("fromUser", from), ("note", "Hello"), ("time", "10:00")); }

    /// <summary>
    /// listSafe fills the unread list and listReadedInbox fills the read list. Opening an unread
    /// mail shows its sender and chips, and receive sends that mail's safeId.
    /// </summary>
    [Fact]
    public void Inbox_ListsMailsOpensOneAndReceivingItsChipsShowsThePopupAndChipFall()
    {
        SignIn();
        MailScript inbox = lobby.paneInbox.GetComponent<MailScript>();
        Reply("getSafeFromFriend", data: Obj(("listSafe", Arr(Mail(9, 500, "Ann"))), ("listReadedInbox", Arr(Mail(3, 0, "Bob"), Mail(4, 0, "Cy")))));
        Assert.Equal(1, inbox.transformUnread.childCount);
        Assert.Equal(2, inbox.transformRead.childCount);
        inbox.transformUnread.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Ann", inbox.textUnreadDetailFromUser.text);
        Assert.Equal(TextUtils.FormatChips(500), inbox.textUnreadDetailChip.text);
        inbox.OnButtonReceiveClicked();
        Assert.Equal(9, SmartFoxServer.LastExtension("receiveSafe").GetInt("safeId"));

        // The lobby and prefab are moved off the origin first, so the asserts below can tell which
        // object the chip effect repositions.
        lobby.transform.position = new Vector3(3, 0, 0);
        lobby.chipFallPrefab.transform.position = new Vector3(9, 9, 0);
        Reply("receiveSafe", data: Obj(("moneySafe", 500L)));
        Assert.Equal(new Vector3(3, 0, 0), lobby.transform.position); // the chip effect moves, not the lobby
        Assert.Equal(Vector3.zero, GameObject.Find("chipFallPrefab(Clone)").transform.position);
        Assert.Equal("You have received " + TextUtils.FormatMoney(500) + " chips", Popup<PopupErrorScript>().textMessage.text);
        // One getSafeFromFriend from sign-in and one more after the receive reply, which refreshes
        // the inbox.
        Assert.Equal(2, SmartFoxServer.Extensions("getSafeFromFriend").Count);
    }

    /// <summary>
    /// After viewing a read mail and switching back to the unread tab, receive must still use the
    /// unread mail (safeId 9), not the read one last opened.
    /// </summary>
    [Fact]
    public void Inbox_ReceiveAfterOpeningAReadMailTakesTheUnreadMailShown()
    {
        SignIn();
        MailScript inbox = lobby.paneInbox.GetComponent<MailScript>();
        Reply("getSafeFromFriend", data: Obj(("listSafe", Arr(Mail(9, 500, "Ann"))), ("listReadedInbox", Arr(Mail(3, 0, "Bob")))));
        inbox.transformUnread.GetChild(0).GetComponent<Button>().onClick.Invoke();
        inbox.OnReadIsOn(true);
        inbox.transformRead.GetChild(0).GetComponent<Button>().onClick.Invoke();
        inbox.OnUnreadIsOn(true);
        inbox.OnButtonReceiveClicked();
        Assert.Equal(9, SmartFoxServer.LastExtension("receiveSafe").GetInt("safeId"));
    }

    /// <summary>
    /// The inbox panel opens by itself only when is_auto_inbox is true and a listed mail holds
    /// chips; zero chips or the flag off leave it closed. The panel is closed first so the assert
    /// sees only the reply's effect.
    /// </summary>
    [Theory]
    [InlineData(true, 500, true)]
    [InlineData(true, 0, false)]
    [InlineData(false, 500, false)]
    public void Inbox_OpensByItselfWhenConfiguredAndAMailHoldsChips(bool autoInbox, long money, bool opens)
    {
        login.PutUtfString("userConfig", autoInbox ? "{\"is_auto_inbox\":true}" : "{}");
        SignIn();
        BasePanelTransition panel = lobby.paneInbox.GetComponent<BasePanelTransition>();
        panel.panelBaseTransition.SetActive(false);
        Reply("getSafeFromFriend", data: Obj(("listSafe", Arr(Mail(9, money, "Ann")))));
        Assert.Equal(opens, panel.panelBaseTransition.activeSelf);
    }

    /// <summary>
    /// Badges read totalAvailableInboxs and totalAvailableRewards. A SmartFoxServer variable update
    /// refreshes them within two frames, and a later value is picked up by the periodic refresh.
    /// </summary>
    [Fact]
    public void Badges_FollowTheUserVariablesOnTheirEventsAndEveryTenSeconds()
    {
        SignIn(("totalAvailableInboxs", 1), ("totalAvailableRewards", 2));
        Assert.Equal("1", Badge(InboxBadge + "/TextNumber").GetComponent<Text>().text);
        Assert.Equal("2", Badge(FreeChipBadge + "/TextNumber").GetComponent<Text>().text);
        SmartFoxServer.SetUserVariables(SmartFoxServer.Client.MySelf, new SFSUserVariable("totalAvailableInboxs", 4));
        Frames(2);
        Assert.Equal("4", Badge(InboxBadge + "/TextNumber").GetComponent<Text>().text);
        ((Sfs2X.Entities.SFSUser)SmartFoxServer.Client.MySelf).SetVariables(new[] { new SFSUserVariable("totalAvailableRewards", 0) });
        Run(10);
        Assert.False(Badge(FreeChipBadge).gameObject.activeSelf);
    }

    private FreeChipMain FreeChips() { return lobby.panelFreeChip.GetComponent<FreeChipMain>(); }

    /// <summary>
    /// Opening free chips sends both intermission and daily info requests. A countdown above zero
    /// shows the timer and hides the claim button, while zero shows only the button.
    /// </summary>
    [Theory]
    [InlineData(3725, false)]
    [InlineData(0, true)]
    public void FreeChips_OpenAsksAndTheReplyShowsChipsAndCountdownOrClaimButton(int countdown, bool canClaim)
    {
        SignIn();
        FreeChipMain free = FreeChips();
        free.open();
        Assert.NotNull(SmartFoxServer.LastExtension("getIntermissionInfo"));
        Assert.NotNull(SmartFoxServer.LastExtension("getRecvChipDailyInfo"));
        Reply("getIntermissionInfo", data: Obj(("money", 1000), ("active", true), ("countdown", countdown)));
        Assert.True(free.panelFreeChip.activeSelf);
        Assert.Equal(TextUtils.FormatMoney(1000) + " chips", free.textTotalChips.text);
        Assert.Equal(canClaim, free.buttonGetFreeChip.gameObject.activeSelf);
        Assert.Equal(!canClaim, free.textCountDown.gameObject.activeSelf);
        // 3725 seconds is 1 h 2 min 5 s; the asserted text is one second less than that.
        if (!canClaim) Assert.Equal("01:02:04", free.textCountDown.text);
    }

    /// <summary>
    /// enable_shareCode false in userConfig hides the share-code panel even when a share link is
    /// configured.
    /// </summary>
    [Fact]
    public void FreeChips_ShareCodePanelHiddenWhenShareCodesAreOff()
    {
        login.PutUtfString("userConfig", "{\"enable_shareCode\":false,\"fbShareCodeLink\":\"https://fb.test/code\"}");
        SignIn();
        Assert.False(FreeChips().panelShareCode.activeSelf);
    }

    /// <summary>
    /// Running 2.1 seconds past a 2-second countdown must bring back the claim button. isRecvToday
    /// false in the daily info turns the lobby's daily button gray.
    /// </summary>
    [Fact]
    public void FreeChips_CountdownEndBringsBackTheClaimButton_DailyInfoColoursTheLobbysDailyButton()
    {
        SignIn();
        Reply("getIntermissionInfo", data: Obj(("money", 1000), ("active", true), ("countdown", 2)));
        Assert.False(FreeChips().buttonGetFreeChip.gameObject.activeSelf);
        Run(2.1f);
        Assert.True(FreeChips().buttonGetFreeChip.gameObject.activeSelf);
        Reply("getRecvChipDailyInfo", data: Obj(("isRecvToday", false)));
        Assert.Equal(Color.gray, lobby.panelFreeChip.transform.Find("PanelDailyReward/ButtonGetDailyLogin").GetComponent<Image>().color);
    }

    /// <summary>
    /// A successful claim closes the free-chip panel and shows a notice popup and the chip-fall
    /// effect, both found by their clone names.
    /// </summary>
    [Fact]
    public void FreeChips_ClaimSendsAndTheReplyShowsThePopupAndChipFall()
    {
        SignIn();
        FreeChipMain free = FreeChips();
        free.receive();
        Assert.NotNull(SmartFoxServer.LastExtension("recvChipByIntermission"));
        Reply("recvChipByIntermission", data: Obj(("money", 1000)));
        Assert.Equal("You have received " + TextUtils.FormatMoney(1000) + " chips",
            GameObject.Find("popupNotice(Clone)").GetComponent<PopupErrorScript>().textMessage.text);
        Assert.NotNull(GameObject.Find("ChipFallPrefab(Clone)").transform);
        Assert.False(free.panelFreeChip.activeSelf);
    }

    /// <summary>
    /// The gift code is trimmed before it is sent, so " CODE1 " goes out as "CODE1"; an empty
    /// success reply shows the inbox notice.
    /// </summary>
    [Fact]
    public void FreeChips_GiftCodeSendsReceiveGiftCodeAndTheReplyTellsOfTheInbox()
    {
        SignIn();
        FreeChipMain free = FreeChips();
        free.textGiftCode.text = " CODE1 ";
        free.receiveGiftCode();
        Assert.Equal("CODE1", SmartFoxServer.LastExtension("receiveGiftCode").GetUtfString("code"));
        Reply("receiveGiftCode");
        Assert.Equal("Money has sent to your inbox", GameObject.Find("popupNotice(Clone)").GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// An error reply to a free-chip request puts err_msg in an error popup under the free-chip
    /// panel.
    /// </summary>
    [Fact]
    public void FreeChips_ErrorCodeShowsTheErrorPopup()
    {
        SignIn();
        FreeChipMain free = FreeChips();
        Reply("getIntermissionInfo", 7, msg: "Try later");
        Assert.Equal("Try later", Last(free.transform).GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// isRecvToday false enables the receive button. The claim reply disables it, closes the gift
    /// panel, grays the daily button and shows the chip amount in a popup under the panel's parent.
    /// </summary>
    [Fact]
    public void DailyGift_InfoEnablesTheClaimAndTheClaimReplyShowsTheChips()
    {
        SignIn();
        Reply("getRecvChipDailyInfo", data: Obj(("isRecvToday", false)));
        DailyLoginMain daily = lobby.panelDailyGift.GetComponent<DailyLoginMain>();
        Assert.True(daily.buttonReceive.interactable);
        daily.buttonReceive.onClick.Invoke();
        Assert.NotNull(SmartFoxServer.LastExtension("recvChipDaily"));
        Reply("recvChipDaily", data: Obj(("money", 300)));
        Assert.False(daily.buttonReceive.interactable);
        Assert.False(lobby.panelDailyGift.activeSelf);
        Assert.Equal(Color.gray, lobby.panelFreeChip.transform.Find("PanelDailyReward/ButtonGetDailyLogin").GetComponent<Image>().color);
        Assert.Equal("You have received 300 chips", Last(lobby.panelDailyGift.transform.parent).GetComponent<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// Each OpenCloseGlobalChat call toggles the panel, and 1.5 s is allowed for the movement. Open
    /// means a zero anchored x with the blocker shown; closed returns to the starting position with
    /// the blocker hidden.
    /// </summary>
    [Fact]
    public void GlobalChat_OpensAndCloses()
    {
        SignIn();
        Vector3 closed = lobby.panelGlobalChat.transform.position;
        lobby.OpenCloseGlobalChat();
        Run(1.5f);
        Assert.True(lobby.globalChatBlank.activeSelf);
        Assert.Equal(0, lobby.panelGlobalChat.GetComponent<RectTransform>().anchoredPosition.x);
        lobby.OpenCloseGlobalChat();
        Run(1.5f);
        Assert.False(lobby.globalChatBlank.activeSelf);
        Assert.Equal(closed, lobby.panelGlobalChat.transform.position);
    }

    /// <summary>
    /// Chat bubbles in the order they were added to the message content.
    /// </summary>
    private MessageItemScript Bubble(int i) { return lobby.globalChatMessageContent.GetChild(i).GetComponent<MessageItemScript>(); }

    /// <summary>
    /// Own messages come back as right-pivoted bubbles with the name in nameColor, while other
    /// users and history entries are left-pivoted. Sent text needs the chat_default room to exist
    /// before sign-in.
    /// </summary>
    [Fact]
    public void GlobalChat_SendingComesBackAsOwnBubbleAndOthersAndHistoryAppear()
    {
        Sfs2X.Entities.SFSRoom chat = SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        SignIn();
        // The validator accepts a character while the text holds 99 characters and returns '\0' at
        // 100, which caps a message at 100 characters.
        Assert.Equal('b', lobby.globalChatText.onValidateInput(new string('a', 99), 99, 'b'));
        Assert.Equal('\0', lobby.globalChatText.onValidateInput(new string('a', 100), 100, 'b'));
        lobby.globalChatText.onEndEdit.Invoke("hello");
        Frames(2);
        // Bubble text format: the colored full name, a colon, CRLF, then the message.
        string name = "<color=#" + ColorUtility.ToHtmlStringRGBA(lobby.nameColor) + ">Player One</color>:\r\n";
        Assert.Equal(name + "hello", Bubble(0).textMessage.text);
        Assert.Equal(new Vector2(1, 0), Bubble(0).gameObjMessage.GetComponent<RectTransform>().pivot);

        Sfs2X.Entities.User other = SmartFoxServer.CreateUser("other", 0, new SFSUserVariable("fullName", "Zed"));
        SmartFoxServer.AddUser(chat, other);
        SmartFoxServer.Raise(Sfs2X.Core.SFSEvent.PUBLIC_MESSAGE, "sender", other, "message", "hi", "room", chat);
        Frames(2);
        Assert.EndsWith(">Zed</color>:\r\nhi", Bubble(1).textMessage.text);
        Assert.Equal(new Vector2(0, 0), Bubble(1).gameObjMessage.GetComponent<RectTransform>().pivot);

        Reply("getPublicChatHistory", data: Obj(("chat_history", Arr(Obj(("userId", 8), ("message", "old"), ("fullName", "Yan"))))));
        Assert.EndsWith(">Yan</color>:\r\nold", Bubble(2).textMessage.text);
        Assert.Equal(new Vector2(0, 0), Bubble(2).gameObjMessage.GetComponent<RectTransform>().pivot);
    }

    /// <summary>
    /// Ending the edit with empty text adds no bubble, as nothing is sent to the room.
    /// </summary>
    [Fact]
    public void GlobalChat_LeavingTheFieldEmptySendsNothing()
    {
        SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        SignIn();
        lobby.globalChatText.onEndEdit.Invoke("");
        Frames(2);
        Assert.Equal(0, lobby.globalChatMessageContent.childCount);
    }

    /// <summary>
    /// The shop bar and the fanpage, group and messenger buttons show only when a shop channel list
    /// has arrived, isMau is true and the country is MM. Any one missing selects the bar without
    /// the shop.
    /// </summary>
    [Theory]
    [InlineData(false, true, "MM", false)]
    [InlineData(true, true, "MM", true)]
    [InlineData(true, true, "VN", false)]
    [InlineData(true, false, "MM", false)]
    public void ShopAndSocialBar_FollowIsMauAndCountry(bool shopChannel, bool isMau, string country, bool shop)
    {
        SignIn(("isMau", isMau), ("countryCode", country));
        if (shopChannel) Reply("getListBomMauChannelV2", data: Obj(("chanels", Arr(Obj(("id", 0), ("cate", "card"), ("name", "Card"), ("amounts", new[] { 6600L }))))));
        // The expected item id is the application identifier followed by ".2".
        if (shopChannel) Assert.Equal(Application.identifier + ".2", LobbyManager.Instance.BomMauChanelInfos[0].BomMauItems.Single().itemidAndroid);
        Assert.Equal(shop, lobby.bottomBar.activeSelf);
        Assert.Equal(!shop, lobby.bottomBarNoShop.activeSelf);
        foreach (GameObject social in new[] { lobby.btn_Fanpage, lobby.btn_Group, lobby.btn_Messenger }) Assert.Equal(shop, social.activeSelf);
    }

    /// <summary>
    /// Links come from fp_url and gr_url in userConfig. Once TextLanguageManager is initialized,
    /// its "group" text overrides that link.
    /// </summary>
    [Fact]
    public void FanpageAndGroup_OpenTheirOwnLinks()
    {
        login.PutUtfString("userConfig", "{\"fp_url\":\"https://fan.test\",\"gr_url\":\"https://group.test\"}");
        SignIn();
        lobby.goToFanpage();
        Assert.Equal("https://fan.test", Application.OpenedUrls.Last());
        lobby.goToGroup();
        Assert.Equal("https://group.test", Application.OpenedUrls.Last());
        TextLanguageManager.IsInitialized = true;
        TextLanguageManager.MapText["fanpage"] = "https://fan.lang.test";
        TextLanguageManager.MapText["group"] = "https://group.lang.test";
        try
        {
            lobby.goToGroup();
            Assert.Equal("https://group.lang.test", Application.OpenedUrls.Last());
        }
        finally
        {
            TextLanguageManager.IsInitialized = false;
            TextLanguageManager.MapText.Clear();
        }
    }

    /// <summary>
    /// A shop channel is registered before sign-in so the shop button has a channel to open. Each
    /// scene button must record LobbyScene as the previous scene, so the opened scene can return to
    /// it.
    /// </summary>
    [Theory]
    [InlineData("safe")]
    [InlineData("buddy")]
    [InlineData("shop")]
    public void SceneButtons_KeepTheLobbyAsPreviousScene(string button)
    {
        LobbyManager.Instance.SetBomMauChanelInfo(1, "card", "Card");
        SignIn();
        if (button == "safe") lobby.OnButtonSafeClicked();
        else if (button == "buddy") lobby.OnButtonFriendClicked();
        else lobby.OpenBomMau();
        Assert.Equal("LobbyScene", LobbyManager.Instance.GetPreviousScene());
    }

    /// <summary>
    /// A notifyIngame push adds a notice under canvasMain showing its content.
    /// </summary>
    [Fact]
    public void ServerPush_NotifyIngameShowsTheNotice()
    {
        SignIn();
        Reply("notifyIngame", data: Obj(("content", "Maintenance at 10")));
        Assert.Equal("Maintenance at 10", Last(lobby.canvasMain.transform).GetComponent<IngameNotifyController>().textContent.text);
    }

    /// <summary>
    /// A bonusNewAcc push shows the bonus formatted with FormatMoney in a chip popup.
    /// </summary>
    [Fact]
    public void ServerPush_BonusNewAccShowsTheChipsPopup()
    {
        SignIn();
        Reply("bonusNewAcc", data: Obj(("moneyBonus", 2000L)));
        Assert.Equal("You have received " + TextUtils.FormatMoney(2000) + " chips", Popup<PopupErrorScript>().textMessage.text);
    }

    /// <summary>
    /// A vip user-variable update alone, with no reply, swaps the icon: level 3 selects
    /// vipIconSprites[2].
    /// </summary>
    [Fact]
    public void ServerPush_VipUpdateRefreshesTheVipIcon()
    {
        SignIn();
        SmartFoxServer.SetUserVariables(SmartFoxServer.Client.MySelf, new SFSUserVariable("vip", 3));
        Frames(2);
        Assert.Same(lobby.vipIconSprites[2], lobby.imageVipIcon.sprite);
    }

    /// <summary>
    /// A subscribe left unanswered past the loading panel's timeout (plus one second) shows the
    /// no-connection popup, and its OK button returns to LoginScene.
    /// </summary>
    [Fact]
    public void UnansweredLoading_NoInternetPopupGoesBackToLogin()
    {
        SignIn();
        lobby.OnClickSubcribeRoomGroup("9k");
        Run(lobby.panelLoading.GetComponent<LoadingController>().timeout + 1);
        PopupErrorScript popup = Popup<PopupErrorScript>();
        Assert.Equal("There is no Internet connection", popup.textMessage.text);
        Frames();
        popup.buttonOk.onClick.Invoke();
        Frames(2);
        Assert.Equal("LoginScene", ActiveScene);
    }

    // A 4x2 PNG header: all the image the banner needs.
    private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 2, 8, 6, 0, 0, 0, 0, 0, 0, 0 };

    /// <summary>
    /// The LocalServer answers /bn with a two-entry banner list and any other path with the PNG
    /// bytes. The first entry has isShow 0, so the shown banner is entry 1, whose action decides
    /// the click result: link opens uLink, payment opens the shop, close just hides.
    /// </summary>
    [Theory]
    [InlineData("link")]
    [InlineData("payment")]
    [InlineData("close")]
    public void Banner_IsFetchedSavedShownAndActsOnClick(string action)
    {
        // Assigned once the server exists, because the URLs in the reply need the server's own
        // address; the lambda reads it when a request arrives.
        string root = null;
        using LocalServer server = new LocalServer(url => url.AbsolutePath == "/bn" ? Encoding.UTF8.GetBytes("[{\"isShow\":0,\"imgUrl\":\"" + root + "no.png\",\"action\":\"link\"},"
            + "{\"isShow\":1,\"imgUrl\":\"" + root + "img.png\",\"action\":\"" + action + "\",\"uLink\":\"https://promo.test/?u=%uid%\",\"w\":4,\"h\":2}]") : Png);
        root = server.Url + "/";
        LobbyManager.Instance.SetBomMauChanelInfo(1, "card", "Card");
        // The popUpInGame URL has placeholders the lobby fills before fetching, and
        // TVP.NeedRequestBn 1 makes it request the banner.
        login.PutUtfString("userConfig", "{\"popUpInGame\":\"" + root + "bn?uid=%uid%&app=%app%&v=%version%&chip=%chip%\"}");
        login.PutInt("TVP.NeedRequestBn", 1);
        SignIn();
        BannerPannelScript banner = BannerPannelScript.Instance;
        LocalServer.RunUntil(() => banner.isShowing);

        // Placeholders filled from the sign-in defaults: %uid% becomes 7, %chip% becomes 5000, and
        // %app% and %version% become the application identifier and version.
        Assert.Equal("?uid=7&app=" + Application.identifier + "&v=" + Application.version + "&chip=5000", server.Requests.First(u => u.AbsolutePath == "/bn").Query);
        Assert.True(banner.isShowing);
        // The downloaded image is saved at the banner's local path byte for byte, and the sprite
        // built from it is 4 pixels wide.
        Assert.Equal(Png, File.ReadAllBytes(LobbyManager.Instance.ListBannerConfig[1].PathLocal()));
        Assert.Equal(4, banner.bnImgBtn.GetComponent<Image>().sprite.texture.width);
        // After the fetch, TVP.NeedRequestBn is reset to 0 in PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("TVP.NeedRequestBn"));
        if (action == "close") banner.OnClickCloseBtn(); else banner.OnClickBnBtn();
        Assert.False(banner.isShowing);
        if (action == "link") Assert.Equal("https://promo.test/?u=7", Application.OpenedUrls.Last());
        if (action == "payment") Assert.Equal("LobbyScene", LobbyManager.Instance.GetPreviousScene());
    }

    [Fact]
    public void Banner_ImageThatFailsToDownloadIsNeitherSavedNorShown()
    {
        using LocalServer server = new LocalServer(url => Encoding.UTF8.GetBytes("[{\"isShow\":1,\"imgUrl\":\"http://127.0.0.1:1/img.png\",\"action\":\"close\"}]"));
        // The banner list points its only image at an address that does not answer, so the
        // download fails.
        login.PutUtfString("userConfig", "{\"popUpInGame\":\"" + server.Url + "/bn\"}");
        login.PutInt("TVP.NeedRequestBn", 1);
        SignIn();
        // Waits only until the list has been parsed; the failed image must leave the banner hidden
        // and no file at its local path.
        LocalServer.RunUntil(() => LobbyManager.Instance.ListBannerConfig != null);
        Assert.False(BannerPannelScript.Instance.isShowing);
        Assert.False(File.Exists(LobbyManager.Instance.ListBannerConfig[0].PathLocal()));
    }
}
