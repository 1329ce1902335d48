using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's scene files, as a table: each scene's root components and the few inspector values a
/// scene must carry. The engine stand-in builds a scene from here; its placeholders stand for the rest.
/// </summary>
public static class SceneTable
{
    public static void Register()
    {
        PlayerLoop.AddScene("AwakeScene", () => Add(typeof(PreloadDataScript), typeof(PopupHelper)));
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
            foreach (Type part in new[] { typeof(ShanPlayerManager), typeof(ShanDistributeCard), typeof(ShanButtonController), typeof(ShanFunction), typeof(ShanChipManager) })
                table.AddComponent(part);
            Add(typeof(DealerIDManager), typeof(ChatController), typeof(UserInfo),
                typeof(ShanAnimationController), typeof(ShanAudioManager), typeof(CountDownDealer), typeof(InviteController),
                typeof(TableInfoController), typeof(ChangeBet), typeof(RuleGameManager));
            Add<DeckMenu>().isWaitToQuit = true;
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
            // ChangeBet sits in the change-bet panel that Main9K2 slides in from below (ChangeBet moves its parent), over six bet buttons.
            main.panelChangeBet = new GameObject("PanelChangeBet");
            main.panelChangeBet.transform.position = new Vector3(0f, -10f, 0f);
            GameObject changeBet = Child(main.panelChangeBet, "ChangeBet");
            GameObject buttons = Child(changeBet, "PanelListButton");
            for (int i = 0; i < 6; i++) Child(Child(buttons, "Button" + i).AddComponent<Button>().gameObject, "TextChip").AddComponent<Text>();
            changeBet.AddComponent<ChangeBet>();
        });
        PlayerLoop.AddScene("deckBaucua", () =>
        {
            Add(typeof(BauCuaManager), typeof(AudioHiloManager), typeof(ChatController), typeof(UserInfo));
            Add<BowlBaucuaController>().gameObject.AddComponent<Animator>();
            DeckMenu menu = Add<DeckMenu>();
            menu.isWaitToQuit = true;
            menu.onQuitClick = new UnityEngine.Events.UnityEvent();
            menu.onQuitClick.AddListener(Add<PlayerBauCuaController>().OnClickExitRoom);
        });
    }

    private static void Add(params Type[] components)
    {
        foreach (Type type in components) new GameObject(type.Name).AddComponent(type);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
