/*
 * Runs this client's seat at a multiplayer card table over a SmartFox connection. Awake reuses the
 * shared connection, or returns to the login scene, and subscribes to room enter/exit and
 * extension responses. Update calls ProcessEvents each frame, which hands queued SmartFox events
 * to those handlers. onExtensionResponse routes each server command to CalreTo2, which owns the
 * table view, seats and maps. The fold, call, raise and all-in buttons, and the auto actions, send
 * the matching extension requests back to the server. A "recvcards" response stores the hand and
 * card type that the next "start" passes to CalreTo2, and OnDestroy removes the listeners.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Entities.Variables;

/// <summary>
/// Unity adds these components when the script is attached, so the GetComponent calls in Awake find
/// them.
/// </summary>
[RequireComponent(typeof(CalreTo2))]
[RequireComponent(typeof(DistributeCard2))]

public class Main9K2 : MonoBehaviour {
	public Slider SliderMoneyRaise;
	public Text TextMoneyRaise;
	public Button ButtonCall;
	public Button buttonRaise;
	public Canvas CanvasButtons;
	public Canvas CanvasPopup;
	public ChatController chatController;
	public GameObject ingameNotifyPrefab;
	public CalreToSound calreToSound;
	private CalreToAnimation calreToAnimation;
	public GameObject popup;
	public GameObject panelChangeBet;
	private Vector3 panelChangeBetOriginPos;
	public static string UV_FULLNAME = "fullName";
	public static string UV_USERID = "userId";
	public static string UV_MONEY = "money";
	public static string UV_AVATAR = "avatar";
	public static string UV_AVATARTYPE = "avatarType";
	public static string UV_VIP = "vip";
	public static string UV_PLAYER_INFO = "playerInfo";
	public static string UV_PLAYER_INFO_MONEY_INGAME = "moneyIngame";

	private CalreTo2 calreTo2;
	private SmartFox sfs;
	private DistributeCard2 distributeCard;
	/// <summary>
	/// Card indices from the latest "recvcards"; the list is replaced each time and handed to
	/// startGame or startGame2 on the next "start".
	/// </summary>
	private List<int> myCardIndex;
	private List<Vector3> listPosOther;
	private int betMoneyRoom;
	/// <summary>
	/// Gates Fold, Call and Raise. A "begin" for this player's id sets it, while a "start" or a
	/// "begin" for another player clears it.
	/// </summary>
	private bool isMyTurn;
	private bool isRaise;
	/// <summary>
	/// Counts "start" commands since the last "finish". For example, start, start, finish calls
	/// startGame, then startGame2, then resets to 0, and any third start before a finish starts
	/// nothing.
	/// </summary>
	private int round;

	private string typeCard = String.Empty;

	private Vector3 positionIconWinner = new Vector3(1f, -2f, 0f);
	/// <summary>
	/// Command names shared with the server extension; cancel, follow, raise and tip are both sent
	/// by this client and received back.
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
	public Text TextFlow;
	/// <summary>
	/// On the early return sfs stays null, and Start, Update, OnApplicationQuit and OnDestroy all
	/// check for that.
	/// </summary>
	public void Awake() {
		if (SmartFoxConnection.IsInitialized) {
			sfs = SmartFoxConnection.Connection;
		} else {
			SceneManager.LoadScene("LoginScene");
			return;
		}

		distributeCard = GetComponent<DistributeCard2>();
		calreToAnimation = GetComponent<CalreToAnimation>();
		calreTo2 = GetComponent<CalreTo2> ();
		myCardIndex = new List<int>();
		listPosOther = new List<Vector3>();

		sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
		sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
		ServerConnection.Instance.AddConnectionListener ();
	}

	/// <summary>
	/// Removes the same three handlers Awake added; nulling sfs also stops Update from pumping
	/// events.
	/// </summary>
	private void DisposeSFS() {
		sfs.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
		sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
		sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
		this.sfs = null;
	}

	// Use this for initialization
	void Start () {
		if (sfs == null) return;
		// Keeps the amount label and the Raise button caption in step with the slider.
		SliderMoneyRaise.onValueChanged.AddListener((float a)=>{this.SliderMoneyRaiseValueChange();});

		Room room = sfs.LastJoinedRoom;

		// The room variable moneyReq holds the room's bet and is shared with calreTo2.
		betMoneyRoom = room.GetVariable("moneyReq").GetIntValue();

		List<User> listUsers = room.PlayerList;

		User userMySelf = sfs.MySelf;

		// The bet and seat count are set before viewUserOnDeck lays out the players, since it runs
		// right after them.
		calreTo2.betMoneyRoom = betMoneyRoom;
		calreTo2.TotalSeat = room.MaxUsers;
		calreTo2.viewUserOnDeck(userMySelf, listUsers);

		// A player not yet in the hand sees the waiting animation until a "recvcards" stops it.
		if (!this.calreTo2.IsMePlay) {
			this.calreToAnimation.startWaiting ();
		}

		// Saved so ClosePanelChangeBet can slide the panel back to where it started.
		panelChangeBetOriginPos = panelChangeBet.transform.position;
	}
	void Update () {

		if (sfs != null) {
			sfs.ProcessEvents();
		}
	}

	public void OnApplicationQuit() {
		if(sfs != null) {
			sfs.Disconnect();
		}
	}
	void OnDestroy() {
		if(sfs != null) {
			DisposeSFS();
		}
	}
	private void onUserVariablesUpdate(BaseEvent evt) {
		User user = evt.Params ["user"] as User;
		List<string> changedVars = (List<string>)evt.Params ["changedVars"];
	}
	/// <summary>
	/// Acts only for game rooms. When this user leaves, the scene changes to the lobby. For anyone
	/// else, their seat object is destroyed and removed from MapUserOther, their userId is recorded
	/// under their PlayerId, and chat and CalreTo2 are told.
	/// </summary>
	private void OnUserExitRoom(BaseEvent evt) {
		User exitUser = (User)evt.Params["user"];
		Room room = (Room)evt.Params["room"];

		if (room.IsGame) {
			if (exitUser.IsItMe) {
				//hoi ve sanh chinh
				SceneManager.LoadScene ("HiloLobbyScene");

			} else {
				//if no me, remove player out khoi danh sach player
				if (calreTo2.MapUserOther.ContainsKey (exitUser.PlayerId)) {
					GameObject userUI = calreTo2.MapUserOther [exitUser.PlayerId];
					if (userUI != null) {
						PlayerController playerController = userUI.GetComponent<PlayerController> ();
						int indexSeat = playerController.IndexSeat;

						if (userUI != null) {
							Destroy (userUI);
						}

						calreTo2.MapUserOther.Remove (exitUser.PlayerId);
					}
				}
				
				//add playerId vao map
				int userId = exitUser.GetVariable ("userId").GetIntValue ();
				// Check-then-assign keeps a repeated PlayerId from making Dictionary.Add throw.
				if (calreTo2.PlayerIdMapUserId.ContainsKey (exitUser.PlayerId)) {
					calreTo2.PlayerIdMapUserId [exitUser.PlayerId] = userId;
				} else {
					calreTo2.PlayerIdMapUserId.Add (exitUser.PlayerId, userId);
				}

				chatController.removeUserOnDeck (exitUser.Id);
				calreTo2.UserExitRoom (exitUser.PlayerId);
			}
		}
	}

	/// <summary>
	/// Only other users get a seat view here, placed by CalreTo2 from their PlayerId; this user's
	/// own seat is laid out in Start.
	/// </summary>
	private void OnUserEnterRoom(BaseEvent evt) {
		User newUser = (User) evt.Params["user"];

		if (!newUser.IsItMe) {
			int seatIndex = calreTo2.getSeatIndexByPlayerId (newUser.PlayerId);
			calreTo2.cloneViewOtherPlayer (seatIndex, newUser);

			//add playerId vao map
			int userId = newUser.GetVariable ("userId").GetIntValue ();
			if (calreTo2.PlayerIdMapUserId.ContainsKey (newUser.PlayerId)) {
				calreTo2.PlayerIdMapUserId [newUser.PlayerId] = userId;
			} else {
				calreTo2.PlayerIdMapUserId.Add (newUser.PlayerId, userId);
			}
		}
	}
	/// <summary>
	/// Every response is read as carrying "data", "err_code" and "err_msg". Only responses with
	/// err_code 0 are acted on, and any other code is dropped without a message.
	/// </summary>
	private void onExtensionResponse(BaseEvent evt){
		string cmd = (string) evt.Params["cmd"];
		SFSObject dataObject = (SFSObject) evt.Params["params"];
		SFSObject datacmd = (SFSObject) dataObject.GetSFSObject ("data");
		int err_code = dataObject.GetInt ("err_code");
		string err_msg = dataObject.GetUtfString ("err_msg");
		if (err_code == 0) {
			// A new deal resets the Call caption to plain text and clears the turn flag before the
			// round counter picks the start method.
			if (cmd == CMD_START) {
				int dealerPlayerId = datacmd.GetInt ("d");
				Room room = sfs.LastJoinedRoom;
				List<User> listUsers = room.PlayerList;

				ButtonCall.GetComponentInChildren<Text> ().text = LanguageHelper.GetText (Language9K.CALL, "Call");

				isMyTurn = false;
				round++;
				if (round == 1) {
					calreTo2.startGame (dealerPlayerId, myCardIndex, listUsers, typeCard);
				} else if (round == 2) {
					calreTo2.startGame2 (dealerPlayerId, myCardIndex, listUsers, typeCard);
				}
			} else if (cmd == CMD_RECEIVE_CARDS) {
				// The hand is replaced, not appended, so a resend cannot duplicate cards.
				typeCard = datacmd.GetUtfString ("typecards");
				SFSArray arr = (SFSArray) datacmd.GetSFSArray ("cards");
				myCardIndex.Clear ();
				for (var i = 0; i < arr.Size (); i++) {
					myCardIndex.Add (arr.GetInt (i));
				}
				this.calreToAnimation.stopWaiting ();
			} else if (cmd == CMD_BEGIN) {
				// time is passed to beginStep, and the other two fields read here go unused.
				int userId = datacmd.GetInt ("userId");
				int playerId = datacmd.GetInt ("playerId");
				string userName = datacmd.GetUtfString ("userName");
				int time = datacmd.GetInt ("time");
				if (calreTo2.MyPlayerId == playerId) {
					isMyTurn = true;
					calreTo2.IsMyTurn = true;
					// Any auto mode above AUTO_NOT answers the turn at once by sending the
					// request, without showing the action controls.
					if (calreTo2.MyAuto > calreTo2.AUTO_NOT) {
						if (calreTo2.MyAuto == calreTo2.AUTO_FOLD) {
							AutoFold();
						} else if (calreTo2.MyAuto == calreTo2.AUTO_CALL) {
							AutoCall();
						} else if (calreTo2.MyAuto == calreTo2.AUTO_ALL_IN) {
							AutoAllIn();
						}
						calreTo2.ToggleButtonLeftOff();
					} else {
						calreTo2.beginStep(this.sfs.MySelf, playerId, time);
					}
				} else {
					isMyTurn = false;
					// A null user tells beginStep the turn belongs to someone else.
					calreTo2.beginStep (null, playerId, time);
				}
			}else if (cmd == CMD_FOLLOW){
				
				int playerId = datacmd.GetInt ("playerId");
				int userId = datacmd.GetInt ("userId");
				long raiseMoney = datacmd.GetLong ("raiseMoney");
				calreTo2.follow (playerId, userId, raiseMoney, sfs.LastJoinedRoom.PlayerList);
			}else if (cmd == CMD_RAISE){
				int playerId = datacmd.GetInt ("playerId");
				int userId = datacmd.GetInt ("userId");
				long raiseMoney = datacmd.GetLong ("raiseMoney");
				calreTo2.raiseMoney (playerId, userId, raiseMoney, sfs.LastJoinedRoom.PlayerList);
				// After another player raises, the Call caption shows the amount to match, capped
				// at this user's in-game money. For example, a raise of 500 against 300 in hand
				// reads "Call 300".
				if (calreTo2.MyPlayerId != playerId) {
					SFSObject userInfo = (SFSObject)sfs.MySelf.GetVariable (ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
					long moneyIngame = userInfo.GetLong (ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
					// The cap only changes the label; calreTo2.raiseMoney above already got the
					// full amount.
					if (raiseMoney > moneyIngame) {
						raiseMoney = moneyIngame;
					}
					ButtonCall.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.CALL, "Call") + " " + TextUtils.FormatMoney(raiseMoney);
				}
			}else if (cmd == CMD_CANCEL){
				int playerId = datacmd.GetInt ("playerId");
				int userId = datacmd.GetInt ("userId");
				calreTo2.cancel (playerId, userId);
			}else if (cmd == CMD_END_CIRCLE){
				calreTo2.endCircle ();
			}else if (cmd == CMD_FINISH){

				// Passes the winner, prize, revealed cards and refunds to CalreTo2, then resets
				// round so the next "start" is treated as round 1.
				int winner = datacmd.GetInt ("winer");
				long winMoneyLong = datacmd.GetLong ("winMoney");
				SFSArray listCardUser = (SFSArray) datacmd.GetSFSArray ("cardsForUser");
				SFSArray moneyRefund = (SFSArray) datacmd.GetSFSArray ("moneyRefund");
				Room room = sfs.LastJoinedRoom;
				List<User> listUsers = room.PlayerList;
				calreTo2.finishGame (winner, winMoneyLong, listCardUser, moneyRefund, listUsers);
				round = 0;
			}else if (cmd == CMD_TIP){
				int playerId = datacmd.GetInt ("playerId");
				int userId = datacmd.GetInt ("userId");
				long moneyAdd = datacmd.GetLong ("money");
				calreTo2.sendTip (playerId, moneyAdd, sfs.MySelf);
			}else if (cmd.Equals(ConstantData.EXT_AUTO_NOTIFY_INGAME)) {
				OnExtAutoNotifyIngame(dataObject);
			} else if (cmd == HiloUtils.CMD_DECK_USER_SUGGEST) {
				InviteController.Instance.onGetUserSuggest(dataObject);
			}
		}
	}

	/// <summary>
	/// The fold sound plays even when it is not this user's turn, since the check comes after it.
	/// The request carries no fields, and isMyTurn is left set until the next "begin" clears it.
	/// </summary>
	public void Fold() {
		this.calreToSound.startSoundFold();

		if (!isMyTurn) {
			return;
		}
		//Pause count down
		var myPlayer = calreTo2.Player.GetComponent<PlayerController> ();
		myPlayer.stopCountDown(0f);

		SFSObject sfsObject = new SFSObject ();
		sfs.Send(new ExtensionRequest(CMD_CANCEL, sfsObject, sfs.LastJoinedRoom));		
	}
	/// <summary>
	/// Called from the "begin" handler only when it is already this user's turn, so it has no turn
	/// check and no countdown to stop.
	/// </summary>
	public void AutoFold() {
		SFSObject sfsObject = new SFSObject ();
		sfs.Send(new ExtensionRequest(CMD_CANCEL, sfsObject, sfs.LastJoinedRoom));		
	}
	public void Call() {
		if (!isMyTurn) {
			return;
		}
		this.calreToSound.startSoundClick();
		var myPlayer = calreTo2.Player.GetComponent<PlayerController> ();
		myPlayer.stopCountDown(0f);

		SFSObject sfsObject = new SFSObject ();
		sfs.Send(new ExtensionRequest(CMD_FOLLOW, sfsObject, sfs.LastJoinedRoom));		
	}
	public void AutoCall() {
		SFSObject sfsObject = new SFSObject ();
		sfs.Send(new ExtensionRequest(CMD_FOLLOW, sfsObject, sfs.LastJoinedRoom));		
	}

	/// <summary>
	/// The slider value is truncated to a long and capped at the in-game money held in the
	/// playerInfo user variable. For example, 1200.7 with 1000 available sends 1000. A value of 0
	/// sends nothing but still resets the caption.
	/// </summary>
	public void Raise() {
		if (!isMyTurn) {
			return;
		}

		this.calreToSound.startSoundClick();

		SFSObject sfsObject = new SFSObject ();

		long money = (long) SliderMoneyRaise.value;
		SFSObject playerInfo = (SFSObject) sfs.MySelf.GetVariable (ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
		long money_ingame = playerInfo.GetLong (ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
		if (money > money_ingame) {
			money = money_ingame;
		}

		if (money > 0) {
			sfsObject.PutLong ("money", money);
			sfs.Send (new ExtensionRequest (CMD_RAISE, sfsObject, sfs.LastJoinedRoom));

			// Setting the slider to 0 fires its change listener, which also resets the amount
			// label.
			SliderMoneyRaise.value = 0;
			calreTo2.updateMoneyUserOndeck (sfs.LastJoinedRoom.PlayerList);

			//Pause count down
			var myPlayer = calreTo2.Player.GetComponent<PlayerController> ();
			myPlayer.stopCountDown(0f);
		}
		buttonRaise.GetComponentInChildren<Text> ().text = LanguageHelper.GetText (Language9K.RAISE, "Raise");
	}
	/// <summary>
	/// Raises by the whole of MyMoney; nothing is sent when it is 0 or less.
	/// </summary>
	public void AutoAllIn() {
		SFSObject sfsObject = new SFSObject ();
		if (calreTo2.MyMoney > 0) {
			sfsObject.PutLong ("money", calreTo2.MyMoney);
			sfs.Send (new ExtensionRequest (CMD_RAISE, sfsObject, sfs.LastJoinedRoom));
			calreTo2.updateMoneyUserOndeck (sfs.LastJoinedRoom.PlayerList);
		}
	}
	public void EndDragSlider() {
	}

	public void Invite() {
	}
	/// <summary>
	/// Only the positive choice sends a leave request, and the USER_EXIT_ROOM event for this user
	/// then loads the lobby in OnUserExitRoom. The popup is hidden after either choice.
	/// </summary>
	public void Back() {
		this.calreToSound.startSoundClick();
		popup.SetActive (true);
		popup.transform.position = Vector3.zero;
		popup.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
		popup.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.DO_YOU_WANT_EXIT_ROOM, "You'll lose all money. Do you want to exit? "));
		popup.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.NO, "No"));
		popup.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.YES, "Yes"));
		popup.GetComponent<PopupCommonScript>().SetEventCallback((PopupCommonScript.EventType evtType) => {
			switch(evtType) {
			case PopupCommonScript.EventType.NEGATIVE:
				break;
			case PopupCommonScript.EventType.POSITIVE:
				sfs.Send (new LeaveRoomRequest ());
				break;
			default:
				break;
			}
			popup.SetActive (false);
		});
	}

	public void ChangeRoom() {
		popup.SetActive (true);
		popup.transform.position = Vector3.zero;
		popup.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
		popup.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.DO_YOU_WANT_CHANGE_ROOM, "Do you want to change room?"));
		popup.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.NO, "No"));
		popup.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.YES, "Yes"));
		popup.GetComponent<PopupCommonScript>().SetEventCallback((PopupCommonScript.EventType evtType) => {
			switch(evtType) {
			case PopupCommonScript.EventType.NEGATIVE:
				break;
			case PopupCommonScript.EventType.POSITIVE:
				// The room's bet, its name and a flag are written to PlayerPrefs before leaving,
				// so they survive the scene change the leave causes.
				int moneyReq = sfs.LastJoinedRoom.GetVariable("moneyReq").GetIntValue();
				PlayerPrefs.SetInt("changeRoomMoneyReq",moneyReq);
				PlayerPrefs.SetString("roomName", sfs.LastJoinedRoom.Name);
				PlayerPrefs.SetInt("playerChangeRoom9k",1);
				sfs.Send (new LeaveRoomRequest ());
				break;
			default:
				break;
			}
			popup.SetActive (false);
		});
	}

	public void ChangeBet() {
		// ChangeBet slides the panel to the origin, and ClosePanelChangeBet slides it back to the
		// position saved in Start.
		StartCoroutine (MovePanelHelper.Instance.MoveToPos (panelChangeBet, Vector3.zero));
	}

	public void ClosePanelChangeBet() {
		StartCoroutine (MovePanelHelper.Instance.MoveToPos (panelChangeBet, panelChangeBetOriginPos));
	}

	public void Tip() {
		SFSObject sfs_object = new SFSObject();
		// Unlike the other requests, no room is given, so SmartFox sends it at zone level.
		sfs.Send (new ExtensionRequest (CMD_TIP, sfs_object));
	}
	private void SliderMoneyRaiseValueChange()	{
		// "{0:n0}" adds group separators and no decimals, so 12345 shows as "$12,345" under an
		// English culture.
		TextMoneyRaise.text = "$" + string.Format("{0:n0}", SliderMoneyRaise.value);
		if (this.SliderMoneyRaise.value > 0) {
			this.buttonRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise") + " $" + string.Format("{0:n0}", SliderMoneyRaise.value);
		} else {
			this.buttonRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise");
		}
	}
	private void OnExtAutoNotifyIngame(SFSObject dataObject){
		SFSObject data = (SFSObject) dataObject.GetSFSObject("data");
		// A notice is shown only when the payload has a "content" key. Parenting with
		// worldPositionStays false keeps the prefab's own layout inside the popup canvas.
		if (data != null && data.ContainsKey("content")) {
			string content = data.GetUtfString ("content");
			GameObject ingameInfoText = Instantiate (ingameNotifyPrefab);
			ingameInfoText.GetComponent<IngameNotifyController> ().Show (content, 1);
			ingameInfoText.transform.SetParent (CanvasPopup.transform, false);
		}
	}
	/// <summary>
	/// 1 shows the waiting animation and any other value hides it.
	/// </summary>
	public void ShowAniWatingCallback(int isShow){
		if (isShow == 1) {
			StartCoroutine (ShowAniWating ());
		} else {
			StartCoroutine (HideAniWating ());
		}
	}
	/// <summary>
	/// Starts the animation at once, then yields until the end of the frame before the coroutine
	/// ends.
	/// </summary>
	IEnumerator ShowAniWating() {
		this.calreToAnimation.startWaiting ();
		yield return new WaitForEndOfFrame ();	
	}

	IEnumerator HideAniWating() {
		this.calreToAnimation.stopWaiting ();
		yield return new WaitForEndOfFrame ();	
	}
}
