/*
 * Drives the client side of a multiplayer card-betting room over a SmartFox connection. It turns
 * room and extension events into calls on CalreTo, and turns button presses into extension
 * requests. Awake takes the shared connection (or returns to login), fetches sibling components
 * and registers listeners; Update pumps queued events; OnDestroy removes the listeners.
 * onExtensionResponse dispatches server commands: recvcards stores the hand, start hands it to
 * CalreTo, begin marks whose turn it is, and the remaining commands forward betting and result
 * data. The isMyTurn flag, set by begin and cleared by start, gates Fold, Call and Raise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X.Entities.Invitation;
using System;
using Sfs2X.Requests.Game;
using Sfs2X.Entities.Variables;
using Sfs2X.Core;
using Sfs2X.Requests;

/// <summary>
/// Unity adds CalreTo and DistributeCard automatically because of these attributes. CalreToAnimation
/// is fetched in Awake too but is not required, so it must be added by hand.
/// </summary>
[RequireComponent(typeof(CalreTo))]
[RequireComponent(typeof(DistributeCard))]
public class Main9K : MonoBehaviour
{
    public Slider SliderMoneyRaise;
    public Text TextMoneyRaise;

    public Button ButtonCall;
    public Button buttonRaise;

    public Canvas CanvasButtons;
    public Canvas CanvasPopup;

    public Text TextFlow;

    public ChatController chatController;
    public CalreToSound calreToSound;

    /// <summary>
    /// Keys of SmartFox user variables; onUserVariablesUpdate looks for UV_PLAYER_INFO in the list
    /// of changed variables.
    /// </summary>
    public static string UV_FULLNAME = "fullName";
    public static string UV_USERID = "userId";
    public static string UV_MONEY = "money";
    public static string UV_AVATAR = "avatar";
    public static string UV_AVATARTYPE = "avatarType";
    public static string UV_VIP = "vip";
    public static string UV_PLAYER_INFO = "playerInfo";
    public static string UV_PLAYER_INFO_MONEY_INGAME = "moneyIngame";

    private CalreToAnimation calreToAnimation;
    /// <summary>
    /// Card type from the latest recvcards; it stays empty until the first one arrives and is
    /// passed to CalreTo.startGame together with myCardIndex.
    /// </summary>
    private string typeCard = string.Empty;

    public GameObject popupNoticePrefab;
    public GameObject ingameNotifyPrefab;

    public GameObject popup;

    private CalreTo calreTo;
    private SmartFox sfs;
    private DistributeCard distributeCard;
    /// <summary>
    /// Card values of this player's hand as received in recvcards; the list is cleared and refilled
    /// on each recvcards, never on start.
    /// </summary>
    private List<int> myCardIndex;
    private List<Vector3> listPosOther;
    /// <summary>
    /// The room's required bet, read from the room variable moneyReq in Start and copied into
    /// CalreTo.
    /// </summary>
    private int betMoneyRoom;

    private Vector3 positionIconWinner = new Vector3(1f, -2f, 0f);
    /// <summary>
    /// True from a begin that names this player until start arrives or a begin names someone else.
    /// </summary>
    private bool isMyTurn = false;
    private bool isRaise = false;

    /// <summary>
    /// Command names both matched in onExtensionResponse and sent by the action methods, so they
    /// must agree with the server's extension.
    /// </summary>
    private const string CMD_START = "start";
    private const string CMD_RECEIVE_CARDS = "recvcards";
    private const string CMD_BEGIN = "begin";
    private const string CMD_FINISH = "finish";
    private const string CMD_RAISE = "raise";
    private const string CMD_CANCEL = "cancel";
    private const string CMD_FOLLOW = "follow";
    private const string CMD_TIP = "tip";
    private const string CMD_END_CIRCLE = "endCircle";

    public void Awake()
    {
        // Returning early leaves sfs null, which Start, Update, OnApplicationQuit and OnDestroy
        // all check before touching the connection.
        if (SmartFoxConnection.IsInitialized)
        {
            this.sfs = SmartFoxConnection.Connection;
        }
        else
        {
            SceneManager.LoadScene("LoginScene");
            return;
        }
        distributeCard = GetComponent<DistributeCard>();
        calreToAnimation = GetComponent<CalreToAnimation>();
        this.calreTo = GetComponent<CalreTo>();

        myCardIndex = new List<int>();
        listPosOther = new List<Vector3>();

        // DisposeSFS removes these same three listeners, so the shared connection stops calling
        // into this component once it is destroyed.
        this.sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
        this.sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        this.sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);

        // ServerConnection is asked to attach its own connection listeners as well.
        ServerConnection.Instance.AddConnectionListener();
    }

    private void DisposeSFS()
    {
        this.sfs.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
        this.sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        this.sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
        // Nulling sfs stops Update from pumping events after disposal.
        this.sfs = null;
    }

    void Start()
    {
        if (this.sfs == null) return;
        // The slider value passed to the listener is discarded; the handler rereads it from
        // SliderMoneyRaise.
        this.SliderMoneyRaise.onValueChanged.AddListener((float _) => SliderMoneyRaiseValueChange());

        // A room must already be joined when this scene starts; LastJoinedRoom supplies the bet,
        // the seat count and the current players.
        Room lastJoinRoom = sfs.LastJoinedRoom;
        betMoneyRoom = lastJoinRoom.GetVariable("moneyReq").GetIntValue();

        List<User> players = lastJoinRoom.PlayerList;
		User myself = this.sfs.MySelf;

        calreTo.betMoneyRoom = betMoneyRoom;
        // The seat count follows the room's capacity, MaxUsers.
        calreTo.TotalSeat = lastJoinRoom.MaxUsers;
        calreTo.viewUserOnDeck(myself, players);
    }

    void Update()
    {
        // SmartFox delivers queued events to the listeners only when ProcessEvents is called, so
        // handlers run here, once per frame, on Unity's main thread.
        if (this.sfs != null) this.sfs.ProcessEvents();
    }

    public void OnApplicationQuit()
    {
        if (this.sfs != null) this.sfs.Disconnect();
    }

    void OnDestroy()
    {
        if (this.sfs != null) DisposeSFS();
    }

    private void onUserVariablesUpdate(BaseEvent evt)
    {
        User user = evt.Params["user"] as User;
        List<string> changedVars = (List<string>)evt.Params["changedVars"];

        if (changedVars.Contains(Main9K.UV_PLAYER_INFO))
        {
            if (user == this.sfs.MySelf)
            {
            }
        }
    }

    void Reset()
    {
        this.distributeCard.ClearMe();
        this.distributeCard.ClearOtherStackCard();
    }

    void OnUserExitRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        Room room = (Room)evt.Params["room"];

        // Only exits from game rooms are handled; exits from any other room are ignored.
        if (!room.IsGame)
        {
            return;
        }

        if (user.IsItMe)
        {
            // Our own exit, for example after Back or ChangeRoom sends LeaveRoomRequest, loads the
            // lobby scene, which destroys this object and so unregisters the listeners through
            // OnDestroy.
            SceneManager.LoadScene("HiloLobbyScene");
        }
        else
        {
            // Removes the departing player's seat view and map entry. The playerId-to-userId entry
            // is refreshed, not removed, before CalreTo.UserExitRoom runs.
            if (calreTo.MapUserOther.ContainsKey(user.PlayerId))
            {
                GameObject instantiatePlayer = calreTo.MapUserOther[user.PlayerId];
                if (instantiatePlayer != null)
                {
                    PlayerController playerController = instantiatePlayer.GetComponent<PlayerController>();
                    int seatIndex = playerController.IndexSeat;

                    if (instantiatePlayer != null)
                    {
                        Destroy(instantiatePlayer);
                    }
                    // Dropping the entry keeps later playerId lookups from finding the destroyed
                    // seat object.
                    calreTo.MapUserOther.Remove(user.PlayerId);
                }
            }

            int userId = user.GetVariable("userId").GetIntValue();
            if (calreTo.PlayerIdMapUserId.ContainsKey(user.PlayerId))
            {
                calreTo.PlayerIdMapUserId[user.PlayerId] = userId;
            }
            else
            {
                calreTo.PlayerIdMapUserId.Add(user.PlayerId, userId);
            }

            // The chat roster is keyed by the SmartFox user Id, not by the playerId used for
            // seats.
            this.chatController.removeUserOnDeck(user.Id);

            // CalreTo is told last, after the seat object and the chat entry are gone.
            calreTo.UserExitRoom(user.PlayerId);

        }
    }

    void OnUserEnterRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];

        // Our own entry is skipped; other players get a seat view at the index CalreTo derives from
        // their playerId.
        if (!user.IsItMe)
        {
            int seatIndex = calreTo.getSeatIndexByPlayerId(user.PlayerId);
            calreTo.cloneViewOtherPlayer(seatIndex, user);

            // The userId comes from a user variable; an existing key is overwritten because
            // Dictionary.Add would throw on a playerId already in the map.
            int userId = user.GetVariable("userId").GetIntValue();
            if (calreTo.PlayerIdMapUserId.ContainsKey(user.PlayerId))
            {
                calreTo.PlayerIdMapUserId[user.PlayerId] = userId;
            }
            else
            {
                calreTo.PlayerIdMapUserId.Add(user.PlayerId, userId);
            }
        }
    }

    void onExtensionResponse(BaseEvent evt)
    {
        // Every response is read as carrying data, err_code and err_msg; when err_code is nonzero,
        // no command is handled at all.
        string cmd = (string)evt.Params["cmd"];
        SFSObject dataObject = (SFSObject)evt.Params["params"];
        ISFSObject dataCommon = dataObject.GetSFSObject("data");
        int errCode = dataObject.GetInt("err_code");
        string errMess = dataObject.GetUtfString("err_msg");

        if (errCode == 0)
        {
            if (cmd == CMD_START)
            {
                // d carries the dealer's playerId.
                int dealerPlayerId = dataCommon.GetInt("d");

                Room lastJoinRoom = sfs.LastJoinedRoom;
                List<User> players = lastJoinRoom.PlayerList;

                calreTo.startGame(dealerPlayerId, this.myCardIndex, players, this.typeCard);
                // Resets the Call caption to plain text, dropping any amount that an earlier raise
                // added to it.
                ButtonCall.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.CALL, "Call");
                // No one's turn is marked as ours until the next begin.
                isMyTurn = false;
            }
            else if (cmd == CMD_RECEIVE_CARDS)
            {
                // The hand and card type are only stored here and are passed to CalreTo when start
                // arrives. recvcards must come first for this player's hand to be used.
                this.typeCard = dataCommon.GetUtfString("typecards");
                ISFSArray receiveCards = dataCommon.GetSFSArray("cards");

                this.myCardIndex.Clear();
                for (int ic = 0; ic < receiveCards.Size(); ic++)
                {
                    this.myCardIndex.Add(receiveCards.GetInt(ic));
                }
                // Receiving cards ends the waiting indicator that ShowAniWatingCallback may have
                // started.
                calreToAnimation.stopWaiting();
            }
            else if (cmd == CMD_BEGIN)
            {
                int userId = dataCommon.GetInt("userId");
                int playerId = dataCommon.GetInt("playerId");
                string userName = dataCommon.GetUtfString("userName");
                int time = dataCommon.GetInt("time");

                // For our own turn with an auto mode above AUTO_NOT, the matching request goes out
                // at once and the left toggles are switched off; otherwise beginStep shows the
                // turn normally.
                if (calreTo.MyPlayerId == playerId)
                {
                    isMyTurn = true;
                    calreTo.IsMyTurn = true;

                    if (calreTo.MyAuto > calreTo.AUTO_NOT)
                    {
                        if (calreTo.MyAuto == calreTo.AUTO_FOLD)
                        {
                            AutoFold();
                        }
                        else if (calreTo.MyAuto == calreTo.AUTO_CALL)
                        {
                            AutoCall();
                        }
                        else if (calreTo.MyAuto == calreTo.AUTO_ALL_IN)
                        {
                            AutoAllIn();
                        }
                        calreTo.ToggleButtonLeftOff();
                    }
                    else
                    {
                        // Passing MySelf marks this as the local player's turn; other players'
                        // turns pass null.
                        calreTo.beginStep(sfs.MySelf, playerId, time);
                    }
                }
                else
                {
                    isMyTurn = false;
                    calreTo.beginStep(null, playerId, time);
                }
            }
            else if (cmd == CMD_FOLLOW)
            {
                int playerId = dataCommon.GetInt("playerId");
                int userId = dataCommon.GetInt("userId");
                long raiseMoney = dataCommon.GetLong("raiseMoney");

                calreTo.follow(playerId, userId, raiseMoney, sfs.LastJoinedRoom.PlayerList);
            }
            else if (cmd == CMD_RAISE)
            {
                int playerId = dataCommon.GetInt("playerId");
                int userId = dataCommon.GetInt("userId");
                long raiseMoney = dataCommon.GetLong("raiseMoney");

                calreTo.raiseMoney(playerId, userId, raiseMoney, sfs.LastJoinedRoom.PlayerList);

                // For someone else's raise, the Call caption shows the amount capped by our
                // in-game money: a raise of 5000 with 3000 in game shows Call followed by 3000,
                // formatted by TextUtils.FormatMoney.
                if (calreTo.MyPlayerId != playerId)
                {
                    ISFSObject playerInfo = (ISFSObject)sfs.MySelf.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
                    long moneyIngame = playerInfo.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);

                    if (raiseMoney > moneyIngame)
                    {
                        raiseMoney = moneyIngame;
                    }

                    ButtonCall.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.CALL, "Call") + " " + TextUtils.FormatMoney(raiseMoney);
                }
            }
            else if (cmd == CMD_CANCEL)
            {
                int playerId = dataCommon.GetInt("playerId");
                int userId = dataCommon.GetInt("userId");

                calreTo.cancel(playerId, userId);
            }
            else if (cmd == CMD_END_CIRCLE)
            {
                calreTo.endCircle();
            }
            else if (cmd == CMD_FINISH)
            {
                int winer = dataCommon.GetInt("winer");
                long winMoney = dataCommon.GetLong("winMoney");
                ISFSArray cardsForUser = dataCommon.GetSFSArray("cardsForUser");
                ISFSArray arrRefund = dataCommon.GetSFSArray("moneyRefund");

                Room lastJoinRoom = sfs.LastJoinedRoom;
                // LastJoinedRoom can be null once the room has been left; the finish result is
                // then dropped.
                if (lastJoinRoom != null)
                {
                    List<User> players = lastJoinRoom.PlayerList;
                    calreTo.finishGame(winer, winMoney, cardsForUser, arrRefund, players);
                }
            }
            else if (cmd == CMD_TIP)
            {
                int playerId = dataCommon.GetInt("playerId");
                int userId = dataCommon.GetInt("userId");
                long money = dataCommon.GetLong("money");

                calreTo.sendTip(playerId, money, sfs.MySelf);
            }
            else if (cmd.Equals(ConstantData.EXT_AUTO_NOTIFY_INGAME))
            {
                // Equals gives the same result as == for these strings.
                OnExtAutoNotifyIngame(dataObject);
            }
            else if (cmd == HiloUtils.CMD_DECK_USER_SUGGEST)
            {
                // Suggested users for invitations go to the InviteController singleton.
                InviteController.Instance.onGetUserSuggest(dataObject);
            }
        }
    }

    public void Fold()
    {

        this.calreToSound.startSoundFold();

        if (!isMyTurn)
        {
            return;
        }

        PlayerController myController = this.calreTo.Player.GetComponent<PlayerController>();
        // stopCountDown(0f) stops the local countdown at once, before the server answers.
        myController.stopCountDown(0f);

        // The cancel request carries an empty payload and targets the last joined room.
        this.sfs.Send(new ExtensionRequest(CMD_CANCEL, new SFSObject(), this.sfs.LastJoinedRoom));
    }

    /// <summary>
    /// AutoFold and AutoCall skip the turn check and the countdown stop; they are called from begin
    /// right after isMyTurn is set.
    /// </summary>
    public void AutoFold()
    {
        this.sfs.Send(new ExtensionRequest(CMD_CANCEL, new SFSObject(), this.sfs.LastJoinedRoom));
    }

    public void Call()
    {
        if (!isMyTurn)
        {
            return;
        }

        this.calreToSound.startSoundClick();

        PlayerController myController = this.calreTo.Player.GetComponent<PlayerController>();
        myController.stopCountDown(0f);

        this.sfs.Send(new ExtensionRequest(CMD_FOLLOW, new SFSObject(), this.sfs.LastJoinedRoom));
    }

    public void AutoCall()
    {
        this.sfs.Send(new ExtensionRequest(CMD_FOLLOW, new SFSObject(), this.sfs.LastJoinedRoom));
    }

    public void Raise()
    {
        if (!isMyTurn)
        {
            return;
        }

        this.calreToSound.startSoundClick();

        ISFSObject raiseObject = new SFSObject();

        // The float slider value is truncated to a whole amount and capped at in-game money: a
        // slider at 12500.7 with 10000 in game sends 10000.
        long raiseMoney = (long)this.SliderMoneyRaise.value;
        ISFSObject playerInfo = (ISFSObject)this.sfs.MySelf.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
        long moneyIngame = playerInfo.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);


        if (raiseMoney > moneyIngame)
        {
            raiseMoney = moneyIngame;
        }

        // A zero amount sends nothing and keeps the turn open, though the caption reset below
        // still runs.
        if (raiseMoney > 0)
        {
            raiseObject.PutLong("money", raiseMoney);

            this.sfs.Send(new ExtensionRequest(CMD_RAISE, raiseObject, this.sfs.LastJoinedRoom));
            // Setting the slider back to zero fires onValueChanged, which rewrites the money label
            // and the Raise caption.
            this.SliderMoneyRaise.value = 0.0f;

            // Balances on the table are refreshed right after sending, from the room's player
            // list.
            calreTo.updateMoneyUserOndeck(sfs.LastJoinedRoom.PlayerList);

            PlayerController myController = this.calreTo.Player.GetComponent<PlayerController>();
            myController.stopCountDown(0f);

        }

        // The Raise caption is reset whether or not a raise was sent.
        this.buttonRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise");
	}

    public void AutoAllIn()
    {

        ISFSObject raiseObject = new SFSObject();

        // All-in sends CalreTo's MyMoney, not the in-game user variable. Nothing is sent when it is
        // zero.
        if (calreTo.MyMoney > 0)
        {
            raiseObject.PutLong("money", calreTo.MyMoney);

            this.sfs.Send(new ExtensionRequest(CMD_RAISE, raiseObject, this.sfs.LastJoinedRoom));

            calreTo.updateMoneyUserOndeck(sfs.LastJoinedRoom.PlayerList);
        }
    }

    public void EndDragSlider()
    {
    }

    public void Invite()
    {
    }

    public void Back()
    {
        this.calreToSound.startSoundClick();

        // Back and ChangeRoom share one popup object, so its position, texts and callback are all
        // set again on every opening.
        this.popup.SetActive(true);
        this.popup.transform.position = Vector3.zero;
        this.popup.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
        this.popup.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.DO_YOU_WANT_EXIT_ROOM, "You'll lose all money. Do you want to exit? "));
        this.popup.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.NO, "No"));
        this.popup.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.YES, "Yes"));

        this.popup.GetComponent<PopupCommonScript>().SetEventCallback(delegate (PopupCommonScript.EventType evtType)
        {
            switch (evtType)
            {
                case PopupCommonScript.EventType.POSITIVE:
                    // Leaving the room raises USER_EXIT_ROOM for us, which OnUserExitRoom answers
                    // by loading the lobby scene.
                    this.sfs.Send(new LeaveRoomRequest());
                    break;
                case PopupCommonScript.EventType.NEGATIVE:
                    break;
            }
            // The popup is hidden after either choice.
            this.popup.SetActive(false);
        });
    }

    public void ChangeRoom()
    {
        this.popup.SetActive(true);
        this.popup.transform.position = Vector3.zero;
        this.popup.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
        this.popup.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.DO_YOU_WANT_CHANGE_ROOM, "Do you want to change room?"));
        this.popup.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.NO, "No"));
        this.popup.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.YES, "Yes"));

        this.popup.GetComponent<PopupCommonScript>().SetEventCallback(delegate (PopupCommonScript.EventType evtType)
        {
            switch (evtType)
            {
                case PopupCommonScript.EventType.POSITIVE:

                    // The room's required money, its name and a change-room flag go into
                    // PlayerPrefs so they outlast the scene change that follows the leave.
                    int minMoney = sfs.LastJoinedRoom.GetVariable("moneyReq").GetIntValue();
                    PlayerPrefs.SetInt("changeRoomMoneyReq", minMoney);
                    PlayerPrefs.SetString("roomName", sfs.LastJoinedRoom.Name);
                    PlayerPrefs.SetInt("playerChangeRoom9k", 1);
                    // Request to leave room
                    this.sfs.Send(new LeaveRoomRequest());
                    break;
                case PopupCommonScript.EventType.NEGATIVE:
                    break;
            }
            this.popup.SetActive(false);
        });

    }

    public void Tip()
    {
        // The tip request carries an empty payload; the result comes back as the tip command.
        this.sfs.Send(new ExtensionRequest(CMD_TIP, new SFSObject()));
    }

    void SliderMoneyRaiseValueChange()
    {
        // The {0:n0} format rounds to a whole number with group separators: 12500.6 shows as
        // $12,501 in an en-US culture.
        this.TextMoneyRaise.text = "$" + string.Format("{0:n0}", this.SliderMoneyRaise.value);
        // At zero the button shows only the plain Raise caption.
        if (this.SliderMoneyRaise.value > 0)
        {
            this.buttonRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise") + " $" + string.Format("{0:n0}", this.SliderMoneyRaise.value);
        }
        else
        {
            this.buttonRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise");
        }
    }

    public void Rule()
    {
        GameObject instantPopupError = Instantiate(this.popupNoticePrefab);

        instantPopupError.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));

        instantPopupError.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.COMING_SOON, "Coming soon"));

        // Passing false to SetParent makes the popup take its layout from its new parent instead
        // of keeping its world position.
        instantPopupError.transform.SetParent(this.popup.transform.parent, false);
    }

    private void OnExtAutoNotifyIngame(ISFSObject dataObject)
    {
        ISFSObject dataCommon = dataObject.GetSFSObject("data");
        if (dataCommon != null)
        {
            // Notifications without a content key are ignored.
            if (dataCommon.ContainsKey("content"))
            {

                string content = dataCommon.GetUtfString("content");

                GameObject instantPopupCommon = Instantiate(this.ingameNotifyPrefab);

                instantPopupCommon.GetComponent<IngameNotifyController>().Show(content, 1);

                // The notification is placed under CanvasPopup, again with its layout taken from
                // the canvas.
                instantPopupCommon.transform.SetParent(this.CanvasPopup.transform, false);
            }
        }
    }

    public void KillConn()
    {
        this.sfs.KillConnection();
    }

    public void ShowAniWatingCallback(int isShow)
    {
        // A value of 1 shows the waiting indicator; any other value hides it.
        if (isShow == 1)
        {
            StartCoroutine(ShowAniWating());
        }
        else
        {
            StartCoroutine(HideAniWating());
        }
    }

    IEnumerator ShowAniWating()
    {
        // The work runs before the first yield, so it happens as soon as StartCoroutine is called;
        // the coroutine then just ends after the frame.
        calreToAnimation.startWaiting();
        yield return new WaitForEndOfFrame();
    }

    IEnumerator HideAniWating()
    {
        calreToAnimation.stopWaiting();
        yield return new WaitForEndOfFrame();
    }
}
