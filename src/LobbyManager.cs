/*
 * Lazily created, process-wide singleton, not a MonoBehaviour, that holds lobby state: the map
 * from game id to play and lobby scenes, a stack of scene names for back navigation, the top VIP
 * and game lists, Bom Mau config and channel data, and the session's user entities and flags. The
 * first read of Instance creates the object and fills the game map. ResetLocalData clears the
 * session data; the game map and the Bom Mau config stay as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyManager
{
    public static readonly int NUMBER_5 = 5;
    public static readonly int NUMBER_7 = 7;
    public static readonly int NUMBER_9 = 9;

    /// <summary>
    /// Game ids. They are the mapGames keys, the GameItemController keys and the values the
    /// highlight and auto-join switches match; GetSceneGame looks them up from a room's GroupId.
    /// </summary>
    public const string GAME_HILO = "hilo";
    public const string GAME_9K = "9k";
    public const string GAME_9K2 = "9k2";
    public const string GAME_BAUCUA = "baucua";
    public const string GAME_SHANKOEMEE = "shankoemee";
    public const string GAME_POKDENG = "pokdeng";
    public const string GAME_SAMGONG = "samgong";

    /// <summary>
    /// Every game maps to SCENE_GAME_LOBBY as its lobby scene.
    /// </summary>
    public const string SCENE_LOBBY = "LobbyScene";
    public const string SCENE_GAME_LOBBY = "HiloLobbyScene";
    public const string SCENE_SAFE = "SafeScene";
    public const string SCENE_BUDDY = "BuddyScene";
    public const string SCENE_BOMMAU = "BomMauScene";
    public const string SCENE_GAME_HILO = "deckHilo";
    public const string SCENE_GAME_9K = "deck9k";
    public const string SCENE_GAME_9K2 = "deck9k2";
    public const string SCENE_GAME_BAUCUA = "deckBaucua";
    public const string SCENE_GAME_SHANKOEMEE = "deckShanKoeMee";
    public const string SCENE_GAME_POKDENG = "deckPokdeng";
    public const string SCENE_GAME_SAMGONG = "deckSamgong";

    private static LobbyManager m_sInstance = null;

    Dictionary<string, GameItemModel> mapGames = new Dictionary<string, GameItemModel>();

    public static LobbyManager Instance
    {
        get {
            // Creation and Initialize happen together, so every caller sees the filled game map.
            if (m_sInstance == null)
            {
                m_sInstance = new LobbyManager();
                m_sInstance.Initialize();
            }
            return m_sInstance;
       }
    }

    /// <summary>
    /// Last in, first out: GetPreviousScene returns the name pushed most recently.
    /// </summary>
    public Stack<string> _sceneStack = new Stack<string>();

    List<TopVipEntity> _topVipItems = new List<TopVipEntity>();

    public List<TopVipEntity> TopVipItems
    {
        get { return _topVipItems; }
    }

    /// <summary>
    /// Appends without checking for duplicates; ResetLocalData empties the list.
    /// </summary>
    public void SetTopVipItem(TopVipEntity item)
    {
        TopVipItems.Add(item);
    }

    List<string> _games = new List<string>();
    public List<string> Games
    {
        get => _games;
    }
    public void SetGames(string gameName)
    {
        Games.Add(gameName);
    }

    // BOM MAU CONFIG
    Dictionary<int, List<long>> _mapConfigBM = new Dictionary<int, List<long>>();
    public Dictionary<int, List<long>> ConfigBM
    {
        get => _mapConfigBM;        
    }
    /// <summary>
    /// Groups values under their id in call order; SetConfigBM(2, 100) then SetConfigBM(2, 200)
    /// gives {2: [100, 200]}.
    /// </summary>
    public void SetConfigBM(int id, long value)
    {
        if (_mapConfigBM.ContainsKey(id))
            _mapConfigBM[id].Add(value);
        else
        {
            List<long> lstConfigBM = new List<long>();
            lstConfigBM.Add(value);
            _mapConfigBM.Add(id, lstConfigBM);
        }
    }

    // BOM MAU CHANEL INFO
    Dictionary<int, BomMauChanelInfo> _mapBomMauInfos = new Dictionary<int, BomMauChanelInfo>();
    public Dictionary<int, BomMauChanelInfo> BomMauChanelInfos
    {
        get => _mapBomMauInfos;
    }
    /// <summary>
    /// A repeated id replaces the whole entry with a new object, so items added earlier through
    /// AddBomMauChanelInfoData for that id are no longer in the map.
    /// </summary>
    public void SetBomMauChanelInfo(int id, string cateName, string displayName)
    {
        BomMauChanelInfo chanelInfo = new BomMauChanelInfo();
        chanelInfo.ChanelId = id;
        chanelInfo.ChanelName = cateName;
        chanelInfo.DisplayName = displayName;

        if (_mapBomMauInfos.ContainsKey(id))
            _mapBomMauInfos[id] = chanelInfo;
        else
            _mapBomMauInfos.Add(id, chanelInfo);
    }
    /// <summary>
    /// Returns an empty string for an id with no channel info.
    /// </summary>
    public string GetBomMauChanelCate(int id)
    {
        if(_mapBomMauInfos != null && _mapBomMauInfos.ContainsKey(id))
        {
            return _mapBomMauInfos[id].ChanelName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Items for an id without channel info are dropped, so SetBomMauChanelInfo must run first. For
    /// channel 0 only, an amount found in the fixed list below sets itemidAndroid to the
    /// application identifier plus a suffix from .1 to .6; amount 6600 gives the identifier
    /// followed by ".2". Other amounts keep their itemidAndroid.
    /// </summary>
    public void AddBomMauChanelInfoData(int id, BomMauItemEntity item)
    {
        if (_mapBomMauInfos.ContainsKey(id))
        {
            if(id == 0)
            {
                if((long)item.amount == 1300)
                {
                    string strIdentify = string.Format("{0}.1", Application.identifier);
                    item.itemidAndroid = strIdentify;
                }else if((long)item.amount == 6600)
                {
                    string strIdentify = string.Format("{0}.2", Application.identifier);
                    item.itemidAndroid = strIdentify;
                } else if((long)item.amount == 13000)
                {
                    string strIdentify = string.Format("{0}.3", Application.identifier);
                    item.itemidAndroid = strIdentify;
                } else if((long)item.amount == 26000)
                {
                    string strIdentify = string.Format("{0}.4", Application.identifier);
                    item.itemidAndroid = strIdentify;
                } else if ((long)item.amount == 66000)
                {
                    string strIdentify = string.Format("{0}.5", Application.identifier);
                    item.itemidAndroid = strIdentify;
                } else if ((long)item.amount == 132000)
                {
                    string strIdentify = string.Format("{0}.6", Application.identifier);
                    item.itemidAndroid = strIdentify;
                }
            }
            
            _mapBomMauInfos[id].AddBomMauItem(item);
        }
    }

    /// <summary>
    /// Set to null by ResetLocalData; IsHasUserInfo needs both this and UserConfig.
    /// </summary>
    public UserProfileEntity UserProfile
    {
        get;
        set;
    }

    public UserConfigEntity UserConfig
    {
        get;
        set;
    }

    public List<BNEntity> ListBannerConfig
    {
        get;
        set;
    }

    public GameHighlightConfigEntity GameHighlightConfig
    {
        get;
        set;
    }

    public GameAutoJRConfigEntity GameAutoJrConfig
    {
        get;
        set;
    }

    public bool IsShowChangeName
    {
        get;
        set;
    }

    public bool IsNewBuddyNotice
    {
        get;
        set;
    }

    public bool IsPurchaseInProgress
    {
        get;
        set;
    }


    /// <summary>
    /// Returns an empty string when the id is unknown or its model is null, and callers check for
    /// that before loading a scene.
    /// </summary>
    public string GetSceneGame(string groupId)
    {
        string sceneGame = string.Empty;
        if(mapGames.ContainsKey(groupId) && mapGames[groupId] != null)
        {
            sceneGame = mapGames[groupId].gameSceneName;
        }
        return sceneGame;
    }

    public string GetSceneGameLobby(string groupId)
    {
        string sceneGame = string.Empty;
        if (mapGames.ContainsKey(groupId) && mapGames[groupId] != null)
        {
            sceneGame = mapGames[groupId].gameLobbySceneName;
        }
        return sceneGame;
    }

    /// <summary>
    /// Reports only whether the id is one of the mapped games.
    /// </summary>
    public bool InitGame(string groupId)
    {
        return mapGames.ContainsKey(groupId);
    }

    /// <summary>
    /// Runs once, from Instance; the Add calls would throw if it ran again on the filled map.
    /// </summary>
    private void Initialize()
    {
        mapGames.Add(GAME_HILO, GameItemModel.create(GAME_HILO, SCENE_GAME_HILO, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_9K, GameItemModel.create(GAME_9K, SCENE_GAME_9K, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_9K2, GameItemModel.create(GAME_9K2, SCENE_GAME_9K2, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_BAUCUA, GameItemModel.create(GAME_BAUCUA, SCENE_GAME_BAUCUA, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_SHANKOEMEE, GameItemModel.create(GAME_SHANKOEMEE, SCENE_GAME_SHANKOEMEE, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_POKDENG, GameItemModel.create(GAME_POKDENG, SCENE_GAME_POKDENG, SCENE_GAME_LOBBY));
        mapGames.Add(GAME_SAMGONG, GameItemModel.create(GAME_SAMGONG, SCENE_GAME_SAMGONG, SCENE_GAME_LOBBY));
    }


    public bool HasSound { get; set; }


    public void SetPreviousScene(string sceneName)
    {
        if(_sceneStack != null)
        {
            _sceneStack.Push(sceneName);
        }
    }

    /// <summary>
    /// Pops the top name, and returns an empty string when the stack is empty.
    /// </summary>
    public string GetPreviousScene()
    {
        string previousScene = string.Empty;
        if (_sceneStack.Count > 0)
        {
            previousScene = _sceneStack.Peek();
            _sceneStack.Pop();
        }
        return previousScene;
    }

    /// <summary>
    /// Clears the scene stack, game and VIP lists and Bom Mau channel info, nulls the user entities
    /// and highlight config, and restores the purchase and inbox flags to their starting values.
    /// </summary>
    public void ResetLocalData()
    {
        _sceneStack.Clear();
        _games.Clear();
        _topVipItems.Clear();
        _mapBomMauInfos.Clear();
        UserProfile = null;
        UserConfig = null;
        GameHighlightConfig = null;
        IsPurchaseInProgress = false;
        IsFistAutoOpenInbox = true;
    }

    public bool IsHasUserInfo()
    {
        return UserConfig != null && UserProfile != null;
    }

    /// <summary>
    /// Returns true when no config is loaded or the name is unknown; IsGameAutoJr falls back to
    /// false in those cases.
    /// </summary>
    public bool IsGameHighlight(string gameName)
    {
        if(GameHighlightConfig != null)
        {
            switch (gameName)
            {
                case GAME_HILO:
                    return GameHighlightConfig.game_hilo;
                case GAME_9K:
                    return GameHighlightConfig.game_9k;
                case GAME_9K2:
                    return GameHighlightConfig.game_9k2;
                case GAME_BAUCUA:
                    return GameHighlightConfig.game_baucua;
                case GAME_SHANKOEMEE:
                    return GameHighlightConfig.game_shankoemee;
                case GAME_POKDENG:
                    return GameHighlightConfig.game_pokdeng;
                case GAME_SAMGONG:
                    return GameHighlightConfig.game_samgong;
                default:
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// The flag comes straight from the matching config field; with no config or an unknown name
    /// the answer is false.
    /// </summary>
    public bool IsGameAutoJr(string gameName)
    {
        if (GameAutoJrConfig != null)
        {
            switch (gameName)
            {
                case GAME_HILO:
                    return GameAutoJrConfig.game_hilo;
                case GAME_9K:
                    return GameAutoJrConfig.game_9k;
                case GAME_9K2:
                    return GameAutoJrConfig.game_9k2;
                case GAME_BAUCUA:
                    return GameAutoJrConfig.game_baucua;
                case GAME_SHANKOEMEE:
                    return GameAutoJrConfig.game_shankoemee;
                case GAME_POKDENG:
                    return GameAutoJrConfig.game_pokdeng;
                case GAME_SAMGONG:
                    return GameAutoJrConfig.game_samgong;
                default:
                    break;
            }
        }
        return false;
    }
    public string ClientIP { get; set; }
    public bool IsFistAutoOpenInbox = true;
}
