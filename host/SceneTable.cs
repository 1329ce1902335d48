using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's scene files, as a table: each scene's root components and the few inspector values a
/// scene must carry. The engine stand-in builds a scene from here; its placeholders stand for the rest.
/// </summary>
public static class SceneTable
{
    public static void Register()
    {
        PlayerLoop.AddScene("AwakeScene", () => Add(typeof(PreloadDataScript), typeof(PopupHelper), typeof(LogServerManager), typeof(OneSignalController), typeof(AppsflyerController), typeof(LoadAssetBundle)));
        PlayerLoop.AddScene("LoginScene", () =>
        {
            Add<LoginController>().panelLoading = LoadingPanel();
            Add(typeof(BuildViewVersion));
        });
        PlayerLoop.AddScene("LobbyScene", () =>
        {
            LobbySceneController lobby = Add<LobbySceneController>();
            lobby.gameObject.AddComponent<GameItemController>();
            lobby.panelLoading = LoadingPanel();
            lobby.panelFreeChip = FreeChipPanel(); // its Start takes the connection before open()
            // A tap on the banner's image (tagged "banner") closes it through the panel's click detector.
            BannerPannelScript banner = Add<BannerPannelScript>();
            banner.gameObject.AddComponent<BannerAnimController>();
            banner.gameObject.AddComponent<ClickDetectorScript>();
            banner.bnImgBtn = Child(banner.gameObject, "bnImgBtn");
            banner.bnImgBtn.AddComponent<Image>();
            banner.bnImgBtn.tag = "banner";
            Add(typeof(CurrentChipScript));
            // The Android bridge, found by its name, before AddFacebookMessage (its Start names the activity that one calls);
            // ShareFBScript after the lobby, whose Start drops every listener of the client. The share and Messenger
            // buttons call the bridge; its answers go to the share and Messenger scripts.
            NativeHandleManager native = Add<NativeHandleManager>();
            ShareFBScript share = Add<ShareFBScript>();
            share.btnShareObj = new GameObject("btnShareObj");
            share.btnShareObj.AddComponent<Button>().onClick.AddListener(share.OnShareFBClick);
            AddFacebookMessage messenger = Add<AddFacebookMessage>();
            Serialized(messenger, "nativeHandleManager", native.gameObject);
            lobby.btn_Messenger = new GameObject("btn_Messenger");
            lobby.btn_Messenger.AddComponent<Button>().onClick.AddListener(native.OpenFacebookMessage);
            native.ShareImageFacebookEvent = new UnityEventInt();
            native.ShareImageFacebookEvent.AddListener(share.ShareImageCallBack);
            native.CheckInstallFacebookMessageEvent = new UnityEventInt();
            native.CheckInstallFacebookMessageEvent.AddListener(messenger.OnCheckFacebookMessageInstallCallback);
            native.ShareFacebookCodeEvent = new UnityEventInt();
            native.ShareFacebookCodeEvent.AddListener(messenger.ShowShareFBCodePopup);
        });
        PlayerLoop.AddScene("HiloLobbyScene", () =>
        {
            // The money label listens before the lobby's Start tells the money; the band slider steps
            // through the four RoomLevels.
            Add(typeof(CurrentChipScript));
            GameLobbyController lobby = Add<GameLobbyController>();
            lobby.sliderRoomLevel = Add<Slider>();
            lobby.sliderRoomLevel.maxValue = 3;
            lobby.sliderRoomLevel.wholeNumbers = true;
            lobby.panelFreeChip = FreeChipPanel();
        });
        // GameManager seats the other players on its places round the table (mine, seat 0 at the bottom, is the "User" object).
        PlayerLoop.AddScene("deckHilo", () => Add<GameManager>().listPosPlayer = Places(9, 4f, 1));
        PlayerLoop.AddScene("LoadingScene", () => Add(typeof(LoadingOnChangeRoom)));
        PlayerLoop.AddScene("deckShanKoeMee", () =>
        {
            // ShanGameState reaches its table parts on its own object.
            GameObject table = Add<ShanGameState>().gameObject;
            foreach (Type part in new[] { typeof(ShanDistributeCard), typeof(ShanButtonController), typeof(ShanFunction), typeof(ShanChipManager) })
                table.AddComponent(part);
            // The seat layout: my seat 0 at the bottom, the others round the table (their own list starts at seat 1);
            // each seat's bank, card and chip places nearer the middle, the bank pile above the middle.
            ShanPlayerManager seats = table.AddComponent<ShanPlayerManager>();
            seats.player = GameObject.Find("player");
            seats.player.transform.position = Places(5, 4f, 0)[0].position;
            seats.tranformMainChip = new GameObject("main_chip").transform;
            seats.tranformMainChip.position = new Vector3(0f, 1f, 0f);
            seats.listTransformSeat5 = Places(5, 4f, 1); seats.listTransformSeat7 = Places(7, 4f, 1); seats.listTransformSeat = Places(9, 4f, 1);
            seats.listTranformBank5 = Places(5, 3f, 0); seats.listTranformBank7 = Places(7, 3f, 0); seats.listTranformBank = Places(9, 3f, 0);
            seats.listTranformCard5 = Places(5, 2.5f, 0); seats.listTranformCard7 = Places(7, 2.5f, 0); seats.listTranformCard = Places(9, 2.5f, 0);
            seats.listTranformChip5 = Places(5, 2f, 0); seats.listTranformChip7 = Places(7, 2f, 0); seats.listTranformChip = Places(9, 2f, 0);
            ChatBox(seats.player);
            Add(typeof(DealerIDManager), typeof(UserInfo),
                typeof(ShanAnimationController), typeof(ShanAudioManager), typeof(CountDownDealer), typeof(InviteController));
            // The header's table bet label is the one ChangeBet finds by name.
            Add<TableInfoController>().txTableAmount = Find<Text>("tx_table_amount");
            // The rules page is a web view on the rules object.
            RuleGameManager rules = Add<RuleGameManager>();
            rules.gameObject.AddComponent<WebViewObject>();
            // The menu hides above the table; its entries: quit and change room go to the seats' handlers, change bet to the panel,
            // rules to the rules page.
            DeckMenu menu = Add<DeckMenu>();
            menu.isWaitToQuit = true;
            menu.hidePosition = new Vector3(0f, 10f, 0f);
            menu.onQuitClick = new UnityEvent();
            menu.onQuitClick.AddListener(seats.OnClickExitRoom);
            menu.onChangeRoomClick = new UnityEvent();
            menu.onChangeRoomClick.AddListener(seats.OnChangeRoomClick);
            menu.onChangeBetClick = new UnityEvent();
            menu.onChangeBetClick.AddListener(ChangeBetPanel(new GameObject("PanelChangeBet")).OnChangeBet);
            menu.onRuleClick = new UnityEvent();
            menu.onRuleClick.AddListener(rules.OnShowRuleGame);
        });
        // Main9K and Main9K2 reach CalreToAnimation on their own object.
        PlayerLoop.AddScene("deck9k", () =>
        {
            Main9K main = Add<Main9K>();
            main.gameObject.AddComponent<CalreToAnimation>();
            Add(typeof(UserInfo), typeof(InviteController));
            NineKParts(main.GetComponent<CalreTo>(), main.ButtonCall = Find<Button>("ButtonCall"), main.buttonRaise = Find<Button>("buttonRaise"));
        });
        PlayerLoop.AddScene("deck9k2", () =>
        {
            Main9K2 main = Add<Main9K2>();
            main.gameObject.AddComponent<CalreToAnimation>();
            Add(typeof(UserInfo), typeof(InviteController));
            NineKParts(main.GetComponent<CalreTo>(), main.ButtonCall = Find<Button>("ButtonCall"), main.buttonRaise = Find<Button>("buttonRaise"));
            // Main9K2 slides the change-bet panel in and out.
            main.panelChangeBet = new GameObject("PanelChangeBet");
            ChangeBetPanel(main.panelChangeBet);
        });
        PlayerLoop.AddScene("deckBaucua", () =>
        {
            Add(typeof(BauCuaManager), typeof(UserInfo));
            SoundSwitch(Add<AudioHiloManager>().onChangeOnOffSound);
            Add<BowlBaucuaController>().gameObject.AddComponent<Animator>();
            // The seat layout: my seat at the bottom of a ring of nine, seats 1-8 round it; the group of the
            // players beyond eight at the bottom left.
            PlayerBauCuaController seats = Add<PlayerBauCuaController>();
            seats.player = GameObject.Find("player");
            seats.player.transform.position = new Vector3(0f, -4f, 0f);
            seats.listTransformSeat = Places(9, 4f, 1);
            seats.transPosUserGroup = new GameObject("user_group").transform;
            seats.transPosUserGroup.position = new Vector3(-6f, -4f, 0f);
            ChatBox(seats.player);
            DeckMenu menu = Add<DeckMenu>();
            menu.isWaitToQuit = true;
            menu.onQuitClick = new UnityEvent();
            menu.onQuitClick.AddListener(seats.OnClickExitRoom);
        });
    }

