/*
 * Places and updates the avatars of everyone seated at a SmartFox game table of 5, 7 or 9 seats,
 * and sends kick, exit and change-room requests to the server extension. Awake picks the seat
 * panel from the room's MaxUsers, builds a map that rotates server player ids so the local player
 * is always seat 0, then creates an avatar for each other player. Later joins and exits add and
 * destroy avatars in mapUserOther, which is keyed by User.Id. The seat index from that map selects
 * entries in the per-size transform lists for avatar, bank, card and chip positions. Countdown,
 * money and dim calls look users up in the room's PlayerList, reaching the local avatar through
 * player and others through mapUserOther. Update pumps SmartFox events each frame and falls back
 * to the login scene when the connection drops or the game room is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Sfs2X;
using Sfs2X.Core;
using UnityEngine.SceneManagement;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine.UI;

public class ShanPlayerManager : MonoBehaviour
{
    /// <summary>
    /// Only a default; Awake overwrites it with the joined room's MaxUsers, and the value bounds
    /// genMapPlayerIdWithSeat and decides which 5, 7 or 9-seat lists the position lookups read.
    /// </summary>
    private int maxUserOnDeck = 5;

    public int MaxUserOnDeck
    {
        get
        {
            return maxUserOnDeck;
        }

        set
        {
            maxUserOnDeck = value;
        }
    }
    /// <summary>
    /// Stays null when Awake finds no initialized connection, which is why Start, OnDestroy and
    /// Update test it before use.
    /// </summary>
    private SmartFox sfs;
    /// <summary>
    /// The local player's avatar, already in the scene rather than instantiated; the seat map
    /// always puts it at seat index 0.
    /// </summary>
    public GameObject player;
    public GameObject playerPrefab;
    /// <summary>
    /// Seat anchors for other players' avatars in the 9-seat layout, with the 7 and 5 suffixed
    /// lists serving those sizes; getPosPlayerOther reads them from seat 1 onward, so entry 0 is
    /// seat 1.
    /// </summary>
    public List<Transform> listTransformSeat;
    public List<Transform> listTransformSeat7;
    public List<Transform> listTransformSeat5;

    /// <summary>
    /// The bank, card and chip anchor lists are indexed directly by seat index, so unlike the seat
    /// lists their entry 0 belongs to the local player.
    /// </summary>
    public List<Transform> listTranformBank;
    public List<Transform> listTranformBank7;
    public List<Transform> listTranformBank5;

    public List<Transform> listTranformCard;
    public List<Transform> listTranformCard7;
    public List<Transform> listTranformCard5;

    public List<Transform> listTranformChip;
    public List<Transform> listTranformChip7;
    public List<Transform> listTranformChip5;

    public GameObject panelSeat9;
    public GameObject panelSeat7;
    public GameObject panelSeat5;


    public Transform tranformMainChip;

    /// <summary>
    /// Server PlayerId to local seat index, filled once by genMapPlayerIdWithSeat from the local
    /// player's PlayerId.
    /// </summary>
    Dictionary<int, int> mapPlayerIdWithSeat;
    /// <summary>
    /// Avatars of other users keyed by User.Id, not PlayerId; cloneViewOtherPlayer adds entries and
    /// OnUserExitRoom destroys and removes them.
    /// </summary>
    Dictionary<int, GameObject> mapUserOther;

    public ChatController chatController;
    /// <summary>
    /// Assigned in Awake only when a connection exists, so it is not set on the path that returns
    /// to the login scene.
    /// </summary>
    public static ShanPlayerManager Instance;

    /// <summary>
    /// Users this client has sent kick requests for, each id stored once; OnOffKickBtn subtracts
    /// its count from the number of playing users.
    /// </summary>
    public List<int> userIdKicked = new List<int>();

    /// <summary>
    /// Id of the room joined at Awake; isExitRoom compares the current last joined room against it
    /// to notice that the table was left.
    /// </summary>
    private int roomIdGame;

    /// <summary>
    /// Without an initialized connection it loads the login scene and returns before Instance, the
    /// maps or the listeners are set. The maps must be created before viewUserOnDeck fills them,
    /// and all of this runs before Start calls OnOffKickBtn.
    /// </summary>
    void Awake()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            SceneManager.LoadScene("LoginScene");
            return;
        }

        Instance = this;
        maxUserOnDeck = sfs.LastJoinedRoom.MaxUsers;        
        // Any room size other than 5 or 7 shows the 9-seat panel.
        if (maxUserOnDeck == 5)
        {
            panelSeat5.SetActive(true);
            panelSeat7.SetActive(false);
            panelSeat9.SetActive(false);
        }
        else if (maxUserOnDeck == 7)
        {
            panelSeat5.SetActive(false);
            panelSeat7.SetActive(true);
            panelSeat9.SetActive(false);
        }
        else
        {
            panelSeat5.SetActive(false);
            panelSeat7.SetActive(false);
            panelSeat9.SetActive(true);
        }
        
        mapPlayerIdWithSeat = new Dictionary<int, int>();
        mapUserOther = new Dictionary<int, GameObject>();
        sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserJoinRoom);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);        

        ServerConnection.Instance.AddConnectionListener();
        viewUserOnDeck();        
        var room = sfs.LastJoinedRoom;
        roomIdGame = room.Id;
    }

    /// <summary>
    /// The button is interactable only when the local user's userid variable equals the room's
    /// owner variable, their VIP level reaches vipToKick, and more than two playing users remain
    /// after subtracting kicks: 5 playing with 2 kicked gives 3 and enables it, 3 kicked gives 2
    /// and disables it. Visibility follows enable_kbtn separately. Without an owner variable it
    /// only logs and leaves the button unchanged.
    /// </summary>
    public void OnOffKickBtn()
    {
        if (kickBtn == null)
        {            
            return;
        }

        var room = sfs.LastJoinedRoom;
        if (room.GetVariable("owner") != null)
        {
            int owner = room.GetVariable("owner").GetIntValue();
            List<User> userList = room.PlayerList;
            for (int i = 0; i < userList.Count; i++)
            {
                User user = userList[i];
                if (user.IsItMe)
                {
                    int vip = 0;
                    // VIP counts as 0 when the variable holds no value.
                    if (user.GetVariable(ConstantData.USER_VARIABLE_VIP).Value != null)
                    {
                        vip = (int)user.GetVariable(ConstantData.USER_VARIABLE_VIP).Value;
                    }
                    if (user.GetVariable(ConstantData.USER_VARIABLE_USERID).GetIntValue() == owner)
                    {
                        if (vip >= LobbyManager.Instance.UserConfig.vipToKick)
                        {
                            if (ShanGameState.Instance.userIsPlayingCount - userIdKicked.Count > 2)
                            {
                                kickBtn.interactable = true;
                            }
                            else
                            {
                                kickBtn.interactable = false;
                            }


                        }
                        else
                        {
                            kickBtn.interactable = false;
                        }
                    }
                    else
                    {
                        kickBtn.interactable = false;
                    }

                    if (LobbyManager.Instance.UserConfig.enable_kbtn)
                    {
                        kickBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        kickBtn.gameObject.SetActive(false);
                    }
                }
            }            
        }
        else
        {
            Debug.Log("Owner Null");
        }
    }

    public Button kickBtn = null;
    /// <summary>
    /// Logs the room's owner variable read as an int.
    /// </summary>
    public void GetOwnerVar()
    {
        var room = sfs.LastJoinedRoom;
        Debug.Log(room.GetVariable("owner").GetIntValue());
    }


    /// <summary>
    /// Registers the local avatar with chat under the local User.Id, the same key type used for
    /// other avatars.
    /// </summary>
    void Start()
    {
        if (sfs == null) return;
        OnOffKickBtn();
        chatController.addUserToDeck(sfs.MySelf.Id, player);
    }
    
    /// <summary>
    /// Detaches the two room listeners added in Awake so SmartFox no longer calls into this object
    /// after it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (sfs == null) return;
        sfs.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserJoinRoom);
        sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
    }

    // Update is called once per frame
    void Update()
    {
        // ProcessEvents dispatches queued SmartFox events on this thread, so without it none of
        // the listeners here fire. A lost connection or a missing sfs loads the login scene
        // instead.
        if (sfs != null)
        {
            if (!sfs.IsConnected)
            {
                processSFSNull();
            }
            else
            {
                sfs.ProcessEvents();
            }
        }
        else
        {
            processSFSNull();
        }

        // The ienuWaitForQuit check stops a coroutine from starting each frame; the field is never
        // cleared, so only the first detection in this object's life starts one.
        if (isExitRoom() && ienuWaitForQuit == null)
        {            
            ienuWaitForQuit = waitForQuit();
            StartCoroutine(ienuWaitForQuit);
        }
    }

    IEnumerator ienuWaitForQuit = null;
    /// <summary>
    /// Waits 0.2 seconds and returns to login only if the room still counts as left, so a
    /// LastJoinedRoom that changes back within that time does not end the scene.
    /// </summary>
    IEnumerator waitForQuit()
    {
        yield return new WaitForSeconds(0.2f);
        if (isExitRoom())
        {
            processSFSNull();
        }
    }

    /// <summary>
    /// True when the last joined room is not a game room or has a different Id from the one
    /// recorded in Awake; false when sfs or the room is null.
    /// </summary>
    bool isExitRoom()
    {
        if (sfs != null)
        {
            Room room = sfs.LastJoinedRoom;
            if (room != null)
            {
                if (room.IsGame == false || room.Id != roomIdGame)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the kick extension request with the target in "userId", then records the id for
    /// OnOffKickBtn; the id is recorded as soon as the request is sent, before any server reply.
    /// </summary>
    public void KickUser(int userId)
    {
        SFSObject kickObj = new SFSObject();
        kickObj.PutInt("userId",userId);
        sfs.Send(new ExtensionRequest(ConstantData.EXT_KICK_USER, kickObj, sfs.LastJoinedRoom));
        Debug.Log("Send Kick Success" + userId);

        if (!userIdKicked.Contains(userId))
        {
            userIdKicked.Add(userId);
        }

    }
    public void onClickSettingDeck()
    {
        DeckMenu.Instance.showHidePanel();
    }


    /// <summary>
    /// Sends the cancel-exit request while DeckMenu's IsReserveQuit is false and the exit request
    /// otherwise; nothing local changes here.
    /// </summary>
    public void OnClickExitRoom()
    {
        if (DeckMenu.Instance.IsReserveQuit == false)
        {
            sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_REUQEST_CANCEL_EXIT_ROOM, new SFSObject(), sfs.LastJoinedRoom));
        }
        else
        {
            sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_REUQEST_EXIT_ROOM, new SFSObject(), sfs.LastJoinedRoom));
        }

    }

    /// <summary>
    /// Sends the change-room request, then saves the current room's moneyReq variable and its name
    /// to PlayerPrefs under changeRoomMoneyReq and roomName, where they persist after this scene
    /// unloads.
    /// </summary>
    public void OnChangeRoomClick()
    {
        /// send request user change room
        sfs.Send(new ExtensionRequest(ConstantData.USER_CHANGE_ROOM, new SFSObject(), sfs.LastJoinedRoom));

        int moneyReq = sfs.LastJoinedRoom.GetVariable("moneyReq").GetIntValue();

        PlayerPrefs.SetInt("changeRoomMoneyReq", moneyReq);
        PlayerPrefs.SetString("roomName", sfs.LastJoinedRoom.Name);

        Debug.Log("Change room request sent");
    }

    #region Userjoin Userleave
    /// <summary>
    /// When the local user leaves a game room it switches to HiloLobbyScene. For another user it
    /// destroys their avatar and drops it from mapUserOther and chat; users with no avatar are
    /// ignored.
    /// </summary>
    void OnUserExitRoom(BaseEvent evt)
    {
        User exitUser = (User)evt.Params["user"];
        if (exitUser.IsItMe)
        {
            Room room = (Room)evt.Params["room"];
            if (room.IsGame)
            {
                SceneManager.LoadScene("HiloLobbyScene");
            }
        }
        else
        {
            if (mapUserOther.ContainsKey(exitUser.Id))
            {
                GameObject playerOther = mapUserOther[exitUser.Id];
                if (playerOther != null)
                {
                    PlayerController playerController = playerOther.GetComponent<PlayerController>();
                    int indexSeatExit = playerController.IndexSeat;
                    if (playerOther != null)
                    {
                        Destroy(playerOther);
                    }
                    mapUserOther.Remove(exitUser.Id);
                    chatController.removeUserOnDeck(exitUser.Id);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for ids with no avatar, which includes the local user, whose object is player
    /// instead.
    /// </summary>
    public GameObject getGameObjectUserOtherById(int id)
    {
        if (mapUserOther.ContainsKey(id))
        {
            return mapUserOther[id];
        }
        return null;
    }

    public GameObject getGameObjectPlayerMe()
    {
        return player;
    }

    /// <summary>
    /// Adds an avatar only for other users with a positive PlayerId; cloneViewOtherPlayer ignores
    /// users already shown.
    /// </summary>
    void OnUserJoinRoom(BaseEvent evt)
    {
        User enterUser = (User)evt.Params["user"];
        if (!enterUser.IsItMe)
        {
            if (enterUser.PlayerId > 0)
            {
                int indexSeatIndex = getSeatIndexByPlayerId(enterUser.PlayerId);
                cloneViewOtherPlayer(indexSeatIndex, enterUser);
            }
        }
    }

    /// <summary>
    /// Any reason other than a manual disconnect removes every listener on the connection and
    /// returns to the login scene.
    /// </summary>
    private void onConnectionLost(BaseEvent e)
    {
        string reason = (string)e.Params["reason"];

        if (reason != ClientDisconnectionReason.MANUAL)
        {
            sfs.RemoveAllEventListeners();
            SceneManager.LoadScene("LoginScene");
        }
    }

    void processSFSNull()
    {
        SceneManager.LoadScene("LoginScene");
    }

    /// <summary>
    /// Works in two passes: the first finds the local user, shows its avatar and builds the seat
    /// map from its PlayerId; the second seats everyone else. Seating others before the map exists
    /// would put each of them at seat 0, since lookups default to 0.
    /// </summary>
    void viewUserOnDeck()
    {
        var room = sfs.LastJoinedRoom;
        List<User> userList = room.PlayerList;
        for(int i=0;i<userList.Count;i++)
        {
            User user = userList[i];
            if (user.IsItMe)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();
                playerController.isMoneyInDeck = true;
                playerController.PlayerSmartFox = user;
                playerController.viewInfo();
                player.SetActive(true);
                genMapPlayerIdWithSeat(user.PlayerId);
                break;
            }
        }

        for (int i = 0; i < userList.Count; i++)
        {
            User user = userList[i];
            if (!user.IsItMe)
            {
                int indexSeatIndex = getSeatIndexByPlayerId(user.PlayerId);
                cloneViewOtherPlayer(indexSeatIndex, user);
            }
        }
    }

    /// <summary>
    /// Maps the local id to seat 0 and the ids after it to seats 1 and up, wrapping from
    /// maxUserOnDeck back to 1. With 5 seats and a local id of 3: 3→0, 4→1, 5→2, then 5 wraps to 0
    /// so 1→3, 2→4. Dictionary.Add throws on a repeated key, so this runs once per map.
    /// </summary>
    void genMapPlayerIdWithSeat(int playerIdUserMe)
    {
        mapPlayerIdWithSeat.Add(playerIdUserMe, 0);
        for (int i = 1; i < maxUserOnDeck; i++)
        {
            if(playerIdUserMe == maxUserOnDeck)
            {
                playerIdUserMe = 0;
            }
            mapPlayerIdWithSeat.Add(++playerIdUserMe, i);
        }
    }

    /// <summary>
    /// TryGetValue leaves 0 on a miss, so an unknown PlayerId resolves to seat 0, the local
    /// player's seat.
    /// </summary>
    public int getSeatIndexByPlayerId(int playerId)
    {
        int indexSeat = 0;
        mapPlayerIdWithSeat.TryGetValue(playerId, out indexSeat);
        return indexSeat;
    }

    /// <summary>
    /// Creates an avatar from playerPrefab at the seat anchor with the other-player scale, binds it
    /// to the user and registers it in mapUserOther and chat; a second call for the same User.Id
    /// does nothing.
    /// </summary>
    void cloneViewOtherPlayer(int indexSeat, User userOther)
    {
        if (mapUserOther.ContainsKey(userOther.Id) == false)
        {
            GameObject playerOther = Instantiate(playerPrefab);
            playerOther.name = "player_other_" + userOther.Id;
            playerOther.transform.position = getPosPlayerOther(indexSeat);
            playerOther.transform.localScale = HiloUtils.Scale_Player_Other;
            PlayerController playerController = playerOther.GetComponent<PlayerController>();
            playerController.isMoneyInDeck = true;
            playerController.IndexSeat = indexSeat;
            playerController.PlayerSmartFox = userOther;
            playerController.viewInfo();
            mapUserOther.Add(userOther.Id, playerOther);
            chatController.addUserToDeck(userOther.Id, playerOther);
        }
    }
    #endregion

    public GameObject panelDeck;

    /// <summary>
    /// Seat 1 reads entry 0 because seat 0 is the local player; seat 0 or a seat past the list
    /// returns the zero vector. A found anchor is lowered by Delta_Y_Avatar and flattened to z 0.
    /// Size 9 uses the unsuffixed list, 7 the 7-seat list, any other size the 5-seat list.
    /// </summary>
    Vector3 getPosPlayerOther(int index)
    {
        Vector3 deltaLocal = Vector3.zero;
        List<Transform> currentListTranform = listTransformSeat5;
        if (maxUserOnDeck == 9)
        {
            currentListTranform = listTransformSeat;
        }
        else if(maxUserOnDeck == 7)
        {
            currentListTranform = listTransformSeat7;
        }
        if (index >= 1 && (index <= currentListTranform.Count))
        {
            deltaLocal = currentListTranform[(index - 1)].position;
            deltaLocal.y -= HiloUtils.Delta_Y_Avatar;
            deltaLocal.z = 0;
        }
        return deltaLocal;
    }

    /// <summary>
    /// Reads the list at the seat index itself, so seat 0 reads entry 0; a seat past the list
    /// returns the zero vector. The card and chip lookups below follow the same rule with their own
    /// lists.
    /// </summary>
    public Vector3 getPosBankByPlayerId(int playerId)
    {
        int indexSeat = getSeatIndexByPlayerId(playerId);
        Vector3 deltaLocal = Vector3.zero;
        List<Transform> currentListTranform = listTranformBank5;
        if (maxUserOnDeck == 9)
        {
            currentListTranform = listTranformBank;
        }
        else if (maxUserOnDeck == 7)
        {
            currentListTranform = listTranformBank7;
        }
        if (indexSeat >= 0 && (indexSeat < currentListTranform.Count))
        {
            deltaLocal = currentListTranform[indexSeat].position;            
            deltaLocal.z = 0;
        }
        return deltaLocal;
    }

    public Vector3 getPosCardByPlayerId(int playerId)
    {
        int indexSeat = getSeatIndexByPlayerId(playerId);
        Vector3 deltaLocal = Vector3.zero;
        List<Transform> currentListTranform = listTranformCard5;
        if (maxUserOnDeck == 9)
        {
            currentListTranform = listTranformCard;
        }
        else if (maxUserOnDeck == 7)
        {
            currentListTranform = listTranformCard7;
        }
        if (indexSeat >= 0 && indexSeat < currentListTranform.Count)
        {
            deltaLocal = currentListTranform[indexSeat].position;
            deltaLocal.z = 0;
        }
        return deltaLocal;
    }

    public Vector3 getPosChipByPlayerId(int playerId)
    {
        int indexSeat = getSeatIndexByPlayerId(playerId);
        Vector3 deltaLocal = Vector3.zero;
        List<Transform> currentListTranform = listTranformChip5;
        if (maxUserOnDeck == 9)
        {
            currentListTranform = listTranformChip;
        }
        else if (maxUserOnDeck == 7)
        {
            currentListTranform = listTranformChip7;
        }
        if (indexSeat >= 0 && indexSeat < currentListTranform.Count)
        {
            deltaLocal = currentListTranform[indexSeat].position;
            deltaLocal.z = 0;
        }
        return deltaLocal;
    }

    /// <summary>
    /// Starts the countdown on every playing user who is not the dealer; others without an avatar
    /// are skipped. playerInfo is read here without the ContainsVariable check the dealer methods
    /// make.
    /// </summary>
    public void startCountDownUserNotDealer(float time)
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach(User user in listUser)
        {
            SFSObject hiloInfo = (SFSObject)user.GetVariable("playerInfo").Value;
            bool isDealer = hiloInfo.GetBool("isDealer");
            bool isPlaying = hiloInfo.GetBool("isPlaying");
            if ((isDealer == false) && isPlaying)
            {
                if (user.IsItMe)
                {
                    PlayerController playerController = player.GetComponent<PlayerController>();
                    playerController.loadCountDown(time);
                }
                else
                {
                    GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                    if (gameObjUser != null)
                    {
                        PlayerController playerController = gameObjUser.GetComponent<PlayerController>();
                        playerController.loadCountDown(time);
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// Starts the countdown only on the first playing dealer in PlayerList and returns there.
    /// </summary>
    public void startCountDownUserDealer(float time)
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach (User user in listUser)
        {
            if (user.ContainsVariable("playerInfo"))
            {
                SFSObject hiloInfo = (SFSObject)user.GetVariable("playerInfo").Value;
                bool isDealer = hiloInfo.GetBool("isDealer");
                bool isPlaying = hiloInfo.GetBool("isPlaying");
                if ((isDealer == true) && isPlaying)
                {
                    if (user.IsItMe)
                    {
                        PlayerController playerController = player.GetComponent<PlayerController>();
                        playerController.loadCountDown(time);
                    }
                    else
                    {
                        GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                        PlayerController playerController = gameObjUser.GetComponent<PlayerController>();
                        playerController.loadCountDown(time);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops the countdown of the first user flagged as dealer, whether or not isPlaying is set.
    /// </summary>
    public void stopCountDownUserDealer()
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach (User user in listUser)
        {
            if (user.ContainsVariable("playerInfo"))
            {
                SFSObject hiloInfo = (SFSObject)user.GetVariable("playerInfo").Value;
                bool isDealer = hiloInfo.GetBool("isDealer");
                if (isDealer == true)
                {
                    if (user.IsItMe)
                    {
                        PlayerController playerController = player.GetComponent<PlayerController>();
                        playerController.stopCountDown();
                    }
                    else
                    {
                        GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                        PlayerController playerController = gameObjUser.GetComponent<PlayerController>();
                        playerController.stopCountDown();
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The local user is reached through player and others through mapUserOther.
    /// </summary>
    public void stopCountDown(User user)
    {
        if (user.IsItMe)
        {
            PlayerController playerController = player.GetComponent<PlayerController>();
            playerController.stopCountDown();
        }
        else
        {
            GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
            PlayerController playerController = gameObjUser.GetComponent<PlayerController>();
            playerController.stopCountDown();
        }
    }

    /// <summary>
    /// Returns the first user in PlayerList with that PlayerId, or null when none matches.
    /// </summary>
    User getUserByPlayerId(int playerId)
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach(User user in listUser)
        {
            if(user.PlayerId == playerId)
            {
                return user;
            }
        }
        return null;
    }

    public void stopCountDownByPlayerId(int playerId)
    {
        User user = getUserByPlayerId(playerId);
        if (user != null)
        {
            stopCountDown(user);
        }
    }

    /// <summary>
    /// Calls stopCountDown for every user in PlayerList.
    /// </summary>
    public void stopCountDownAll()
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach (User user in listUser)
        {            
             stopCountDown(user);            
        }
    }


    /// <summary>
    /// Flattens the main chip anchor to z 0, as the other position lookups do.
    /// </summary>
    public Vector3 getPosMainChip()
    {
        Vector3 pos = tranformMainChip.position;
        pos.z = 0;
        return pos;
    }
    /// <summary>
    /// The loop does not break, so if several playing users were flagged as dealer the last one's
    /// position wins; the zero vector comes back when none is.
    /// </summary>
    public Vector3 getPosDealer()
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        Vector3 pos = Vector3.zero;
        foreach (User user in listUser)
        {
            if (user.ContainsVariable("playerInfo"))
            {
                SFSObject hiloInfo = (SFSObject)user.GetVariable("playerInfo").Value;
                bool isDealer = hiloInfo.GetBool("isDealer");
                bool isPlaying = hiloInfo.GetBool("isPlaying");
                if ((isDealer == true) && isPlaying)
                {
                    if (user.IsItMe)
                    {
                        pos = player.transform.position;
                        
                    }
                    else
                    {
                        GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                        pos = gameObjUser.transform.position;
                    }
                }
            }
        }
        return pos;
    }



    /// <summary>
    /// Stops at the first user with that PlayerId; returns the zero vector when no user matches or
    /// that user has no avatar.
    /// </summary>
    public Vector3 getPosPlayerByPlayerId(int playerId)
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        Vector3 pos = Vector3.zero;
        foreach (User user in listUser)
        {
            if (playerId == user.PlayerId)
            {
                if (user.IsItMe)
                {
                    pos = player.transform.position;

                }
                else
                {
                    GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                    if (gameObjUser != null)
                    {
                        pos = gameObjUser.transform.position;
                    }
                }
                break;
            }
        }
        return pos;
    }



    /// <summary>
    /// Pushes moneyIngame and the VIP level from the matching user's variables to that avatar,
    /// animating the money change; only the first match is updated.
    /// </summary>
    public void updateMoneyUser(int playerId)
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;
        foreach (User user in listUser)
        {
            if (user.PlayerId == playerId)
            {
                SFSObject hiloInfo = (SFSObject)user.GetVariable("playerInfo").Value;
                long moneyMinusJackPot = hiloInfo.GetLong("moneyIngame");
                int vip = (int)user.GetVariable(ConstantData.USER_VARIABLE_VIP).Value;
                if (user.IsItMe)
                {
                    PlayerController playerController = player.GetComponent<PlayerController>();                    
                    playerController.updateMoneyWithAnimation(moneyMinusJackPot);
                    playerController.updateVip(vip);
                }
                else
                {
                    GameObject gameObjUser = getGameObjectUserOtherById(user.Id);
                    if (gameObjUser != null)
                    {
                        PlayerController playerController = gameObjUser.GetComponent<PlayerController>();                        
                        playerController.updateMoneyWithAnimation(moneyMinusJackPot);
                        playerController.updateVip(vip);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Dims users whose playerInfo says isPlaying is false and undims the rest, so each call sets
    /// the state of every avatar in PlayerList.
    /// </summary>
    public void processDimUserOnDeck()
    {
        var room = sfs.LastJoinedRoom;
        List<User> listUser = room.PlayerList;

        foreach (User user in listUser)
        {
            SFSObject shanInfo = (SFSObject)user.GetVariable("playerInfo").Value;
            bool isPlaying = shanInfo.GetBool("isPlaying");
            if (isPlaying == false)
            {
                dimPlayer(user);
            }
            else
            {
                unDimPlayer(user);
            }
        }
    }

    void dimPlayer(User user)
    {
        if (user != null)
        {
            if (user.IsItMe)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();
                playerController.onDimPlayer();
            }
            else
            {
                GameObject gameObjPlayerOther = getGameObjectUserOtherById(user.Id);
                if (gameObjPlayerOther != null)
                {
                    PlayerController playerController = gameObjPlayerOther.GetComponent<PlayerController>();
                    playerController.onDimPlayer();
                }
            }
        }
    }

    void unDimPlayer(User user)
    {
        if (user != null)
        {
            if (user.IsItMe)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();
                playerController.onUnDimPlayer();
            }
            else
            {
                GameObject gameObjPlayerOther = getGameObjectUserOtherById(user.Id);
                if (gameObjPlayerOther != null)
                {
                    PlayerController playerController = gameObjPlayerOther.GetComponent<PlayerController>();
                    playerController.onUnDimPlayer();
                }
            }
        }
    }

    public void ResetRound()
    {
    }
}
