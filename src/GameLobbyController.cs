/*
 * Runs the card-game lobby screen. It takes the shared SmartFox connection, routes every server
 * event through one handler, and keeps the group's game rooms sorted into four bet levels. Only
 * the selected level is drawn as a table list. Joining a table, quick start, creating a table and
 * accepting an invitation all send extension requests and show a loading spinner. The spinner is
 * hidden when the next server event of any kind arrives, and a successful room join moves to the
 * game scene. Replies about free chips and the daily gift are passed on to their panels, and
 * failed joins open notice or not-enough-money popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Invitation;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X.Core;
using System.Linq;

/// <summary>
/// Each frame it pumps the SmartFox event queue, keeps a per-level room map in sync with room add,
/// remove, user-count and bet-change events, and rebuilds the visible table list whenever the shown
/// level is affected.
/// </summary>
public class GameLobbyController : MonoBehaviour
{

    /// <summary>
    /// The order of these values matters: OnChangeRoomLevel casts the slider's value straight to
    /// this enum and SetCurrentRoom writes it back, so 0 is Junior, 1 Senior, 2 Millionaire and 3
    /// Billionaire.
    /// </summary>
    private enum RoomLevel
    {
        Junior,
        Senior,
        Millionaire,
        Billionaire
    }

    /// <summary>
    /// Game rooms of the current group, binned by GetKeyByMoneyReq of their "moneyReq" variable. A
    /// level's list is created when its first room is added. Levels that have never had a room have
    /// no key, and callers check ContainsKey before reading.
    /// </summary>
    private Dictionary<RoomLevel, List<Room>> totalRooms = new Dictionary<RoomLevel, List<Room>>();
    private SmartFox sfs;

    public GameObject tableItemPrefab;

    public Transform contentPanel;

    public GameObject panelLoading;

    public Button btnBack;

    public GameObject panelCreateTable;

    public GameObject panelSearchTable;

    public List<Sprite> tablesSprite;

    public GameObject popupCommonPrefab;
    public GameObject popupCommon3ButtonPrefab;

    public GameObject popupNoticePrefab;

    public Canvas canvasMain;

    public GameObject ingameNotifyPrefab;

    public GameObject popupNotEnoughMoney;

    public GameObject panelFreeChip;

    public GameObject panelDailyGift;

    public Text textJunior;
    public Text textSenior;
    public Text textMillionaire;
    public Text textBillionaire;

    public Slider sliderRoomLevel;

    public List<GameObject> scrollViews;

    [Header("loading")]
    public GameObject loading;

    public GameObject bgLoading;

    /// <summary>
    /// The level whose tables are on screen. Room events for other levels still update totalRooms
    /// but do not redraw. It starts at Junior, the enum default, until GetRooms or the slider sets
    /// it.
    /// </summary>
    private RoomLevel currentRoomLevel;

    /// <summary>
    /// Top bet of each band, used by GetKeyByMoneyReq. Anything above MaxMoneyMillionaire is
    /// Billionaire, so no fourth bound is needed.
    /// </summary>
    private const int MaxMoneyJunior = 100;
    private const int MaxMoneySenior = 5000;
    private const int MaxMoneyMillionaire = 100000;

    /// <summary>
    /// Copy of the "playerChangeRoom9k" preference read in Start. A value of 1 sends the player
    /// straight to LoadingScene.
    /// </summary>
    int playerChangeRoom = 0;

    /// <summary>
    /// True while an invitation popup is on screen. Further invitations that arrive meanwhile are
    /// dropped, not queued.
    /// </summary>
    bool invitePopupShowing = false;

    private void Start()
    {
        // Without an initialized connection there is nothing to listen to, so the scene falls back
        // to AwakeScene and skips all setup.
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            SceneManager.LoadScene("AwakeScene");
            return;
        }

        // Listeners must be registered before Populate, because Populate reads the room list and
        // the server may already be sending events.
        RegisterSFSEvent();
        Populate();
        if (panelCreateTable != null)
        {
            // The create-table panel only collects bet, seat count and speed. This callback turns
            // them into a CREATE_ROOM_CMD request. A seat count of 0 or less leaves the max-user
            // key out, so the server decides it.
            panelCreateTable.GetComponent<CreateTableController>().SetCreateTableCallback((chipValue, maxUsers, isFast) =>
            {
                ShowLoading(true);

                ISFSObject sendObject = new SFSObject();
                sendObject.PutInt(ConstantData.ROOM_VARIABLE_MONEY, chipValue);
                if (maxUsers > 0)
                {
                    sendObject.PutInt(ConstantData.ROOM_VARIABLE_MAX_USER, maxUsers);
                }
                sendObject.PutBool(ConstantData.ROOM_VARIABLE_IS_FAST, isFast);

                sfs.Send(new ExtensionRequest(ConstantData.CREATE_ROOM_CMD, sendObject));
            });
        }
        if (panelSearchTable != null)
        {
            // Search looks the id up in the client's local room list. Only a room that exists
            // there and is a game room is joined. Anything else, such as a lobby room id, gets a
            // "not found" notice.
            panelSearchTable.GetComponent<SearchTableScript>().SetOnSearchCallback((tableId) =>
            {
                Room room = ServerConnection.Instance.sfs.GetRoomById(tableId);
                if (room != null && room.IsGame)
                {
                    JoinRoom(tableId);
                }
                else 
                {
                    GameObject popupError = Instantiate(popupNoticePrefab);
                    string msg = string.Format(LanguageHelper.GetText(LanguageHelper.TABLE_NOT_FOUND, "Table {0} not found"), tableId);
                    popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                    popupError.GetComponent<PopupErrorScript>().SetMessage(msg);
                    popupError.transform.SetAsLastSibling();
                    popupError.transform.SetParent(canvasMain.transform, false);
                }
            });
        }

        // When the preference is 1, it is reset to 0 before leaving, so the redirect to
        // LoadingScene happens once. Listeners are removed so this lobby stops handling events
        // after the scene change.
        if (PlayerPrefs.HasKey("playerChangeRoom9k")) 
        {
            playerChangeRoom = PlayerPrefs.GetInt("playerChangeRoom9k");
            if (playerChangeRoom == 1) 
            {
                PlayerPrefs.SetInt("playerChangeRoom9k", 0);
                sfs.RemoveAllEventListeners();
                SceneManager.LoadScene("LoadingScene");
            }
        }
    }

    /// <summary>
    /// Coroutine that waits one second and then sends the same auto-join request as the quick-start
    /// button.
    /// </summary>
    IEnumerator WaitToChangeRoom()
    {
        yield return new WaitForSeconds(1);
        OnQuickStartClicked();
    }

    private void Update()
    {
        // SmartFox events are queued until ProcessEvents is called. Each frame this dispatches
        // them on Unity's main thread, so every handler below can touch UI objects.
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }
    }

    private void RegisterSFSEvent()
    {
        // Clearing first drops any listeners left on the shared connection by the previous scene.
        // Without it, their handlers would also run for this lobby's events. All listed event
        // types share HandleResponseEvent, which branches on evt.Type.
        sfs.RemoveAllEventListeners();
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.ROOM_ADD, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.ROOM_REMOVE, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.USER_COUNT_CHANGE, HandleResponseEvent);

        // The invitation listener is added only when this setting is 1 (unset: on). Choosing "Refuse All"
        // writes 0, which stops popups from the next time listeners are registered, for example
        // when this scene is opened again.
        int invitationEnabled = PlayerPrefs.GetInt("TVP.PopupInvitationEnable", ConstantData.SWITCH_ON);
        if (invitationEnabled == ConstantData.SWITCH_ON)
        {
            sfs.AddEventListener(SFSEvent.INVITATION, HandleResponseEvent);
        }

        // Connection-level listeners live in ServerConnection and are re-added here because
        // RemoveAllEventListeners above cleared them too.
        ServerConnection.Instance.AddConnectionListener();

        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_LIFE_TIME_FREE_CHIP, OnGUINotify);
    }

    private void OnDisable()
    {
        // Pairs with the AddGUIEventListener in RegisterSFSEvent, so a disabled or destroyed lobby
        // is not called back by GUIManager.
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_LIFE_TIME_FREE_CHIP, OnGUINotify);
    }

    private void OnGUINotify(string guiEventType, object value)
    {
        if (guiEventType.Equals(GUIEvent.GUI_LIFE_TIME_FREE_CHIP))
        {
            // The payload is cast directly. A null value passes the cast and is ignored by the
            // check below.
            SFSObject result = (SFSObject)value;
            if (result != null)
            {
                long chipsRe = result.GetLong("totalChipsReceived");
                int totalRemain = result.GetInt("totalRemaining");
                // If some chips were received, a notice shows the amount. If none were, the player
                // is sent to OpenBomMau, either the free-chip panel or the BomMau scene.
                if (chipsRe > 0)
                {
                    GameObject popupError = Instantiate(popupNoticePrefab);
                    string msg = string.Format(LanguageHelper.GetText(LanguageHelper.DAILY_LOGIN_RECEIVE_SUCCESS, "You have received {0} chips"), TextUtils.FormatMoney(result.GetLong("totalChipsReceived")));
                    popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                    popupError.GetComponent<PopupErrorScript>().SetMessage(msg);
                    popupError.GetComponent<PopupErrorScript>().SetOnCallback(
                        () =>
                        {
                        });
                    popupError.transform.SetAsLastSibling();
                    popupError.transform.SetParent(canvasMain.transform, false);

                }
                else
                {
                    OpenBomMau();
                }
            }
        }
    }

    void HandleResponseEvent(BaseEvent evt)
    {
        String eventType = evt.Type;
        // The spinner is hidden for every event, including events with no branch below. For
        // example, ROOM_CREATION_ERROR's only effect here is to hide the loading panel.
        ShowLoading(false);

        if (string.IsNullOrEmpty(eventType))
        {
            return;
        }

        if (eventType.Equals(SFSEvent.EXTENSION_RESPONSE))
        {
            OnExtensionResponse(evt);
        }
        else if (eventType.Equals(SFSEvent.ROOM_ADD))
        {
            OnRoomAdd(evt);
        }
        else if (eventType.Equals(SFSEvent.ROOM_REMOVE))
        {
            OnRoomRemove(evt);
        }
        else if (eventType.Equals(SFSEvent.ROOM_JOIN))
        {

            OnRoomJoin(evt);
        }
        else if (eventType.Equals(SFSEvent.USER_COUNT_CHANGE))
        {
            OnUserCountChange(evt);
        }
        else if (eventType.Equals(SFSEvent.INVITATION))
        {
            OnInvationResponse(evt);
        }
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        // Every extension reply carries its command name in "cmd" and its payload in "params".
        // Commands not listed below are ignored.
        String cmd = (String)evt.Params["cmd"];
        ISFSObject userObject = (SFSObject)evt.Params["params"];

        if (cmd.Equals(ConstantData.EXT_SUGGEST_PIVOT))
        {
            OnExtSuggestPivot(userObject);
        }
        else if (cmd.Equals(ConstantData.CREATE_ROOM_CMD))
        {
            OnExtCreateRoom(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE))
        {
            OnExtRoomGroupUnSubcribe(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_AUTO_UPDATE_MONEY))
        {
            OnExtAutoUpdateMoney(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_AUTO_BONUS_NEW_ACC))
        {
            OnExtAutoBonusNewAcc(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_ROOM_AUTO_JOIN))
        {
            OnExtAutoJoinRoom(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_ROOM_JOIN))
        {
            OnExtJoinRoom(userObject);
        }
        else if (cmd.Equals(ConstantData.EXT_AUTO_NOTIFY_INGAME))
        {
            OnExtAutoNotifyIngame(userObject);
        }
        else if (cmd.Equals(ConstantData.CMD_FREE_CHIP_INFO)
            || cmd.Equals(ConstantData.CMD_RECEIVE_FREE_CHIP) || cmd.Equals(ConstantData.CMD_RECEIVE_GIFT_CODE))
        {
            // The free-chip and daily-gift panels get the whole event, not just the payload, and
            // read it themselves.
            this.panelFreeChip.GetComponent<FreeChipMain>().onExtensionResponse(evt);
        }
        else if (cmd.Equals(ConstantData.CMD_DAILY_LOGIN_INFO) || cmd.Equals(ConstantData.CMD_RECEIVE_DAILY_GIFT))
        {
            this.panelDailyGift.GetComponent<DailyLoginMain>().onExtensionResponse(evt);
        }
        else if (cmd.Equals(ConstantData.CHANGE_TABLE_BET)) 
        {
            OnChangeBet(evt);
        }
    }

    void OnExtAutoNotifyIngame(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (errorCode == 0)
        {
            // Only a successful reply whose "data" object has a "content" string produces a
            // notification. Anything else is silently ignored.
            SFSObject jsonData = (SFSObject)dataObject.GetSFSObject("data");
            if (jsonData != null && jsonData.ContainsKey("content"))
            {
                string message = jsonData.GetUtfString("content");
                ShowNotify(message);
            }
        }
    }

    void ShowNotify(string content)
    {
        GameObject notifyGO = Instantiate(ingameNotifyPrefab);
        // The notification is created fresh each time and parented with worldPositionStays false,
        // so it takes the canvas layout rather than keeping its prefab world position.
        notifyGO.GetComponent<IngameNotifyController>().Show(content, 1);
        notifyGO.transform.SetParent(canvasMain.transform, false);
    }

    void OnExtJoinRoom(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        // Success does nothing here. The scene change happens when SmartFox raises ROOM_JOIN,
        // which reaches OnRoomJoin.
        if (errorCode == 0)
        {

        }
        else if (errorCode == 19)
        {
            ShowPopupNotEnoughMoney();
        }
        else
        {
            ShowLoading(false);
            GameObject popupError = Instantiate(popupNoticePrefab);
            // GetErrText picks a localized text for the code, with the server's own message passed
            // as the fallback. Closing the popup reloads HiloLobbyScene.
            popupError.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(errorCode, dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG)));
            popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            popupError.GetComponent<PopupErrorScript>().SetOnCallback(() =>
                {
                    SceneLoader.LoadScene("HiloLobbyScene");
                });
            popupError.transform.SetParent(canvasMain.transform, false);
        }
    }

    void OnExtAutoJoinRoom(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (errorCode == 0)
        {

        }
        else if (errorCode == 20)
        {
            ShowPopupNotEnoughMoney();
        }
        else
        {
            ShowLoading(false);
            GameObject popupError = Instantiate(popupNoticePrefab);
            popupError.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(errorCode, dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG)));
            popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            popupError.GetComponent<PopupErrorScript>().SetOnCallback(() =>
                {
                    SceneLoader.LoadScene("HiloLobbyScene", Color.black, ConstantData.FADING_TIME);
                });
            popupError.transform.SetParent(canvasMain.transform, false);
        }
    }

    private void OnInvationResponse(BaseEvent evt)
    {
        // Only one invitation popup at a time. The flag is set before the popup is parented and
        // cleared in its callback.
        if (invitePopupShowing)
        {
            return;
        }

        Invitation invitation = (Invitation)evt.Params["invitation"];// get invitation

        GameObject popupInvite = Instantiate(popupCommon3ButtonPrefab);
        PopupCommonScript popupCommon = popupInvite.GetComponent<PopupCommonScript>();
        // The server sends roomId as a long, and it is narrowed to int because JoinRoom takes an
        // int.
        int roomId = (int)invitation.Params.GetLong("roomId");
        int roomMoney = invitation.Params.GetInt("moneyRoom");
        string inviterDisplayName = invitation.Params.GetUtfString("username");
        double inviterMoney = invitation.Params.GetDouble("moneyUser");

        // The inviter's money is formatted as a raw double here, not through TextUtils like other
        // amounts.
        string msg = string.Format(LanguageHelper.GetText(LanguageHelper.INVITATION_MSG, @"{0} {1} chips invite you to join in the room bet {2}"), inviterDisplayName, inviterMoney, roomMoney);

        popupCommon.SetMessage(msg);
        popupCommon.SetTitle(LanguageHelper.GetText(LanguageHelper.INVITATION, "Invitation"));
        popupCommon.SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.REFUSE, "Refuse"));
        popupCommon.SetNegativeAllLabel(LanguageHelper.GetText(LanguageHelper.REFUSE_ALL, "Refuse All"));
        popupCommon.SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.ACCEPT, "Accept"));

        popupCommon.SetEventCallback((evtType) =>
        {
            switch (evtType)
            {
                case PopupCommonScript.EventType.POSITIVE:
                    JoinRoom(roomId);
                    break;
                case PopupCommonScript.EventType.NEGATIVE:
                    break;
                // Refuse All only stores the preference. The INVITATION listener stays registered
                // until RegisterSFSEvent next runs.
                case PopupCommonScript.EventType.NEGATIVE_ALL:
                    PlayerPrefs.SetInt("TVP.PopupInvitationEnable", ConstantData.SWITCH_OFF);
                    break;
            }
            // Whatever button was pressed, the popup is detached from the canvas and the flag
            // cleared, so the next invitation can show.
            popupInvite.transform.parent = null;
            invitePopupShowing = false;
        });

        invitePopupShowing = true;
        // popup action
        popupInvite.transform.SetParent(canvasMain.transform, false);
    }

    /// <summary>
    /// Asks the server for suggested bet values. The reply arrives in OnExtSuggestPivot, which
    /// passes them to the create-table panel.
    /// </summary>
    public void GetPivotInfo()
    {

        SFSObject sendObject = new SFSObject();

        sfs.Send(new ExtensionRequest(ConstantData.EXT_SUGGEST_PIVOT, sendObject));
    }

    private void OnRoomAdd(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        // Rooms the player is already in and non-game rooms are not listed. The list is redrawn
        // only if the new room's level is the one on screen.
        if (!sfs.MySelf.IsJoinedInRoom(room) && room.IsGame)
        {
            int moneyReq = room.GetVariable("moneyReq").GetIntValue();
            AddToRoomsMap(moneyReq, room);
            RoomLevel key = GetKeyByMoneyReq(moneyReq);
            if (currentRoomLevel == key)
            {
                SetRoomsChanged(key);
            }
        }
    }

    private void AddToRoomsMap(int moneyReq, Room room)
    {
        // GetKeyByMoneyReq is called for each lookup. Its result for the same moneyReq is always
        // the same level.
        if (totalRooms.ContainsKey(GetKeyByMoneyReq(moneyReq)))
        {
            totalRooms[GetKeyByMoneyReq(moneyReq)].Add(room);
        }
        else
        {
            List<Room> roomList = new List<Room>();
            roomList.Add(room);
            totalRooms.Add(GetKeyByMoneyReq(moneyReq), roomList);
        }
    }

    private void OnRoomRemove(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        int moneyReq = room.GetVariable("moneyReq").GetIntValue();
        Debug.Log("OnRoomRemove roomId " + room.Id+", money "+moneyReq);
        RoomLevel key = GetKeyByMoneyReq(moneyReq);
        if (totalRooms.ContainsKey(key) && room.IsGame)
        {
            // The room is matched by id rather than by reference, and only the first match is
            // removed. The redraw happens whether or not a match was found.
            bool containRoom = totalRooms[key].Any(r => r.Id == room.Id);
            if (containRoom)
            {
                totalRooms[key].Remove(totalRooms[key].Where(r => r.Id == room.Id).First());
            }
            if (currentRoomLevel == key)
            {
                SetRoomsChanged(key);
            }
        }
    }

    /// <summary>
    /// Moves a room whose bet changed from its old level list to the new one. For example,
    /// oldMoneyReq 100 and newMoneyReq 200 move it from Junior to Senior. If both map to the same
    /// level, the room is removed and appended again at the end of that list.
    /// </summary>
    private void OnChangeBet(BaseEvent evt) 
    {
        SFSObject evtData = evt.Params["params"] as SFSObject;
        SFSObject data = evtData.GetSFSObject("data") as SFSObject;
        int roomID = data.GetInt("roomId");
        long oldMoneyReq = data.GetLong("oldMoneyReq");
        long newMoneyReq = data.GetLong("newMoneyReq");
        RoomLevel oldKey = GetKeyByMoneyReq(System.Convert.ToInt32(oldMoneyReq));
        Room ChangeRoom = totalRooms[oldKey].Where(r => r.Id == roomID).First();
        totalRooms[oldKey].Remove(ChangeRoom);
        RoomLevel newKey = GetKeyByMoneyReq(System.Convert.ToInt32(newMoneyReq));
        if (!totalRooms.ContainsKey(newKey))
        {
            totalRooms.Add(newKey, new List<Room>());
        }
        totalRooms[newKey].Add(ChangeRoom);
        // Only one redraw is done: the old level if it is on screen, otherwise the new level.
        // Rooms are re-sorted when drawn, so list order does not matter.
        if (currentRoomLevel == oldKey)
        {
            SetRoomsChanged(oldKey);
        }
        else if (currentRoomLevel == newKey)
        {
            SetRoomsChanged(newKey);
        }
    }

    public void ShowLoading(bool isShow)
    {
        if (panelLoading != null)
        {
            // Moving the panel to last sibling makes it draw above popups added to the same parent
            // since it was last shown.
            panelLoading.transform.SetAsLastSibling();
            panelLoading.GetComponent<LoadingController>().ShowLoading(isShow);
        }
    }

    public void OnBackClicked()
    {
        string groupId = string.Empty;
        if (sfs != null)
        {
            // Leaving sends an unsubscribe for the current room group, and the spinner stays up
            // until the reply. OnExtRoomGroupUnSubcribe loads LobbyScene only when that reply has
            // error code 0.
            groupId = sfs.LastJoinedRoom.GroupId;

            ISFSObject extInfo = new SFSObject();
            extInfo.PutUtfString("groupId", groupId);
            sfs.Send(new ExtensionRequest(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE, extInfo));
            ShowLoading(true);
        }
        else
        {
            SceneManager.LoadScene("AwakeScene");
        }
    }

    public void Populate()
    {
        // Pushes the current balance to GUI listeners before building the room list, which also
        // uses that balance to pick the default level.
        GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY, ServerConnection.Instance.GetMoney());

        GetRooms();
    }

    public void OnRoomJoin(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        //The JOIN operation was successful

        //Check if the user joined the game or a buddy room

        if (room.IsGame)
        {
            //Change the scene

            // Load zone
            sfs.RemoveAllEventListeners();

            string sceneName = LobbyManager.Instance.GetSceneGame(room.GroupId);
            if (!string.IsNullOrEmpty(sceneName))
            {
                SceneLoader.LoadScene(sceneName);
            }
        }
    }

    public void OnUserCountChange(BaseEvent evt)
    {
        // Extract event parameters
        Room room = (Room)evt.Params["room"];			// The room in which the event occurred
        int uCount = (int)evt.Params["uCount"];			// The updated user count
        int sCount = (int)evt.Params["sCount"];			// The updated spectator count

        // A user count change redraws the entire list of the shown level so that "users/max"
        // labels and the full-table ordering stay current. Changes in other levels are skipped.
        if (room.IsGame)
        {
            int moneyReq = room.GetVariable("moneyReq").GetIntValue();
            RoomLevel key = GetKeyByMoneyReq(moneyReq);
            if (currentRoomLevel == key)
            {
                SetRoomsChanged(key);
            }
        }
    }

    /// <summary>
    /// The server picks the table. Its reply goes to OnExtAutoJoinRoom, and a success is followed
    /// by the ROOM_JOIN event.
    /// </summary>
    public void OnQuickStartClicked()
    {
        ShowLoading(true);

        ISFSObject sendObject = new SFSObject();

        sfs.Send(new ExtensionRequest(ConstantData.EXT_ROOM_AUTO_JOIN, sendObject));
        // Get room when join room
    }

    /// <summary>
    /// Used by table buttons, search and invitations alike. The spinner stays up until the next
    /// server event arrives.
    /// </summary>
    public void JoinRoom(int roomId)
    {
        ShowLoading(true);
        ISFSObject sendObject = new SFSObject();
        sendObject.PutInt(ConstantData.ROOM_ID, roomId);
        // Get room when join room
        sfs.Send(new ExtensionRequest(ConstantData.EXT_ROOM_JOIN, sendObject));
    }

    /**
     * AUTO
     */

    void OnExtAutoBonusNewAcc(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (errorCode == 0)
        {
            // The bonus popup needs both a "data" object and a "moneyBonus" entry. The amount is
            // shown unformatted.
            SFSObject jsonData = (SFSObject)dataObject.GetSFSObject("data");
            if (jsonData != null && jsonData.ContainsKey("moneyBonus"))
            {
                long moneyBonus = jsonData.GetLong("moneyBonus");
                GameObject popupError = Instantiate(popupNoticePrefab);
                string msg = string.Format(LanguageHelper.GetText(LanguageHelper.MSG_RECIEVED_CHIPS_BONUS_NEW_ACC, TextDefined.TEXT_MSG_RECIEVED_CHIPS_BONUS_NEW_ACC), moneyBonus);
                popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.RECEIVE, "Receive"));
                popupError.GetComponent<PopupErrorScript>().SetMessage(msg);
                popupError.transform.SetAsLastSibling();
                popupError.transform.SetParent(canvasMain.transform, false);
            }
        }
    }

    void OnExtSuggestPivot(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (errorCode == 0)
        {
            SFSObject jsonData = (SFSObject)dataObject.GetSFSObject("data");
            ISFSArray sfsArr = jsonData.GetSFSArray("pivots");
            if (sfsArr != null)
            {
                List<int> pivots = new List<int>();

                // The server's pivot array is copied into a plain int list in order before it is
                // handed to the create-table panel.
                for (int i = 0; i < sfsArr.Size(); i++)
                {
                    pivots.Add(sfsArr.GetInt(i));
                }
                if (panelCreateTable != null)
                {
                    panelCreateTable.GetComponent<CreateTableController>().OnCreateData(pivots);
                }
            }
        }
    }

    void OnExtCreateRoom(ISFSObject dataObject)
    {
        // Nothing is done on success here. The spinner was already hidden by HandleResponseEvent,
        // and the new room arrives through ROOM_ADD or ROOM_JOIN.
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (errorCode == 0)
        {
        }
    }

    void OnExtRoomGroupUnSubcribe(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (errorCode == 0)
        {
            // Leaving the group is confirmed before the lobby is left. Any non-zero code keeps the
            // player here, with the spinner already hidden.
            SceneLoader.LoadScene("LobbyScene");
        }
    }

    void OnExtAutoUpdateMoney(ISFSObject dataObject)
    {
        int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (errorCode == 0)
        {
            SFSObject jsonData = (SFSObject)dataObject.GetSFSObject("data");

            if (jsonData != null && jsonData.ContainsKey(UserDef.USER_MONEY_VARIABLE))
            {
            }
        }
    }

    public void OnButtonSafeClicked()
    {
        // The current scene name is stored so SafeScene can return here.
        LobbyManager.Instance.SetPreviousScene(SceneManager.GetActiveScene().name);
        SceneLoader.LoadScene("SafeScene");
    }

    public void OpenBomMau()
    {
        // GetIsMau picks the destination: false opens the free-chip panel in place, true records
        // this scene and loads BomMauScene.
        if (!ServerConnection.Instance.GetIsMau())
        {
            this.panelFreeChip.GetComponent<FreeChipMain>().open();
        }
        else
        {
            LobbyManager.Instance.SetPreviousScene(SceneManager.GetActiveScene().name);
            SceneLoader.LoadScene("BomMauScene");
        }
    }


    /**
     * ROOM LEVEL
     */

    private RoomLevel GetKeyByMoneyReq(int moneyReq)
    {
        // Each band is tested in order, and Enumerable.Range takes a start and a count, not an
        // end. So Junior is 1..100, Senior is 101..5000 and Millionaire is 5001..100000. Anything
        // else, including zero or a negative bet, falls to Billionaire. For example, a bet of 5050
        // is Millionaire and a bet of 100001 is Billionaire.
        if (Enumerable.Contains(Enumerable.Range(1, MaxMoneyJunior), moneyReq))
        {
            return RoomLevel.Junior;
        }
        else if (Enumerable.Contains(Enumerable.Range(MaxMoneyJunior + 1, MaxMoneySenior - MaxMoneyJunior), moneyReq))
        {
            return RoomLevel.Senior;
        }
        else if (Enumerable.Contains(Enumerable.Range(MaxMoneySenior + 1, MaxMoneyMillionaire - MaxMoneySenior), moneyReq))
        {
            return RoomLevel.Millionaire;
        }
        else
        {
            return RoomLevel.Billionaire;
        }
    }

    public void OnChangeRoomLevel()
    {
        // The cast truncates the slider value, so 2.7 becomes 2, which is Millionaire. The value
        // is not range-checked. An int outside 0..3 highlights no label and clears the list,
        // because totalRooms has no such key.
        int value = (int)sliderRoomLevel.value;
        textJunior.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textSenior.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textMillionaire.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textBillionaire.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);

        // All four labels are reset to white above, so exactly one valid level ends up in the dark
        // highlight colour.
        RoomLevel level = (RoomLevel)Enum.ToObject(typeof(RoomLevel), value);
        if (level == RoomLevel.Junior)
        {
            textJunior.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Senior)
        {
            textSenior.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Millionaire)
        {
            textMillionaire.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Billionaire)
        {
            textBillionaire.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        // The level is stored before the redraw, so later room events compare against the level
        // now shown.
        currentRoomLevel = level;
        SetRoomsChanged(level);
    }

    private void GetRooms()
    {
        if (sfs == null)
        {
            return;
        }
        // With no joined room there is no group to list. The method returns before choosing a
        // level, so currentRoomLevel stays Junior and no tables are drawn.
        if (sfs.LastJoinedRoom == null)
        {
            return;
        }

        // Only rooms in the last joined room's group are read, and this list comes from the
        // client's local room list. Non-game rooms are filtered out before binning.
        List<Room> roomList = sfs.GetRoomListFromGroup(sfs.LastJoinedRoom.GroupId);
        List<Room> gameRooms = new List<Room>();
        foreach (Room room in roomList)
        {
            if (room.IsGame)
            {
                gameRooms.Add(room);
            }
        }

        foreach (Room room in gameRooms)
        {
            AddToRoomsMap(room.GetVariable("moneyReq").GetIntValue(), room);
        }

        // The default level comes from the balance divided by 100 and rounded. For example, a
        // balance of 49,960 gives 499.6, which rounds to 500 and selects Senior. A balance of
        // 49,940 gives 499 and selects Junior.
        long chipGamesUnit = (long)Math.Round(ServerConnection.Instance.GetMoney() / 100);

        // The four ranges cover every value, so exactly one SetCurrentRoom call runs.
        if (chipGamesUnit < 500)
        {
            SetCurrentRoom(RoomLevel.Junior);
        }
        else if (chipGamesUnit >= 500 && chipGamesUnit < 10000)
        {
            SetCurrentRoom(RoomLevel.Senior);
        }
        else if (chipGamesUnit >= 10000 && chipGamesUnit < 500000)
        {
            SetCurrentRoom(RoomLevel.Millionaire);
        }
        else if (chipGamesUnit >= 500000)
        {
            SetCurrentRoom(RoomLevel.Billionaire);
        }
    }

    private void OnRoomItemsChanged(RoomLevel key, Transform parentTransform)
    {
        // Old table items are destroyed before the new ones are built. Unity defers Destroy until
        // the end of the frame, so both sets exist briefly under the panel.
        foreach (Transform child in parentTransform.transform)
        {
            Destroy(child.gameObject);
        }

        if (!totalRooms.ContainsKey(key))
        {
            return;
        }

        // LINQ ordering is stable, and the later OrderBy is the primary key. Tables that are not
        // full (false) come before full ones (true), and within each group higher bets come first.
        // For example, 500 open, 200 open and 1000 full are shown in that order.
        List<Room> roomsList = totalRooms[key].OrderByDescending(r => r.GetVariable("moneyReq").GetIntValue()).OrderBy(r => r.MaxUsers == r.UserCount).ToList();

        foreach (Room room in roomsList)
        {
            //Item UI
            string numOfPlayersTextValue = string.Format("{0}/{1}", room.UserCount, room.MaxUsers);
            int bet = room.GetVariable("moneyReq").GetIntValue();
            GameObject tableItemGO = Instantiate(tableItemPrefab);
            // The foreach variable is captured per iteration, so each button joins its own room's
            // id.
            tableItemGO.GetComponent<Button>().onClick.AddListener(() =>
                {
                    //The room object you are trying to join.
                    JoinRoom(room.Id);
                });
            Sprite tableSpr = null;
            // Bets at or above the configured table_show_red threshold use the second sprite and
            // others use the first, so tablesSprite needs at least two entries.
            if (bet >= LobbyManager.Instance.UserConfig.table_show_red)
            {
                tableSpr = tablesSprite[1];
            }
            else 
            {
                tableSpr = tablesSprite[0];
            }
            if (tableSpr != null)
            {
                tableItemGO.GetComponent<Image>().sprite = tableSpr;
            }

            TableItemScript tableController = tableItemGO.GetComponent<TableItemScript>();
            tableController.tableId = room.Id;
            tableController.numOfPlayers.text = numOfPlayersTextValue;
            tableController.tableMoneyJoin.text = TextUtils.FormatChips(bet);

            tableItemGO.transform.SetParent(parentTransform, false);
        }
    }

    private void SetCurrentRoom(RoomLevel level)
    {
        // Setting the slider keeps it in step with the level chosen in code. The label colours are
        // then set the same way as in OnChangeRoomLevel.
        sliderRoomLevel.value = (int)level;
        textJunior.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textSenior.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textMillionaire.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        textBillionaire.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);

        if (level == RoomLevel.Junior)
        {
            textJunior.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Senior)
        {
            textSenior.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Millionaire)
        {
            textMillionaire.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }
        else if (level == RoomLevel.Billionaire)
        {
            textBillionaire.color = new Color32(0x55, 0x07, 0x07, 0xFF);
        }

        currentRoomLevel = level;
        SetRoomsChanged(level);
    }

    private void SetRoomsChanged(RoomLevel level)
    {
        // Every redraw goes into contentPanel, whichever level is shown.
        OnRoomItemsChanged(level, contentPanel);
    }

    private void ShowPopupNotEnoughMoney()
    {
        // Players at or above the configured auto_level VIP value get the reusable scene popup,
        // which offers free chips or OpenBomMau. Other players get a one-button notice that opens
        // the free-chip panel when closed.
        if (ServerConnection.Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.auto_level)
        {
            popupNotEnoughMoney.SetActive(true);
            popupNotEnoughMoney.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.BUY_CHIP_TO_CONTINUE, "Buy chip to continue"));
            popupNotEnoughMoney.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.FREE_CHIP, "Free chip"));
            popupNotEnoughMoney.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.BUY_CHIP, "Buy chip"));
            popupNotEnoughMoney.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            // Assigning transform.parent keeps the world position, so the popup is then placed at
            // world origin.
            popupNotEnoughMoney.transform.parent = canvasMain.transform;
            popupNotEnoughMoney.transform.position = Vector3.zero;
            popupNotEnoughMoney.GetComponent<PopupCommonScript>().SetEventCallback((evtType) =>
            {
                switch (evtType)
                {
                    case PopupCommonScript.EventType.NEGATIVE:
                        this.panelFreeChip.GetComponent<FreeChipMain>().open();
                        break;
                    case PopupCommonScript.EventType.POSITIVE:
                        OpenBomMau();
                        break;
                }
                // The popup is hidden rather than destroyed, because the same object is shown
                // again on the next not-enough-money reply.
                popupNotEnoughMoney.SetActive(false);
            });
        }
        else
        {
            //Alert Tổn thất chip
            GameObject popupError = Instantiate(popupNoticePrefab);

            popupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            // Unlike the other popups, this message is fixed English text and does not come from
            // LanguageHelper.
            popupError.GetComponent<PopupErrorScript>().SetMessage("Get more chips to continue");
            popupError.GetComponent<PopupErrorScript>().SetOnCallback(() =>
            {
                this.panelFreeChip.GetComponent<FreeChipMain>().open();
            });
            popupError.transform.SetAsLastSibling();
            popupError.transform.SetParent(canvasMain.transform, false);
        }
    }
}
