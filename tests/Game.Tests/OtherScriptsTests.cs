/*
 * Checks smaller scripts one at a time: the hilo table reached by joining a room, the profile and
 * safe-money panels, shop channel items, font choice by language, banner tap handling, the camera
 * letterbox and a grid filler. Most tests spawn one component with Glue.Spawn, wire its callbacks
 * and call its handlers directly. The hilo and banner tests instead sign in through Glue.SignIn
 * and act on the scene that loads.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OtherScriptsTests : GameTest
{
    private static SFSUser Player(string name, int playerId)
    {
        // Hilo seats get these variables with money 100 stored as a double, and unlike the 9k
        // users they have no playerInfo.
        return SmartFoxServer.CreateUser(name, playerId, new SFSUserVariable("fullName", name), new SFSUserVariable("money", 100d),
            new SFSUserVariable("avatar", ""), new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 1));
    }

    [Fact]
    public void HiloTable_JoinLoadsDeckHilo_GameManagerShowsRoomAndSeatsPlayersAfterMe_AndSendsReady()
    {
        Glue.SignIn();
        // The room is created waiting for users with a stake of 100. first is added before my join
        // as player 2 and last after it, so both arrival orders are covered.
        SFSRoom room = SmartFoxServer.CreateRoom(42, "t42", LobbyManager.GAME_HILO, true, 4,
            new SFSRoomVariable(ConstantData.ROOM_VARIABLE_MONEY, 100), new SFSRoomVariable(ConstantData.ROOM_VARIABLE_GAMESTATE, ConstantData.GAMESTATE_WAIT_USER));
        SFSUser first = Player("first", 1), last = Player("last", 3);
        SmartFoxServer.AddUser(room, first);
        SmartFoxServer.JoinRoom(room, 2);
        SmartFoxServer.AddUser(room, last);
        Frames(3);
        Assert.Equal("deckHilo", ActiveScene);
        GameManager table = Find<GameManager>();

        // The room labels must show stake 100, id 42 and the waiting notice.
        Assert.Equal("Cược : 100", GameObject.Find("tx_room_type").GetComponent<Text>().text);
        Assert.Equal("Bàn : 42", GameObject.Find("tx_room_id").GetComponent<Text>().text);
        Assert.Equal("Xin đợi người khác vào chơi!", GameObject.Find("tx_noti").GetComponent<Text>().text);
        Assert.True(GameObject.Find("User").GetComponent<PlayerController>().PlayerSmartFox.IsItMe);
        PlayerController[] others = Object.FindObjectsOfType<PlayerController>().Where(p => p.PlayerSmartFox != null && !p.PlayerSmartFox.IsItMe).ToArray();
        // Both others are seated after me in player order: last (player 3) takes position 0 and
        // first (player 1) position 1.
        Assert.Equal(table.listPosPlayer[0].position, others.Single(p => p.PlayerSmartFox == last).transform.position);
        Assert.Equal(table.listPosPlayer[1].position, others.Single(p => p.PlayerSmartFox == first).transform.position);
        Assert.NotEqual(table.listPosPlayer[0].position, table.listPosPlayer[1].position);
        // Exactly one ready request is sent, and it names this room.
        Assert.Equal(room.Id, SmartFoxServer.Extensions("ready").Single().Room.Id);
    }

    [Fact]
    public void ProfileScript_ListsAvatars_SetSendsPicked_ChangeNameHandsName()
    {
        ProfileScript profile = Glue.Spawn<ProfileScript>();
        Frames(1);
        // After one frame the panel sits at y 1000, and TogglePanel moves it to zero.
        Assert.Equal(new Vector3(0, 1000, 0), profile.panelProfile.transform.localPosition);
        profile.TogglePanel();
        Assert.Equal(Vector3.zero, profile.panelProfile.transform.localPosition);

        // Null sprites are skipped, so three entries with one null give two items. The second item
        // still reports index 2, its place in the list passed in.
        profile.SetAvatarList(new List<Sprite> { new Sprite(), null, new Sprite() }, 0);
        Assert.Equal(2, profile.panelContentListAvatar.childCount);
        int set = -2, selected = -2;
        profile.SetOnSelectedCallback(i => selected = i);
        profile.SetOnSetAvatarCallback(i => set = i);
        AvatarItemScript second = profile.panelContentListAvatar.GetChild(1).GetComponent<AvatarItemScript>();
        second.OnSelect(null);
        // Set reports the last selected index. The name callback gets the typed name, after which
        // the input is cleared and the gold notice is shown.
        profile.OnButtonSetClicked();
        Assert.Equal(2, selected);
        Assert.Equal(2, set);

        string name = null;
        profile.SetOnChangeNameCallback(n => name = n);
        profile.inputFieldChangeName.text = "New name";
        profile.OnButtonSetChangeNameClicked();
        Assert.Equal("New name", name);
        Assert.Equal(string.Empty, profile.inputFieldChangeName.text);
        Assert.Equal(TextDefined.TEXT_LABEL_NOTE_CHANGE_NAME_GOLD, profile.textNoticeChangeName.text);
    }

    [Fact]
    public void SafePieces_ShowCountsAndValues_AndHandOnTheChosenAmount()
    {
        SafeChipInScript chipIn = Glue.Spawn<SafeChipInScript>();
        long given = 0;
        chipIn.SafeChipValue = 5000;
        chipIn.SetOnButtonClicked(v => given = v);
        // The count shows as x3 and enables the chip button. A count of 0 blanks the text and
        // disables the button. The click hands on SafeChipValue, 5000.
        chipIn.SetChipValue(5000);
        chipIn.SetSafeChipInCount(3);
        Assert.Equal("x3", chipIn.textCount.text);
        Assert.Equal(TextUtils.AbbreviateNumber(5000), chipIn._chip.transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(chipIn._chip.GetComponent<Button>().interactable);
        chipIn.OnButtonSafeChipInClicked();
        Assert.Equal(5000, given);
        chipIn.SetSafeChipInCount(0);
        Assert.Equal(string.Empty, chipIn.textCount.text);
        Assert.False(chipIn._chip.GetComponent<Button>().interactable);

        SafeChipOutScript chipOut = Glue.Spawn<SafeChipOutScript>();
        chipOut.SafeChipValue = 100;
        chipOut.SetOnButtonClicked(v => given = v);
        chipOut.OnButtonClicked();
        Assert.Equal(100, given);

        PopupTakeOutMoney takeOut = Glue.Spawn<PopupTakeOutMoney>();
        int taken = 0;
        takeOut.SetOnTakeOutCallback(v => taken = v);
        // The max callback fills the input with 900. Get then passes 900 to the take-out callback
        // and clears the input.
        takeOut.SetOnButtonMaxCallback(() => takeOut.SetInputFieldMoneyCount(900));
        takeOut.OnButtonMaxClicked();
        Assert.Equal("900", takeOut.inputFieldMoneyCount.text);
        takeOut.OnButtonGetClicked();
        Assert.Equal(900, taken);
        Assert.Equal(string.Empty, takeOut.inputFieldMoneyCount.text);
    }

    [Fact]
    public void ShopChannels_KeepFirstItemPerAmount_AndToggleInGroupReportsChannel()
    {
        BomMauChanelInfo info = new BomMauChanelInfo();
        // Two items with the same amount: only the first one added is kept.
        info.AddBomMauItem(new BomMauItemEntity { amount = 10, itemidAndroid = "a" });
        info.AddBomMauItem(new BomMauItemEntity { amount = 10, itemidAndroid = "b" });
        Assert.Equal("a", info.BomMauItems.Single().itemidAndroid);

        CustomToggleGroup group = new GameObject("group").AddComponent<CustomToggleGroup>();
        // The colours are set in the spawn callback, before the frame that lets the item
        // initialise.
        BomMauChanelItemScript channel = Glue.Spawn<BomMauChanelItemScript>(c => { c.toggleOnColor = Color.magenta; c.toggleOffColor = Color.white; });
        Frames(1);
        channel.ChanelId = 7;
        channel.SetChanelName("Card");
        channel.SetToggleGroup(group);
        (int id, string name, bool on) got = default;
        channel.SetOnValueChangeCallback((id, name, on) => got = (id, name, on));
        // Turning the toggle on fires the callback with channel id, name and new state.
        // SetSelected(true) colours the name with the on colour.
        channel.toggleButton.isOn = true;
        Assert.Same(group, channel.toggleButton.group);
        Assert.Equal((7, "Card", true), got);
        channel.SetSelected(true);
        Assert.Equal(Color.magenta, channel.textChanelName.color);
    }

    [Theory]
    [InlineData("my", true)]
    [InlineData("en", false)]
    public void FontLanguage_PicksMyanmarFontOnlyForMy(string language, bool myanmar)
    {
        PlayerPrefs.SetString("SELRILIA.systemLanguage", language);
        // The language preference is set before spawning. A Text is added with the controller, and
        // only "my" selects fontMy.
        FontLanguageController font = Glue.Spawn<FontLanguageController>(null, typeof(Text));
        Assert.Same(myanmar ? font.fontMy : font.fontEng, font.GetComponent<Text>().font);
    }

    [Theory]
    [InlineData("banner", false)]
    [InlineData("Untagged", true)]
    public void ClickDetector_TapOnBannerClosesIt(string tag, bool stillShowing)
    {
        Glue.SignIn();
        BannerPannelScript banner = Find<BannerPannelScript>();
        banner.isShowing = true;
        GameObject hit = tag == "banner" ? banner.bnImgBtn : banner.bnCloseBtn;
        // A pointer-down whose raycast hits the banner image closes the banner and sets the
        // animator State to 2. A hit on the close button leaves it showing at 0.
        banner.GetComponent<ClickDetectorScript>().OnPointerDown(new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = hit } });
        Assert.Equal(stillShowing, banner.isShowing);
        Assert.Equal(stillShowing ? 0 : 2, banner.GetComponent<Animator>().GetInteger("State"));
    }

    [Theory]
    [InlineData(1280, 720, 0f, 0f, 1f, 1f)]
    [InlineData(1024, 768, 0f, 0.125f, 1f, 0.75f)]
    [InlineData(2560, 1080, 0.125f, 0f, 0.75f, 1f)]
    public void CameraAspect_LetterboxesTo16By9(int width, int height, float x, float y, float w, float h)
    {
        // At 1024x768 the 4:3 view is narrower than 16:9, so the height becomes (4/3)/(16/9) =
        // 0.75 with 0.125 bars top and bottom. At 2560x1080 the view is wider, so the width
        // becomes 0.75 with x at 0.125. The finally block restores 1280x720 windowed.
        Screen.SetResolution(width, height, true);
        try
        {
            PlayerLoop.Start("AwakeScene");
            Frames(2);
            Camera cam = Camera.main;
            Assert.Equal(x, cam.rect.x, 4);
            Assert.Equal(y, cam.rect.y, 4);
            Assert.Equal(w, cam.rect.width, 4);
            Assert.Equal(h, cam.rect.height, 4);
        }
        finally { Screen.SetResolution(1280, 720, false); }
    }

    [Fact]
    public void PoppulateGrid_MakesTheCountOfCopiesUnderIt()
    {
        PoppulateGrid grid = Glue.Spawn<PoppulateGrid>(g => g.numberToCreate = 5);
        Frames(1);
        // Counts only the children named after the prefab with Unity's (Clone) suffix, which must
        // be 5.
        Assert.Equal(5, Enumerable.Range(0, grid.transform.childCount).Count(i => grid.transform.GetChild(i).name == grid.prefab.name + "(Clone)"));
    }
}
