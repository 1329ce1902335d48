using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    private readonly SFSObject login = new SFSObject();
    private LobbySceneController lobby;

    /// <summary>
    /// Signs in as the login screen's "play now" does (login data and user variables from the server), runs until
    /// the lobby has started and, unless told not to, answers its getProfiler.
    /// </summary>
    private void SignIn(params (string, object)[] vars) { SignIn(true, vars); }

    private void SignIn(bool profile, params (string, object)[] vars)
    {
        SmartFoxServer.LoginData = login;
        var all = new (string, object)[] { ("fullName", "Player One"), ("vip", 2), ("money", 5000.0), ("userId", 7),
            ("isFreeUpdateName", false), ("isMau", true), ("countryCode", "MM") };
        foreach (var (k, v) in all.Where(a => !vars.Any(b => b.Item1 == a.Item1)).Concat(vars)) SmartFoxServer.LoginVariables.Add(new SFSUserVariable(k, v));
        Load("LoginScene");
        Find<LoginController>().OnClickPlayNow();
        for (int i = 0; i < 20 && ActiveScene != "LobbyScene"; i++) Frames();
        Frames(2);
        lobby = Find<LobbySceneController>();
        if (profile) Reply("getProfiler", data: Obj(("userId", 7), ("fullName", "Player One"), ("vip", 2)));
    }

    private static void Reply(string cmd, int err = 0, SFSObject data = null, string msg = null)
    {
        SFSObject p = new SFSObject();
        p.PutInt("err_code", err);
        if (msg != null) p.PutUtfString("err_msg", msg);
        if (data != null) p.PutSFSObject("data", data);
        SmartFoxServer.SendExtension(cmd, p);
        Frames(2);
    }

    private static SFSObject Obj(params (string, object)[] values)
    {
        SFSObject o = new SFSObject();
        foreach (var (k, v) in values)
        {
            if (v is int i) o.PutInt(k, i);
            else if (v is long l) o.PutLong(k, l);
            else if (v is bool b) o.PutBool(k, b);
            else if (v is SFSArray a) o.PutSFSArray(k, a);
            else o.PutUtfString(k, (string)v);
        }
        return o;
    }

    private static SFSArray Arr(params object[] items)
    {
        SFSArray a = new SFSArray();
        foreach (object item in items)
            if (item is SFSObject o) a.AddSFSObject(o); else a.AddUtfString((string)item);
        return a;
    }

    /// <summary>A badge of the bottom bar shown (with or without the shop).</summary>
    private Transform Badge(string path) { return (lobby.bottomBar.activeSelf ? lobby.bottomBar : lobby.bottomBarNoShop).transform.Find(path); }

    private const string InboxBadge = "ButtonParentInbox/ButtonInbox/NotificationInbox", FreeChipBadge = "ButtonFreeChip/NotificationFreeChip";

    [Fact]
    public void OpenLobby_SendsRequestsAndShowsProfileGamesTopVipAndInbox()
    {
        SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        PlayerPrefs.SetString("SELRILIA.UserIP", "10.0.0.9");
        login.PutUtfString("gameHighlightConfig", "{\"game_9k\":true}");
        SignIn(false, ("totalAvailableInboxs", 3));
        Assert.Equal("10.0.0.9", SmartFoxServer.LastExtension("getProfiler").GetUtfString("ClientIP"));
        foreach (string cmd in new[] { "getListGame", "topVip", "getSafeFromFriend", "getPublicChatHistory" })
            Assert.NotNull(SmartFoxServer.LastExtension(cmd));
        Assert.Equal("chat_default", SmartFoxServer.Client.LastJoinedRoom.Name);

        Reply("getProfiler", data: Obj(("userId", 7), ("fullName", "A very long player name"), ("avatarType", 3), ("avatar", ""), ("vip", 2), ("money", 5000L)));
        Assert.Equal("A very long ...", lobby.textPlayerName.text);
        AvatarScript avatar = lobby.panelAvatar.GetComponent<AvatarScript>();
        Assert.Same(avatar.avatarsSprite[3], avatar.imageAvatar.sprite);
        Assert.True(lobby.imageVipIcon.gameObject.activeSelf);
        Assert.Same(lobby.vipIconSprites[1], lobby.imageVipIcon.sprite);
        Assert.Equal(5000.ToString("n0"), Find<CurrentChipScript>().textCurrentChip.text);
        Assert.Equal("3", Badge(InboxBadge + "/TextNumber").GetComponent<Text>().text);

        lobby.gameItemPrefab.GetComponent<GameItemScript>().highlight.SetActive(false); // as the tile prefab holds it
        Reply("getListGame", data: Obj(("games", Arr("9k", "baucua"))));
        Assert.Equal(2, lobby.listGameContentPanel.childCount);
        Assert.True(lobby.listGameContentPanel.GetChild(0).GetComponent<GameItemScript>().highlight.activeSelf);
        Assert.False(lobby.listGameContentPanel.GetChild(1).GetComponent<GameItemScript>().highlight.activeSelf);

        Reply("topVip", data: Obj(("lVip", Arr(Obj(("avatarType", 1), ("avatar", ""), ("fullName", "Rich"), ("money", 2500000L))))));
        TopVipItemScript row = lobby.topVipContentPanel.GetChild(0).GetComponent<TopVipItemScript>();
        Assert.Equal("<size=+10>1</size>st", row.textTop.text);
        Assert.Equal("Rich", row.textName.text);
        Assert.Equal(TextUtils.FormatMoneyWithAbbreviateNumber(2500000), row.textMoney.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>The last popup put on the lobby's canvas.</summary>
    private T Popup<T>() where T : Component
    {
        Transform canvas = lobby.canvasMain.transform;
        return canvas.GetChild(canvas.childCount - 1).GetComponent<T>();
    }

    private void EnterGame(string game)
    {
        Reply("getListGame", data: Obj(("games", Arr(game))));
        lobby.listGameContentPanel.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(game, SmartFoxServer.LastExtension("subcribeGroup").GetUtfString("groupId"));
        Reply("subcribeGroup", data: Obj(("groupId", game)));
    }

    [Fact]
    public void EnterGame_TileSubscribesAndTheReplyLoadsTheGameLobby()
    {
        SignIn();
        EnterGame("9k");
        Assert.Equal("HiloLobbyScene", ActiveScene);
        Assert.Null(SmartFoxServer.LastExtension("autoJR"));
    }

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
        SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(10, "9k_1", "9k", true, 4));
        Frames(3);
        Assert.Equal("deck9k", ActiveScene);
    }

    [Fact]
    public void EnterGame_ErrorShowsTheErrorPopup()
    {
        SignIn();
        Reply("getListGame", data: Obj(("games", Arr("9k"))));
        lobby.listGameContentPanel.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.True(lobby.panelLoading.activeSelf);
        Reply("subcribeGroup", 5, msg: "Game closed");
        Assert.False(lobby.panelLoading.activeSelf);
        Assert.Equal("Game closed", Popup<PopupErrorScript>().textMessage.text);
        Assert.Equal("LobbyScene", ActiveScene);
    }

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

    [Fact]
    public void ResumeLastRoom_SendsAutoJlrAndTheRoomJoinLoadsTheGame()
    {
        ServerConnection.Instance.IsLastJoinedRoom = true;
        SignIn();
        Assert.NotNull(SmartFoxServer.LastExtension("autoJLR"));
        Assert.True(lobby.panelLoading.activeSelf);
        SmartFoxServer.JoinRoom(SmartFoxServer.CreateRoom(10, "shan_1", "shankoemee", true, 6));
        Frames(3);
        Assert.Equal("deckShanKoeMee", ActiveScene);
    }

    [Fact]
    public void ResumeLastRoom_ErrorHidesLoadingAndJoinsTheChat()
    {
        SmartFoxServer.CreateRoom(1, "chat_default", "chat", false, 0);
        ServerConnection.Instance.IsLastJoinedRoom = true;
        SignIn();
        Assert.Null(SmartFoxServer.Client.LastJoinedRoom);
        Reply("autoJLR", 3);
        Assert.False(lobby.panelLoading.activeSelf);
        Assert.Equal("chat_default", SmartFoxServer.Client.LastJoinedRoom.Name);
    }


    private static Transform Last(Transform parent) { return parent.GetChild(parent.childCount - 1); }

    private PanelProfileScript Profile() { return lobby.panelProfile.GetComponent<PanelProfileScript>(); }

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
        Assert.False(profile.popupChangeName.activeSelf);
        Reply("changeName", data: Obj(("name", "New Name")));
        Assert.Equal("New Name", lobby.textPlayerName.text);
        Assert.Equal("New Name", profile.textTMProName.text);
        Assert.Equal(TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_GOLD, profile.textNoticeChangeName.text);
    }

    [Fact]
    public void Profile_EmptyNameShowsTheEnterNameNotice()
    {
        SignIn();
        PanelProfileScript profile = Profile();
        profile.OnButtonSetChangeNameClicked();
        Assert.Null(SmartFoxServer.LastExtension("changeName"));
        Assert.Equal("Please enter new name", Last(profile.basePanelTransition.panelBaseTransition.transform).GetComponent<PopupErrorScript>().textMessage.text);
    }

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
        int popups = panel.childCount;
        (changePwd ? profile.changePwdCurrent : profile.registerEmail).text = first;
        (changePwd ? profile.changePwdNew : profile.registerPassword).text = pw;
        (changePwd ? profile.changePwdRetypeNew : profile.registerRetypePassword).text = retype;
        if (changePwd) profile.OnButtonChangePwdClicked(); else profile.OnButtonRegisterClicked();
        Assert.Null(SmartFoxServer.LastExtension(changePwd ? "changeLinkAccountIngamePassword" : "linkAccountIngame"));
        if (notice == null) Assert.Equal(popups, panel.childCount);
        else Assert.Equal(notice, Last(panel).GetComponent<PopupErrorScript>().textMessage.text);
    }

    [Theory]
    [InlineData(false, "linkAccountIngame")]
    [InlineData(true, "changeLinkAccountIngamePassword")]
    public void Profile_RegisterAndChangePasswordSendTheFormAndShowTheReply(bool changePwd, string cmd)
    {
        SignIn();
        PanelProfileScript profile = Profile();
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
}
