using System;
using UnityEngine;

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
            new GameObject("ButtonGetDailyLogin").AddComponent<UnityEngine.UI.Image>().transform.SetParent(dailyReward.transform, false);
            Add<BannerPannelScript>().gameObject.AddComponent<BannerAnimController>();
            Add(typeof(CurrentChipScript));
        });
        PlayerLoop.AddScene("HiloLobbyScene", () => Add(typeof(GameLobbyController), typeof(CurrentChipScript)));
        PlayerLoop.AddScene("LoadingScene", () => Add(typeof(LoadingOnChangeRoom)));
        PlayerLoop.AddScene("deckShanKoeMee", () =>
        {
            Add(typeof(ShanGameState), typeof(DealerIDManager), typeof(ChatController), typeof(UserInfo),
                typeof(ShanAnimationController), typeof(ShanAudioManager), typeof(CountDownDealer), typeof(InviteController),
                typeof(TableInfoController), typeof(ChangeBet), typeof(RuleGameManager));
            Add<DeckMenu>().isWaitToQuit = true;
        });
        PlayerLoop.AddScene("deck9k", () => Add(typeof(Main9K), typeof(CalreToAnimation), typeof(CalreToSound), typeof(Language9K),
            typeof(ChatController), typeof(UserInfo), typeof(InviteController)));
        PlayerLoop.AddScene("deck9k2", () => Add(typeof(Main9K2), typeof(CalreToAnimation), typeof(CalreToSound), typeof(Language9K),
            typeof(ChatController), typeof(UserInfo), typeof(InviteController), typeof(ChangeBet)));
        PlayerLoop.AddScene("deckBaucua", () =>
        {
            Add(typeof(PlayerBauCuaController), typeof(BowlBaucuaController), typeof(BauCuaManager), typeof(AudioHiloManager),
                typeof(ChatController), typeof(UserInfo));
            Add<DeckMenu>().isWaitToQuit = true;
        });
    }

    private static void Add(params Type[] components)
    {
        foreach (Type type in components) new GameObject(type.Name).AddComponent(type);
    }

    private static T Add<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
