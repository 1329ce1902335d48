/*
 * Sends open-app and login logs to the log server as signed GET requests, and keeps the device
 * advertising id for them and for other classes. Start asks for the id, then queues the open-app
 * log, which waits until the id has been answered or set empty. Each request carries an updatetime
 * and a sig, the MD5 of package name, version, updatetime and privateKey. It can also fetch the
 * public IP through the legacy Network API and save it in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LogServerManager : MonoBehaviour {
	public static LogServerManager Instance;
	private string advertisingIdGoogle;
	public string privateKey="YOUR_PRIVATE_KEY";
	// Use this for initialization
	void Awake () {
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
		// Where the platform does not support it no answer comes, so the id is taken as empty.
		if (!Application.RequestAdvertisingIdentifierAsync(
			(string advertisingId, bool trackingEnabled, string error) =>
			{
				delegateAdvertisingIdentifier(advertisingId, trackingEnabled, error);
			}
		)) {
			// This also ends the wait in sendLogOpenApp, which only continues once the id is no
			// longer null.
			advertisingIdGoogle = string.Empty;
		}
		onSendLogOpenApp ();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	#region Getter_Setter
	public string AdvertisingIdGoogle {
		get {
			return advertisingIdGoogle;
		}
		set {
			advertisingIdGoogle = value;
		}
	}
	#endregion


	#region GetLinkSend
	public void onSendLogOpenApp(){
		StartCoroutine (sendLogOpenApp());
	}
	IEnumerator sendLogOpenApp(){
		//wait advertisingIdGoogle != null (the answer has come)
		yield return new WaitUntil(() => (advertisingIdGoogle != null));
		string game_version = Application.version;
		string os = Application.version;
		string device_id = string.Empty;
		string os_id = advertisingIdGoogle;
		string advertising_id = advertisingIdGoogle;
		RuntimePlatform osPlatformUnity = Application.platform;
		string device_os = "android";
		if (osPlatformUnity == RuntimePlatform.IPhonePlayer) {
			
			device_os = "IOS";	
		
		}

		string referrer = string.Empty;
		string device_info=string.Empty;
		string package_name = Application.identifier;
		string imei = string.Empty;
		// Only the device name is URL-escaped; the other values go into the query as they are.
		string device = System.Uri.EscapeDataString(SystemInfo.deviceName);
		string updatetime = CommonUtils.getCurrentTimestamp () + string.Empty;
		// For example, package com.a, version 1.0, updatetime 123 and key k give the MD5 of
		// com.a1.0123k.
		string sig = package_name + game_version + updatetime + privateKey;
		string url = LoginConfig.LOG_SERVER_URL + "/loa?game_version=" + game_version
			+ "&os=" + os
			+ "&device_id=" + device_id
			+ "&os_id=" + os_id
			+ "&advertising_id=" + advertising_id
			+ "&device_os=" + device_os
			+ "&referrer=" + referrer
			+ "&device_info=" + device_info
			+ "&package_name=" + package_name
			+ "&imei=" + imei
			+ "&device=" + device
			+ "&updatetime=" + updatetime
			+ "&sig=" + EncodeUtils.MD5Hash(sig);
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		www.Dispose();
	}
	public void onSendLogLogin(string userId){
		StartCoroutine (sendLogLogin(userId));
	}
	/// <summary>
	/// Unlike the open-app log, this does not wait for the advertising id; a null id concatenates
	/// as an empty string.
	/// </summary>
	IEnumerator sendLogLogin(string userId){
		string game_version = Application.version;
		string os = Application.version;
		string device_id = string.Empty;
		string os_id = advertisingIdGoogle;
		string advertising_id = advertisingIdGoogle;
		RuntimePlatform osPlatformUnity = Application.platform;
		string device_os = "android";
		if (osPlatformUnity == RuntimePlatform.IPhonePlayer) {
			
			device_os = "IOS";	

		}
		string referrer = string.Empty;
		string device_info=string.Empty;
		string package_name = Application.identifier;
		string imei = string.Empty;
		string device = System.Uri.EscapeDataString(SystemInfo.deviceName);
		string updatetime = CommonUtils.getCurrentTimestamp () + string.Empty;

		Resolution resolutionObject=Screen.currentResolution;

		// The signature covers the same four values as the open-app log; userID is sent but not
		// signed.
		string sig = package_name + game_version + updatetime + privateKey;
		string url = LoginConfig.LOG_SERVER_URL + "/llg?game_version=" + game_version
			+ "&os=" + os
			+ "&device_id=" + device_id
			+ "&os_id=" + os_id
			+ "&advertising_id=" + advertising_id
			+ "&device_os=" + device_os
			+ "&referrer=" + referrer
			+ "&device_info=" + device_info
			+ "&package_name=" + package_name
			+ "&imei=" + imei
			+ "&device=" + device
			+ "&updatetime=" + updatetime
			+ "&userID=" + userId
			+ "&sig=" + EncodeUtils.MD5Hash(sig);
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		www.Dispose();
	}

	#endregion

	#region Unity_Method
	private void delegateAdvertisingIdentifier(string advertisingId, bool trackingEnabled, string error)
	{
		// Storing the answer is what releases the wait in sendLogOpenApp when the id is not null.
		advertisingIdGoogle = advertisingId;
	}

	#endregion

	#region IP_PUBLIC
	public void getUserIP(){
		StartCoroutine (getUserIPTask());
	}
	IEnumerator getUserIPTask(){
		// Polls until an external IP is known or about ten seconds of counted time pass.
		Network.Connect(LoginConfig.getKeyHash());
		float time = 0;
		while (true) {
			if(Network.player.externalIP != "UNASSIGNED_SYSTEM_ADDRESS"){
				break;
			}
			// Each frame adds its duration plus 0.01, so at 60 frames per second the limit is
			// passed after about 375 frames, or roughly 6.3 seconds.
			time += Time.deltaTime + 0.01f;
			if(time>10f){
				break;
			}
			yield return null;
		}
		// After a timeout this stores whatever externalIP then reports.
		string ipPublic = Network.player.externalIP;
		Network.Disconnect();
		PlayerPrefs.SetString ("SELRILIA.UserIP", ipPublic);
	}
	#endregion
}