    private static void Add(params Type[] components)
    {
        MainCamera();
        foreach (Type type in components) new GameObject(type.Name).AddComponent(type);
    }

    /// <summary>The scene's main camera, letterboxed to 16:9 by its aspect script: a scene's first part brings it.</summary>
    private static void MainCamera()
    {
        if (UnityEngine.Object.FindObjectOfType<ControllingCameraAspectScript>() == null)
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<ControllingCameraAspectScript>();
    }

    /// <summary>The loading overlay, hidden until a sign-in or a join shows it.</summary>
    private static GameObject LoadingPanel()
    {
        GameObject panel = Add<LoadingController>().gameObject;
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The free-chip panel: FreeChipMain on the panel it opens and closes, with the chip fall it plays, the daily button
    /// that its daily-info reply colours and the lobby greys once claimed, and the countdown whose end brings back the
    /// claim button.
    /// </summary>
    private static GameObject FreeChipPanel()
    {
        FreeChipMain freeChip = Add<FreeChipMain>();
        GameObject panel = freeChip.panelFreeChip = freeChip.gameObject;
        panel.AddComponent<CalreToAnimation>();
        Child(Child(panel, "PanelDailyReward"), "ButtonGetDailyLogin").AddComponent<Image>();
        freeChip.textCountDown = Child(panel, "textCountDown").AddComponent<Text>();
        ClockCountDown clock = freeChip.textCountDown.gameObject.AddComponent<ClockCountDown>();
        clock.FinishCountDown = new UnityEvent();
        clock.FinishCountDown.AddListener(freeChip.showGetFreeChip);
        return panel;
    }

    /// <summary>A private [SerializeField] field's value, as the scene file holds it.</summary>
    private static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>ChangeBet in the panel it slides (it moves its parent), placed below the table, over six bet buttons.</summary>
    private static ChangeBet ChangeBetPanel(GameObject panel)
    {
        panel.transform.position = new Vector3(0f, -10f, 0f);
        GameObject changeBet = Child(panel, "ChangeBet");
        GameObject buttons = Child(changeBet, "PanelListButton");
        for (int i = 0; i < 6; i++) Child(Child(buttons, "Button" + i).AddComponent<Button>().gameObject, "TextChip").AddComponent<Text>();
        return changeBet.AddComponent<ChangeBet>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>Places on a ring of that radius for a table of that many seats, seat 0 at the bottom, from the seat given on.</summary>
    private static List<Transform> Places(int seats, float radius, int from)
    {
        List<Transform> places = new List<Transform>();
        for (int i = from; i < seats; i++)
        {
            float angle = -MathF.PI / 2 + 2 * MathF.PI * i / seats;
            places.Add(new GameObject("place" + i).transform);
            places[places.Count - 1].position = new Vector3(radius * MathF.Cos(angle), radius * MathF.Sin(angle), 0f);
        }
        return places;
    }

    private static T Add<T>() where T : Component
    {
        MainCamera();
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// The chat box: ChatController speaks for my seat; the box waits at its hidden place left of the table and
    /// slides fast enough to reach its shown place within the script's one-second slide. Under it: the tabs, the
    /// phrase and emoji lists, the text input and the labels. Its emoji prefabs (assets, kept on an inactive
    /// shelf), one for each of the emoji tab's 64 faces, remove themselves after a while.
    /// </summary>
    private static void ChatBox(GameObject me)
    {
        ChatController chat = Add<ChatController>();
        chat.player = me;
        chat.speedMove = 20f;
        chat.transform.position = new Vector3(-30f, -5f, 0f);
        foreach (Type part in new[] { typeof(TabController), typeof(ContentChat), typeof(ContentEmoji), typeof(ContentEmojiOtherPlayer), typeof(InputController), typeof(ChatLanguage) })
            Child(chat.gameObject, part.Name).AddComponent(part);
        GameObject shelf = new GameObject("EmojiPrefabs");
        shelf.SetActive(false);
        chat.listEmojiPrefab = new List<GameObject>();
        for (int i = 0; i < 64; i++) chat.listEmojiPrefab.Add(Child(shelf, "emoji" + i).AddComponent<EmojiControllPrefab>().gameObject);
    }

    /// <summary>
    /// What both 9K tables hold beside their table script: my seat and the chat box, the sound switch for
    /// CalreToSound, and the labels of Language9K and LanguageController on the table's own buttons and auto toggles.
    /// </summary>
    private static void NineKParts(CalreTo view, Button call, Button raise)
    {
        view.Player = GameObject.Find("Player");
        ChatBox(view.Player);
        SoundSwitch(Add<CalreToSound>().onChangeOnOffSound);
        view.ButtonFold = Find<Button>("ButtonFold");
        view.ButtonTip = Find<Button>("ButtonTip");
        view.ToggleAutoFold = Find<Toggle>("ToggleAutoFold");
        view.ToggleAutoCall = Find<Toggle>("ToggleAutoCall");
        view.ToggleAutoAllIn = Find<Toggle>("ToggleAutoAllIn");
        Language9K language = Add<Language9K>();
        LanguageController labels = Add<LanguageController>();
        language.btnFold = labels.btnFold = view.ButtonFold;
        language.btnCall = labels.btnCall = call;
        language.btnRaise = labels.btnRaise = raise;
        language.btnTipLisa = labels.btnTipLisa = view.ButtonTip;
        labels.textAutoFold = view.ToggleAutoFold.GetComponentInChildren<Text>();
        labels.textAutoCall = view.ToggleAutoCall.GetComponentInChildren<Text>();
        labels.textAutoAllIn = view.ToggleAutoAllIn.GetComponentInChildren<Text>();
    }

    /// <summary>The sound switch, sliding over in half a second, tells the table's audio manager.</summary>
    private static void SoundSwitch(UnityAction onChangeOnOffSound)
    {
        ToggleSoundController sound = Add<ToggleSoundController>();
        sound.speed = 1f;
        sound.onSoundClick = new UnityEvent();
        sound.onSoundClick.AddListener(onChangeOnOffSound);
    }

    /// <summary>The scene's object of that name with its T (a placeholder stands for the rest of it).</summary>
    private static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
