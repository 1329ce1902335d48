/*
 * Lets the player share a screenshot to Facebook and then claim a chip reward from the SmartFox
 * server. Start shows the share button according to the user config, takes the shared connection
 * (or loads AwakeScene if there is none), finds NativeHandleManager and subscribes to extension
 * responses. A click asks the native side to share, and the result code comes back through
 * ShareImageCallBack. A result of 1 sends "receiveChipByShareFB". Update pumps the connection's
 * event queue, so the server's reply reaches OnExtensionResponse, which shows the received amount
 * in a popup.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShareFBScript : MonoBehaviour {
	private SmartFox sfs;
	private GameObject nativeHandleObject;
	private NativeHandleManager nativeObjManager;
	public GameObject btnShareObj;

	void Start() {
		
		if (LobbyManager.Instance.UserConfig.enable_shareScreenshot) {
			btnShareObj.SetActive(true);
		} else {
			btnShareObj.SetActive(false);
		}

		if (SmartFoxConnection.IsInitialized) {
			sfs = SmartFoxConnection.Connection;
		} else {
			
			// Returning here leaves sfs null, so Update and OnDestroy do nothing for this object.
			SceneManager.LoadScene("AwakeScene");
			return;
		}
		nativeHandleObject = GameObject.Find("NativeHandleManager");
		nativeObjManager = nativeHandleObject.GetComponent<NativeHandleManager>();

		// Must be paired with the removal in OnDestroy, or the connection would keep calling back
		// into a destroyed component.
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	void OnDestroy() {
		if (sfs != null) {
			sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	void OnExtensionResponse(BaseEvent evt) {
		string cmd = (string)evt.Params["cmd"];
		SFSObject dataObj = (SFSObject)evt.Params["params"];
		
		if(cmd.Equals ("receiveChipByShareFB")) {
			SFSObject obj = dataObj.GetSFSObject ("data") as SFSObject;
			string strNumber = "";
			long number = obj.GetLong ("money");
			strNumber = number.ToString ();

			string title = TextLanguageManager.MapText.ContainsKey ("notice") ? TextLanguageManager.MapText ["notice"] : "notice";
			// The amount fills {0}; for example, money 5000 with no translation gives "You have
			// received 5000 chips".
			string message = TextLanguageManager.MapText.ContainsKey ("daily_login_receive_success") ? TextLanguageManager.MapText ["daily_login_receive_success"] : "You have received {0} chips";
			PopupHelper.Instance.ShowPopup (title, string.Format(message, strNumber), null);
		}
	}

	void Update() {
		if (sfs != null) {
			// Dispatches queued SmartFox events on the main thread; OnExtensionResponse runs only
			// from here.
			sfs.ProcessEvents();
		}
	}

	public void OnShareFBClick() {
		nativeObjManager.ShareImageFacebook ();
	}

	public void ShareImageCallBack(int result) {
		NativeHandleManager nativeManager = nativeHandleObject.GetComponent<NativeHandleManager> ();
		nativeManager.PrintLogNative ("Unity ShareImageCallBack: " + result.ToString());
		// Only result 1 triggers the reward; 0, -1, -2 and -3 are accepted and ignored, and other
		// codes fall through with no effect.
		switch (result) {
		case 1:
			//Increase chips for user
			sfs.Send (new ExtensionRequest ("receiveChipByShareFB", new SFSObject ()));
			break;
		case 0:
			break;
		case -1:
			break;
		case -2:
			break;
		case -3:
			break;
		}
	}
}
