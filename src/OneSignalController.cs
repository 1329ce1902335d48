/*
 * Initializes OneSignal with a static notification-opened handler and sends the player's profile
 * values as tags; the object persists across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneSignalController : MonoBehaviour {

	public static OneSignalController Intance;

	private static OneSignal.NotificationOpened notificationOpenedHandler;
	// Use this for initialization
	void Awake () {
		Intance = this;
		DontDestroyOnLoad (this.gameObject);

	}

	void Start () {
		OneSignal.UnityBuilder builder = OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID", null);

		// The handler delegate is static and built only once, so a second instance reuses it.
		if (OneSignalController.notificationOpenedHandler == null)
		{
			OneSignalController.notificationOpenedHandler = new OneSignal.NotificationOpened (OneSignalController.HandleNotificationOpened);
		}
		builder.HandleNotificationOpened (OneSignalController.notificationOpenedHandler).EndInit ();
		// Notifications that arrive while the app is in focus are still shown as notifications.
		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
	}
	
	// Update is called once per frame
	void Update () {

		
	}

	private static void HandleNotificationOpened(OSNotificationOpenedResult result) {
		Debug.Log ("Tab notication one signal");
	}

	public void sendTagOneSignal(UserProfileEntity userProfile){
		// Every value is turned into a string. The advertising id needs LogServerManager.Instance
		// to exist and may be empty if none was given.
		Dictionary<string, string> tags = new Dictionary<string, string>();
		string version = Application.version;

		tags.Add ("userid", userProfile.userId+string.Empty);
		tags.Add ("chip", userProfile.money+string.Empty);
		tags.Add ("vip", userProfile.vip+string.Empty);
		tags.Add ("version", version);
		tags.Add ("advertisingid", LogServerManager.Instance.AdvertisingIdGoogle);
		tags.Add ("money", userProfile.amountPay+string.Empty);
		tags.Add ("username", userProfile.userName);
		tags.Add ("lastPayDay", userProfile.lastPayDay);
		tags.Add ("lastLoginDay", userProfile.lastLoginDay);
		OneSignal.SendTags(tags);
	}
}
