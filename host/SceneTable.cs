using System;
using System.Collections.Generic;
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
        PlayerLoop.AddScene("LoginScene", () => Add(typeof(LoginController)));
        PlayerLoop.AddScene("LobbyScene", () =>
        {
            LobbySceneController lobby = Add<LobbySceneController>();
            lobby.gameObject.AddComponent<GameItemController>();
            lobby.panelFreeChip = Add<FreeChipMain>().gameObject; // its Start takes the connection before open()
            lobby.panelFreeChip.AddComponent<CalreToAnimation>();
            GameObject dailyReward = new GameObject("PanelDailyReward"); // the lobby greys its button once claimed
            dailyReward.transform.SetParent(lobby.panelFreeChip.transform, false);
            new GameObject("ButtonGetDailyLogin").AddComponent<Image>().transform.SetParent(dailyReward.transform, false);
            Add<BannerPannelScript>().gameObject.AddComponent<BannerAnimController>();
            Add(typeof(CurrentChipScript));
        });
        PlayerLoop.AddScene("HiloLobbyScene", () =>
        {
            // The money label listens before the lobby's Start tells the money; the band slider steps
            // through the four RoomLevels; the free-chip panel holds its script.
            Add(typeof(CurrentChipScript));
            GameLobbyController lobby = Add<GameLobbyController>();
            lobby.sliderRoomLevel = Add<Slider>();
            lobby.sliderRoomLevel.maxValue = 3;
            lobby.sliderRoomLevel.wholeNumbers = true;
            lobby.panelFreeChip = Add<FreeChipMain>().gameObject;
        });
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
            Add(typeof(DealerIDManager), typeof(ChatController), typeof(UserInfo),
                typeof(ShanAnimationController), typeof(ShanAudioManager), typeof(CountDownDealer), typeof(InviteController));
            // The header's table bet label is the one ChangeBet finds by name.
            Add<TableInfoController>().txTableAmount = GameObject.Find("tx_table_amount").GetComponent<Text>();
            // The rules page is a web view on the rules object.
            Add<RuleGameManager>().gameObject.AddComponent<WebViewObject>();
            // The menu hides above the table; its entries: quit and change room go to the seats' handlers, change bet to the panel.
            DeckMenu menu = Add<DeckMenu>();
            menu.isWaitToQuit = true;
            menu.hidePosition = new Vector3(0f, 10f, 0f);
            menu.onQuitClick = new UnityEvent();
            menu.onQuitClick.AddListener(seats.OnClickExitRoom);
            menu.onChangeRoomClick = new UnityEvent();
            menu.onChangeRoomClick.AddListener(seats.OnChangeRoomClick);
            menu.onChangeBetClick = new UnityEvent();
            menu.onChangeBetClick.AddListener(ChangeBetPanel(new GameObject("PanelChangeBet")).OnChangeBet);
        });
        // Main9K and Main9K2 reach CalreToAnimation on their own object.
        PlayerLoop.AddScene("deck9k", () =>
        {
            Add<Main9K>().gameObject.AddComponent<CalreToAnimation>();
            Add(typeof(CalreToSound), typeof(Language9K), typeof(LanguageController), typeof(ChatController), typeof(UserInfo), typeof(InviteController));
        });
        PlayerLoop.AddScene("deck9k2", () =>
        {
            Main9K2 main = Add<Main9K2>();
            main.gameObject.AddComponent<CalreToAnimation>();
            Add(typeof(CalreToSound), typeof(Language9K), typeof(LanguageController), typeof(ChatController), typeof(UserInfo), typeof(InviteController));
            // Main9K2 slides the change-bet panel in and out.
            main.panelChangeBet = new GameObject("PanelChangeBet");
            ChangeBetPanel(main.panelChangeBet);
        });
        PlayerLoop.AddScene("deckBaucua", () =>
        {
            Add(typeof(BauCuaManager), typeof(AudioHiloManager), typeof(ChatController), typeof(UserInfo));
            Add<BowlBaucuaController>().gameObject.AddComponent<Animator>();
            DeckMenu menu = Add<DeckMenu>();
            menu.isWaitToQuit = true;
            menu.onQuitClick = new UnityEvent();
            menu.onQuitClick.AddListener(Add<PlayerBauCuaController>().OnClickExitRoom);
        });
    }

    private static void Add(params Type[] components)
    {
        foreach (Type type in components) new GameObject(type.Name).AddComponent(type);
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
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
