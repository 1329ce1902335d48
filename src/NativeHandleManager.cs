/*
 * Bridges to static methods on the Android activity class for sharing to Facebook, checking for
 * and opening its messenger, and logging. It turns the integer results the native side sends back
 * into UnityEvents. Per-user values from LobbyManager's UserConfig override the local hashtags,
 * admin id, link and prefix when they are not empty. Screenshot sharing captures the frame to a
 * PNG in persistent data and passes its path to the native share.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class NativeHandleManager : MonoBehaviour
{

	private string androidActivityClass = string.Empty;

	private string screenShotName = "crownskm.png";
	private string adminFbId = "100000000000001";
	public  UnityEventInt ShareImageFacebookEvent;
	public UnityEventInt ShareFacebookCodeEvent;
	public UnityEventInt CheckInstallFacebookMessageEvent;
	public UnityEventInt ShowAniWatingEvent;

	private string fbShareHashTag = "#crownshankoemee";
	private string fbShareCodeLink = string.Empty;
	public string fbShareCodeHashtag = "#giftcode_";
	public string userIdPre = "50";
	// Use this for initialization
	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		// Every native call uses this class name, so they need Start to have run first.
		androidActivityClass = Application.identifier + ".UnityPlayerActivity";
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ShareImageFacebook ()
	{
		// The coroutine writes the file only after a frame ends, and hands it to the native share
		// once it is written.
		StartCoroutine (TakeScreenShot ());
		// This override takes effect for the screenshot because the coroutine pauses for the end
		// of the frame before reading fbShareHashTag.
		if (!(LobbyManager.Instance.UserConfig.fbShareHashTag.Equals (string.Empty))) {
			fbShareHashTag = LobbyManager.Instance.UserConfig.fbShareHashTag;
		}

	}

	public void CheckFacebookMessageInstall ()
	{
		CheckInstallFacebookMessageNative ();
	}

	public void OpenFacebookMessage ()
	{
		if (!(LobbyManager.Instance.UserConfig.adminFbId.Equals (string.Empty))) {
			adminFbId = LobbyManager.Instance.UserConfig.adminFbId;
		}
		OpenFacebookMessageNative (adminFbId);
	}

	#region Native Callback

	public void ShareImageFacebookCallBack (string result)
	{
		// The native side must send a decimal integer; anything else makes int.Parse throw before
		// the event fires.
		int errorCode = int.Parse (result);
		if (ShareImageFacebookEvent != null) {
			ShareImageFacebookEvent.Invoke (errorCode);
		}
	}

	public void CheckInstallFacebookMessageCallBack (string result)
	{
		int errorCode = int.Parse (result);
		if (CheckInstallFacebookMessageEvent != null) {
			CheckInstallFacebookMessageEvent.Invoke(errorCode);
		}
	}

	public void ShareFacebookCodeCallback (string result)
	{
		int errorCode = int.Parse (result);
		if (ShareFacebookCodeEvent != null) {
			ShareFacebookCodeEvent.Invoke(errorCode);
		}
	}

	#endregion

	#region Native Function

	public void ShareImageFacebookNative (string path, string hashTag)
	{
		// The using block releases the Java class reference after the static call.
		using (AndroidJavaClass jc = new AndroidJavaClass(androidActivityClass)) {
			jc.CallStatic ("shareImageFacebook", path, hashTag);
		}
	}

	public void CheckInstallFacebookMessageNative ()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(androidActivityClass)) {
			jc.CallStatic ("checkFacebookMessageInstall");
		}
	}

	public void OpenFacebookMessageNative (string fbId)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(androidActivityClass)) {
			jc.CallStatic ("openFacebookMessage", fbId);
		}
	}

	public void PrintLogNative (string message)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(androidActivityClass)) {
			jc.CallStatic ("printLog", message);
		}
	}

	#endregion

	private IEnumerator TakeScreenShot ()
	{
		if (ShowAniWatingEvent != null) {
			ShowAniWatingEvent.Invoke(1);
		}
		// ReadPixels has to run after rendering ends so it copies the finished frame.
		yield return new WaitForEndOfFrame ();

		var screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();

		byte[] dataToSave = screenTexture.EncodeToPNG ();
		// The PNG bytes are already taken, so the texture is destroyed to free its memory.
		Destroy (screenTexture);
		var destination = Path.Combine (Application.persistentDataPath, screenShotName);
		// A fixed file name means each screenshot overwrites the previous one.
		File.WriteAllBytes (destination, dataToSave);
		ShareImageFacebookNative (destination, fbShareHashTag);
		yield return new WaitForEndOfFrame ();
		if (ShowAniWatingEvent != null) {
			// 0 pairs with the 1 sent before the capture, bracketing the capture and the native
			// call.
			ShowAniWatingEvent.Invoke(0);
		}
	}


	public void ShareFBLinkContent(){
		if (!(LobbyManager.Instance.UserConfig.fbShareCodeLink.Equals(string.Empty))) {
			fbShareCodeLink = LobbyManager.Instance.UserConfig.fbShareCodeLink;
		}
		if (!(LobbyManager.Instance.UserConfig.fbShareCodeHashtag.Equals(string.Empty))) {
			fbShareCodeHashtag = LobbyManager.Instance.UserConfig.fbShareCodeHashtag;
		}
		if (!(LobbyManager.Instance.UserConfig.userIdPre.Equals(string.Empty))) {
			userIdPre = LobbyManager.Instance.UserConfig.userIdPre;
		}
		if (!(fbShareCodeLink.Equals(string.Empty))) {
			using (AndroidJavaClass jc = new AndroidJavaClass(androidActivityClass)) {
				// The second argument joins hashtag, prefix and user id, so #giftcode_, 50 and
				// user 1234 give #giftcode_501234. Nothing is shared while the link is empty.
				jc.CallStatic ("shareFbLinkContent", fbShareCodeLink,fbShareCodeHashtag+userIdPre
					+ LobbyManager.Instance.UserProfile.userId);
			}
		}
	}
}
