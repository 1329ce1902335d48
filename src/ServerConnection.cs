/*
 * Owns the SmartFox client for the whole app, pumps its event queue every frame, and turns server
 * events into lobby profile updates and GUI notifications. Request methods build SFSObject
 * payloads, some signed with MD5 over the stored device id and first-login timestamp, and send
 * them as extension requests. Replies come back through OnExtensionResponse, which dispatches on
 * the command name. Each ping-pong restarts a realtime countdown that tears down the connection
 * and returns to the login scene if no newer ping-pong arrives in time. Logout calls a web
 * endpoint, clears the stored session and loads the login scene; isLoadSceneAsync, set by a ban
 * command, chooses the async path that then shows a ban notice. The getters read the local user's
 * variables, copy them into the lobby profile and return defaults when the client or the variable
 * is absent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Requests.Buddylist;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities;
using Sfs2X.Util;

using System.Collections.Generic;
using System;
using UnityEngine.Networking;

public class ServerConnection : MonoBehaviour
{

	/// <summary>
	/// The s instance.
	/// </summary>
	private static ServerConnection s_Instance;

	/// <summary>
	/// SmartFox object reference.
	/// </summary>
	public SmartFox sfs;

	/// <summary>
	/// Holds the running timeout coroutine so OnPingPong can stop it before starting a fresh one;
	/// null until the first ping-pong event.
	/// </summary>
	private IEnumerator countDownEnumerator;

	/// <summary>
	/// Set when the server sends a ban command and cleared by LogoutSdkAsync once the login scene
	/// has loaded or the web request fails. While set, further ban commands send nothing, and
	/// OnLogout takes the async logout path.
	/// </summary>
	[HideInInspector]
	public bool isLoadSceneAsync;
	/// <summary>
	/// Gets the server connection singleton object.
	/// </summary>
	/// <value>The instance.</value>
	public static ServerConnection Instance
	{
		get
		{
			if (s_Instance == null)
			{  // Auto-create the manager singleton if it doesn't exist yet
				// Awake runs inside AddComponent and assigns s_Instance, so the return below
				// already sees the new component.
				GameObject manager = new GameObject("ServerConnection");
				manager.AddComponent<ServerConnection>();
			}
			return s_Instance;
		}
	}

	private void Awake()
	{
		// Keeps the SmartFox client, its listeners and any running coroutines alive when the
		// logout and timeout paths load the login scene.
		DontDestroyOnLoad(this.gameObject);
		// Each Awake overwrites the reference, so the most recently awakened component becomes the
		// singleton.
		s_Instance = this;
	}

	void Start()
	{
	}

	void Update()
	{
		// In the SmartFox Unity client, queued events are dispatched to listeners from this call,
		// so every handler below runs on the main thread once per frame. Nothing is dispatched
		// while sfs is null.
		if (sfs != null)
			sfs.ProcessEvents();
	}

	/// <summary>
	/// Adds the connection listener.
	/// </summary>
	public void AddConnectionListener()
	{
		// Must run after sfs is assigned; with sfs null nothing is registered and none of the
		// handlers below will ever fire.
		if (sfs != null)
		{
			// Connection events
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
			sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);

			// Custom events
			sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariableUpdate);
			sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
			sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);

			// Buddy Messages
			sfs.AddEventListener(SFSBuddyEvent.BUDDY_MESSAGE, OnBuddyMessage);

			// Events Extension
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	/// <summary>
	/// Sends an empty payload. The reply is routed by OnExtensionResponse to
	/// OnExtRewardAdsRemaining.
	/// </summary>
	public void GetRewardAds()
	{
		if (sfs != null)
		{
			ISFSObject sfsObject = new SFSObject();
			sfs.Send(new ExtensionRequest(ConstantData.EXT_REWARD_VIDEO_ADS_REMAINING, sfsObject));
		}
	}

	/// <summary>
	/// When the server answers this command, OnExtensionResponse calls GetRewardAds, so the
	/// remaining-ads data is requested again after each finished video.
	/// </summary>
	public void RewardsVideoFinished()
	{
		if (sfs != null)
		{
			ISFSObject sfsObject = new SFSObject();
			sfs.Send(new ExtensionRequest(ConstantData.EXT_REWARD_VIDEO_ADS_FINISHED, sfsObject));
		}
	}

	public void RequestLinkAccount(string email, string password)
	{
		if (sfs != null)
		{
			ISFSObject sfsObject = new SFSObject();

			// A missing preference yields an empty string, which is still hashed and sent.
			string deviceId = PlayerPrefs.GetString("SELRILIA.DeviceId", string.Empty);
			string timeFirst = CommonUtils.GetFirstTimeStamp();
			// sig hashes the device id with the first-login timestamp. totalSig then chains device
			// id, email, password, timestamp and sig in that order, so the server must concatenate
			// the same fields in the same order to match.
			string sig = EncodeUtils.MD5Hash(deviceId + timeFirst + "<DEVICE_ID_CHECKSUM>");
			string totalSig = EncodeUtils.MD5Hash(( deviceId + email + password) + timeFirst + sig +  "<REGISTER_SALT>");
			string ip = PlayerPrefs.GetString("SELRILIA.UserIP", string.Empty);

			sfsObject.PutUtfString("email", email);
			sfsObject.PutUtfString("password", password);
			sfsObject.PutUtfString("deviceId", deviceId);
			// The timestamp is sent for Facebook profiles and "0" for email profiles; any other
			// source sends no timeFirstLogin key. Both signatures are still computed from the real
			// timestamp.
			if (LobbyManager.Instance.UserProfile.source == SourceLogin.Facebook)
				sfsObject.PutUtfString("timeFirstLogin", timeFirst);
			else if (LobbyManager.Instance.UserProfile.source == SourceLogin.Email)
				sfsObject.PutUtfString("timeFirstLogin", "0");

			sfsObject.PutUtfString("sig", sig);
			sfsObject.PutUtfString("totalSig", totalSig);
			sfsObject.PutUtfString("ipAddress", ip);

			sfs.Send(new ExtensionRequest(ConstantData.EXT_LINK_ACCOUNT, sfsObject));
		}
	}


	public void RequestChangePwd(string currentPwd, string newPwd)
	{
		if (sfs != null)
		{
			ISFSObject sfsObject = new SFSObject();

			// Empty if the client is missing or the user has no email variable; the empty string
			// still goes into totalSig.
			string email = GetEmail();
			string deviceId = PlayerPrefs.GetString("SELRILIA.DeviceId", string.Empty);
			string timeFirst = CommonUtils.GetFirstTimeStamp();
			string sig = EncodeUtils.MD5Hash(deviceId + timeFirst + "<DEVICE_ID_CHECKSUM>");
			// Signed with the current password, not the new one.
			string totalSig = EncodeUtils.MD5Hash(deviceId + email + currentPwd + timeFirst + sig + "<REGISTER_SALT>");
			string ip = PlayerPrefs.GetString("SELRILIA.UserIP", string.Empty);

			sfsObject.PutUtfString("deviceId", deviceId);
			if (LobbyManager.Instance.UserProfile.source == SourceLogin.Facebook)
				sfsObject.PutUtfString("timeFirstLogin", timeFirst);
			else if (LobbyManager.Instance.UserProfile.source == SourceLogin.Email)
				sfsObject.PutUtfString("timeFirstLogin", "0");

			sfsObject.PutUtfString("sig", sig);
			sfsObject.PutUtfString("totalSig", totalSig);
			sfsObject.PutUtfString("ipAddress", ip);
			sfsObject.PutUtfString("oldPassword", currentPwd);
			sfsObject.PutUtfString("newPassword", newPwd);
			sfs.Send(new ExtensionRequest(ConstantData.EXT_CHANGE_PWD, sfsObject));
		}
	}

	#region extension Request& Response
	/// <summary>
	/// Every extension reply arrives here with its command name under "cmd" and its payload under
	/// "params". Commands matching no branch are ignored.
	/// </summary>
	private void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		
		SFSObject dataObject = (SFSObject)evt.Params["params"];


		// Sets the lobby flag as well as notifying the GUI, so a badge can be shown later even if
		// no listener handled the event.
		if (cmd.Equals("notiReqBuddy"))
		{
			GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_BUDDY_NEW_REQUEST, null);
			LobbyManager.Instance.IsNewBuddyNotice = true;
		}
		else if (cmd.Equals(ConstantData.EXT_LIFE_TIME_FREE_CHIP))
		{
			// Chip data reaches the GUI only on success and only when both keys are present; any
			// other reply is dropped without notice.
			int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
			if (errorCode == (int)ExtError.SUCCESS)
			{
				SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
				if(data != null && data.ContainsKey("totalChipsReceived") && data.ContainsKey("totalRemaining"))
				{
					GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_LIFE_TIME_FREE_CHIP, data);
				}
			}
		}
		else if (cmd.Equals(ConstantData.EXT_REWARD_VIDEO_ADS_REMAINING))
		{
			OnExtRewardAdsRemaining(dataObject);
		}
		else if (cmd.Equals(ConstantData.EXT_REWARD_VIDEO_ADS_FINISHED))
		{
			GetRewardAds();
		}
		else if (cmd.Equals(ConstantData.USER_UP_VIP_LV))
		{
			SFSObject data = (SFSObject) dataObject.GetSFSObject("data");
			// Shows a localized notice popup with no close callback.
			PopupHelper.Instance.ShowPopup(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"), LanguageHelper.GetText(LanguageHelper.LEVEL_UP_VIP, "Congration! You have up level!!!!"), null);
		}
		else if (cmd.Equals(ConstantData.USER_BANNED))
		{
			// The flag makes this fire once: a second ban command while logout is in progress
			// sends nothing. The resulting LOGOUT event then sees the flag set and takes the async
			// path.
			if (!isLoadSceneAsync)
			{
				isLoadSceneAsync = true;
				sfs.Send(new LogoutRequest());
			}
		}else if (cmd.Equals(ConstantData.EXT_LINK_ACCOUNT))
		{
			// The whole reply, including its error code, is passed to the GUI, which decides
			// success or failure.
			GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_LINK_ACCOUNT, dataObject);
		}
		else if (cmd.Equals(ConstantData.EXT_CHANGE_PWD))
		{
			GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_CHANGE_PWD, dataObject);
		}
	}

	private void OnExtLinkAccount(SFSObject dataObject)
	{
		// Logs the error code and message; on success it reads the data object and logs nothing
		// more.
		int error = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
		string message = dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG);
		Debug.Log(string.Format("Error {0}, Msg {1}", error, message));
		if (error == (int)ExtError.SUCCESS)
		{
			SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
			Debug.Log("OnExtLinkAccount");
		}
	}

	private void OnExtRewardAdsRemaining(SFSObject dataObject)
	{
		// Forwards the data object only on success and when both "money" and "totalRemaining" are
		// present.
		int errorCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
		if (errorCode == (int)ExtError.SUCCESS)
		{
			SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
			if (data != null && data.ContainsKey("money") && data.ContainsKey("totalRemaining"))
			{
				long money = data.GetLong("money");
				short totalRemaining = data.GetShort("totalRemaining");

				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_REWARD_ADS_REMAINING, data);

			}
		}
	}
	#endregion

	private void OnPingPong(BaseEvent evt)
	{
		// Stopping the previous countdown makes the timeout measure time since the latest
		// ping-pong. For example, with TIMEOUT 10 and ping-pongs every 4 seconds, each countdown
		// is cancelled at 4 seconds and never reaches DisposeSFS.
		if (countDownEnumerator != null)
		{
			StopCoroutine(countDownEnumerator);
		}
		countDownEnumerator = CountDownTimeout();
		StartCoroutine(countDownEnumerator);
	}

	private IEnumerator CountDownTimeout()
	{
		// Realtime wait, so a paused Time.timeScale does not delay the timeout.
		yield return new WaitForSecondsRealtime(ConstantData.TIMEOUT);
		
		// Disposing first removes all listeners and nulls sfs, so Update stops pumping and no
		// further events reach this object before the scene changes.
		DisposeSFS();

		Debug.Log("count down ping pong time out:" + ConstantData.TIMEOUT);

		SceneManager.LoadScene("LoginScene");
	}

	/// <summary>
	/// Called when [user variable update].
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnUserVariableUpdate(BaseEvent evt)
	{
		List<string> changedVars = (List<string>) evt.Params["changedVars"];
		User user = (User) evt.Params["user"];

		// Only changes to the local user are applied; updates for other users are ignored. Avatar
		// type and free-rename update the profile without a GUI event.
		if(changedVars != null && user != null && user.IsItMe)
		{
			if (changedVars.Contains(UserDef.USER_MONEY_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.money = user.GetVariable(UserDef.USER_MONEY_VARIABLE).GetDoubleValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY, user.GetVariable(UserDef.USER_MONEY_VARIABLE).GetDoubleValue());
			}

			if (changedVars.Contains(UserDef.USER_FULL_NAME_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.fullName = user.GetVariable(UserDef.USER_FULL_NAME_VARIABLE).GetStringValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_NAME, user.GetVariable(UserDef.USER_FULL_NAME_VARIABLE).GetStringValue());
			}

			if (changedVars.Contains(UserDef.USER_INBOX_NUMBER_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.inboxNumber = user.GetVariable(UserDef.USER_INBOX_NUMBER_VARIABLE).GetIntValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX, user.GetVariable(UserDef.USER_INBOX_NUMBER_VARIABLE).GetIntValue());
			}

			if (changedVars.Contains(UserDef.USER_REWARDS_NUMBER_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.rewardsNumber = user.GetVariable(UserDef.USER_REWARDS_NUMBER_VARIABLE).GetIntValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_REWARDS, user.GetVariable(UserDef.USER_REWARDS_NUMBER_VARIABLE).GetIntValue());
			}

			if (changedVars.Contains(UserDef.USER_VIP_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.vip = user.GetVariable(UserDef.USER_VIP_VARIABLE).GetIntValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_VIP, user.GetVariable(UserDef.USER_VIP_VARIABLE).GetIntValue());
			}

			if (changedVars.Contains(UserDef.USER_AVATAR_TYPE_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.avatarType = user.GetVariable(UserDef.USER_AVATAR_TYPE_VARIABLE).GetIntValue();
			}

			if (changedVars.Contains(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE))
			{
				LobbyManager.Instance.UserProfile.isFreeUpdateName = user.GetVariable(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE).GetBoolValue();
			}

			if (changedVars.Contains(UserDef.USER_IS_MAU))
			{
				LobbyManager.Instance.UserProfile.isMau = user.GetVariable(UserDef.USER_IS_MAU).GetBoolValue();
				// gui event
				GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_ISMAU, user.GetVariable(UserDef.USER_IS_MAU).GetBoolValue());
			}
		}
	}

	/// <summary>
	/// Called when [logout].
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnLogout(BaseEvent evt)
	{
		
		// The timestamp goes into both the signature and the query string, so the server can
		// recompute MD5(session + timestamp + salt) and compare it with sig.
		string session = PlayerPrefs.GetString("SELRILIA.LoginSession");
		long timest = CommonUtils.getCurrentTimestamp();
		string sig = EncodeUtils.MD5Hash(session + timest + "<REGISTER_SALT>");

		string urlResult = LoginConfig.GetLogoutUrl() + "?session=" + session +
						"&timecurrent=" + timest + "&sig=" + sig;
		// A logout not caused by a ban loads the login scene synchronously. A ban-triggered logout
		// loads it asynchronously and shows a notice afterwards.
		if (!isLoadSceneAsync)
		{
			StartCoroutine(LogoutSdk(urlResult));
		}
		else
		{
			StartCoroutine(LogoutSdkAsync(urlResult));
		}
		
	}
	
	private IEnumerator LogoutSdk(string url)
	{
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();

		// On failure only the error is logged; the stored session stays and the scene does not
		// change.
		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log("error:" + www.error);
		}
		else
		{
			string userName = www.downloadHandler.text;
			// Clears the SDK profile and the stored session and login name before loading the
			// login scene.
			SDKManager.Instance.ProfileSDK = null;
			PlayerPrefs.SetString("SELRILIA.LoginSession", string.Empty);
			PlayerPrefs.SetString("SELRILIA.LoginName", string.Empty);
			SceneManager.LoadScene("LoginScene");
		}
		www.Dispose();
	}

	public void OnLogOutAsync(BaseEvent evt)
	{
		// Builds the same signed logout URL as OnLogout but always takes the async path.
		string session = PlayerPrefs.GetString("SELRILIA.LoginSession");
		long timest = CommonUtils.getCurrentTimestamp();
		string sig = EncodeUtils.MD5Hash(session + timest + "<REGISTER_SALT>");

		string urlResult = LoginConfig.GetLogoutUrl() + "?session=" + session +
						"&timecurrent=" + timest + "&sig=" + sig;
		StartCoroutine(LogoutSdkAsync(urlResult));
	}

	private IEnumerator LogoutSdkAsync(string url)
	{
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		// Clearing the flag on failure lets a later ban command send a new LogoutRequest.
		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log("error:" + www.error);
			isLoadSceneAsync = false;
		}
		else
		{
			string response = www.downloadHandler.text;
			SDKManager.Instance.ProfileSDK = null;
			PlayerPrefs.SetString("SELRILIA.LoginSession", string.Empty);
			PlayerPrefs.SetString("SELRILIA.LoginName", string.Empty);
			// Waits for the load to finish before clearing the flag, then waits another 0.75
			// seconds before raising the ban notice.
			AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("LoginScene");
			yield return new WaitUntil(() => asyncOperation.isDone);
			isLoadSceneAsync = false;
			yield return new WaitForSeconds(.75f);
			GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_NOTIFY_USER_BANNED, null);
		}
		www.Dispose();
	}


	/// <summary>
	/// Sends the init buddy list request.
	/// </summary>
	public void SendInitBuddyListRequest()
	{
		// Adds the init listener on every call before sending. OnBuddyListInit creates
		// BuddiesMessage, which OnBuddyMessage indexes, so this init must complete before any
		// buddy message arrives.
		if(sfs != null && sfs.IsConnected)
		{
			sfs.AddEventListener(SFSBuddyEvent.BUDDY_LIST_INIT, OnBuddyListInit);
			sfs.Send( new InitBuddyListRequest() );
		}
	}

	#region Override functions

	/// <summary>
	/// Called when [connection].
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnConnection(BaseEvent evt)
	{
		if ((bool)evt.Params["success"])
		{
		}
	}

	/// <summary>
	/// Called when [connection lost].
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnConnectionLost(BaseEvent evt)
	{
		Debug.Log("OnConnectionLost");
		string aStrReason = (string)evt.Params["reason"];

		// Disconnects with the manual reason are ignored, so only an unexpected loss disposes the
		// client and returns to login.
		if (aStrReason != ClientDisconnectionReason.MANUAL)
		{
			DisposeSFS();

			SceneManager.LoadScene("LoginScene");
		}
	}

	/// <summary>
	/// Called when [connection retry].
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnConnectionRetry(BaseEvent evt)
	{
		Debug.Log("OnConnectionRetry");
		GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_NOTIFY_CONNECTION_RETRY, string.Empty);
	}

	/// <summary>
	/// Checks the current session or connection resume.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnConnectionResume(BaseEvent evt)
	{
		Debug.Log("OnConnectionResume");
		GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_NOTIFY_CONNECTION_RESUME, string.Empty);
	}

	/// <summary>
	/// Disposes the SF.
	/// </summary>
	private void DisposeSFS()
	{
		if (sfs != null)
		{
			// Listeners are removed before Disconnect, so the disconnect cannot call back into
			// OnConnectionLost.
			sfs.RemoveAllEventListeners();
			sfs.Disconnect();
		}

		// Nulling sfs makes Update and every request method skip the old client.
		sfs = null;
	}

	/// <summary>
	/// Raises the buddy list init event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnBuddyListInit(BaseEvent evt)
	{
		// Replaces the dictionary on each init, discarding all cached conversations.
		BuddiesMessage = new Dictionary<int, BuddyMessage>();
	}

	private void OnBuddyMessage(BaseEvent evt)
	{
		// When isItMe is true the local user sent the message, and the conversation key is the
		// recipient id taken from the custom data field "SendToBuddy". Otherwise the key is the
		// sender's "$userId" buddy variable, and the conversation is marked as having a new
		// message.
		bool isItMe = (bool)evt.Params["isItMe"];
		ISFSObject data = (SFSObject) evt.Params["data"];
		string message = (string)evt.Params["message"];
		Buddy buddySender = (Buddy)evt.Params["buddy"];

		if (isItMe)
		{
			int buddyId = data.GetInt("SendToBuddy");

			// save message, send to userId sau đó lưu vào dictionary
			BuddyMessageEntiy buddyMessage = new BuddyMessageEntiy();
			buddyMessage.message = message;
			buddyMessage.userId = buddyId;
			buddyMessage.isItMe = isItMe;

			if (BuddiesMessage.ContainsKey(buddyId))
			{
				// The oldest entry is removed only when the count already exceeds 50. A list of 51
				// drops one and then gains one, so each conversation holds at most 51 messages.
				if (BuddiesMessage[buddyId].Messages.Count > 50)
				{
					BuddiesMessage[buddyId].Messages.RemoveAt(0);
				}

				BuddiesMessage[buddyId].Messages.Add(buddyMessage);
			}
			else
			{
				BuddyMessage newBuddyMessage = new BuddyMessage();
				newBuddyMessage.Messages.Add(buddyMessage);
				BuddiesMessage.Add(buddyId, newBuddyMessage);
			}
		}
		else
		{
			// save message, sender id là user send đến
			int userSender = buddySender.GetVariable("$userId").GetIntValue();
			BuddyMessageEntiy buddyMessage = new BuddyMessageEntiy();
			buddyMessage.message = message;
			buddyMessage.userId = userSender;
			buddyMessage.isItMe = isItMe;

			if (BuddiesMessage.ContainsKey(userSender))
			{
				if (BuddiesMessage[userSender].Messages.Count > 50)
				{
					BuddiesMessage[userSender].Messages.RemoveAt(0);
				}
				BuddiesMessage[userSender].Messages.Add(buddyMessage);
				BuddiesMessage[userSender].hasNewMessage = true;
			}
			else
			{
				BuddyMessage newBuddyMessage = new BuddyMessage();
				newBuddyMessage.Messages.Add(buddyMessage);
				newBuddyMessage.hasNewMessage = true;
				BuddiesMessage.Add(userSender, newBuddyMessage);
			}

			
		}
		// The GUI receives the Buddy from the event in both cases, sent or received.
		GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_BUDDY_MESSAGE, buddySender);
	}

	#endregion

	#region dictionary hold buddyId message
	/// <summary>
	/// key : buddyId, value : var
	/// </summary>
	public Dictionary<int, BuddyMessage> BuddiesMessage { get; set; }
    #endregion

    /// <summary>
    /// CheckIsValid
    /// </summary>
    private bool CheckIsValid(string name)
    {
        // Shared guard for the getters: requires a client, the variable on the local user and a
        // loaded lobby profile. When it fails, each getter returns its default and leaves the
        // profile untouched.
        return sfs != null && sfs.MySelf.ContainsVariable(name) && LobbyManager.Instance.UserProfile != null;
    }

    /// <summary>
    /// IsFreeChangeName
    /// </summary>
    public bool IsFreeChangeName()
	{
		// Besides returning the value, each getter below copies it into the lobby profile.
		// Defaults are -1 for user id and avatar type, 0 for numbers, false for flags and an empty
		// string for text.
		bool result = false;
        if (CheckIsValid(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE))
        {
			result = sfs.MySelf.GetVariable(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE).GetBoolValue();
			LobbyManager.Instance.UserProfile.isFreeUpdateName = result;
        }
		return result;
	}

	/// <summary>
	/// Get user id
	/// </summary>
	public int GetUserID()
	{
		int userID = -1;
		if (CheckIsValid(UserDef.USER_ID_VARIABLE))
		{
			userID = sfs.MySelf.GetVariable(UserDef.USER_ID_VARIABLE).GetIntValue();
			LobbyManager.Instance.UserProfile.userId = userID;
		}
		return userID;
	}

	public int GetAvatarType()
	{
		int avatarType = -1;
		if (CheckIsValid(UserDef.USER_AVATAR_TYPE_VARIABLE))
		{
			avatarType = sfs.MySelf.GetVariable(UserDef.USER_AVATAR_TYPE_VARIABLE).GetIntValue();
			LobbyManager.Instance.UserProfile.avatarType = avatarType;
		}
		return avatarType;
	}


	public double GetMoney()
	{
		double money = 0;
		if (CheckIsValid(UserDef.USER_MONEY_VARIABLE))
		{
			money = sfs.MySelf.GetVariable(UserDef.USER_MONEY_VARIABLE).GetDoubleValue();
			LobbyManager.Instance.UserProfile.money = money;
		}
		return money;
	}

	public int GetRewardNumber()
	{
		int reward = 0;
		if (CheckIsValid(UserDef.USER_REWARDS_NUMBER_VARIABLE))
		{
			reward = sfs.MySelf.GetVariable(UserDef.USER_REWARDS_NUMBER_VARIABLE).GetIntValue();
			LobbyManager.Instance.UserProfile.rewardsNumber = reward;
		}
		return reward;
	}

	public int GetInboxNumber()
	{
		int inbox = 0;
		if (CheckIsValid(UserDef.USER_INBOX_NUMBER_VARIABLE))
		{
			inbox = sfs.MySelf.GetVariable(UserDef.USER_INBOX_NUMBER_VARIABLE).GetIntValue();
			LobbyManager.Instance.UserProfile.inboxNumber = inbox;
		}
		return inbox;
	}

	public int GetUserVip()
	{
		int vipLevel = 0;
		if (CheckIsValid(UserDef.USER_VIP_VARIABLE))
		{
			vipLevel = sfs.MySelf.GetVariable(UserDef.USER_VIP_VARIABLE).GetIntValue();
			LobbyManager.Instance.UserProfile.vip = vipLevel;
		}
		return vipLevel;
	}

	public string GetEmail()
	{
		string email = string.Empty;
		// Unlike the other getters, the email is not copied into the profile.
		if (CheckIsValid(UserDef.USER_EMAIL_VARIABLE))
		{
			email = sfs.MySelf.GetVariable(UserDef.USER_EMAIL_VARIABLE).GetStringValue();
		}
		return email;
	}

	public string GetCountryCode()
	{
		string countryCode = string.Empty;
		if (CheckIsValid(UserDef.USER_COUNTRY_CODE))
		{
			// The server's country code is used only when the user's VIP level reaches the
			// configured auto_level. For example, with auto_level 3 and VIP 2 the fixed "VN" code
			// is returned and the profile is not updated. If the guard fails, the result is empty.
			if(Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.auto_level)
            {
				countryCode = sfs.MySelf.GetVariable(UserDef.USER_COUNTRY_CODE).GetStringValue();
				LobbyManager.Instance.UserProfile.countryCode = countryCode;
			} else
            {
				countryCode = "VN";
            }
		}
		return countryCode;
	}

	public int GetVAP()
	{
		int vap = 0;
		if (CheckIsValid(UserDef.USER_VAP))
		{
			vap = sfs.MySelf.GetVariable(UserDef.USER_VAP).GetIntValue();
			LobbyManager.Instance.UserProfile.vAP = vap;
		}
		return vap;
	}

	public bool GetIsMau()
	{
		bool isMau = false;

		// With no channel infos loaded the result is false whatever the variable holds. Otherwise
		// the variable must exist and the VIP level must reach auto_level.
		if (LobbyManager.Instance.BomMauChanelInfos.Count == 0)
		{
			isMau = false;
		}
		else if (CheckIsValid(UserDef.USER_IS_MAU) && Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.auto_level)
		{
			isMau = sfs.MySelf.GetVariable(UserDef.USER_IS_MAU).GetBoolValue();
			LobbyManager.Instance.UserProfile.isMau = isMau;
		}
		return isMau;
	}

	public bool IsLastJoinedRoom { get; set; }

	public bool IsCountryCodeMM()
	{
		// Calls GetCountryCode up to twice, and each call re-reads the VIP level and may write the
		// profile. Below the VIP threshold the result is "VN", so this returns false.
		return GetCountryCode().Equals("MM") || GetCountryCode().Equals("HK");
	}


}
