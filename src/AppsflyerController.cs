/*
 * Starts the AppsFlyer SDK when the object loads and keeps the object across scene loads. It then
 * logs an install event that carries a Firebase instance id kept in PlayerPrefs. A coroutine
 * fetches that id and saves it under the same key that Start reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppsflyerController : MonoBehaviour {

	public string keyAppsflyer;
	public string appID;

	// Use this for initialization
	void Start () {
		Application.runInBackground = false;
		DontDestroyOnLoad (this);
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID (Application.identifier);
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");

		AppsFlyer.loadConversionData ("AppsflyerController");

		//start instanceID
		StartCoroutine (getIdGG ());
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		// Unless the id task is already complete when the coroutine first runs, this reads the
		// value a previous launch saved, or empty.
		string IID = PlayerPrefs.GetString("SELRILIA.InstanceIDGG", string.Empty);
		eventValues.Add("androidiid", IID);

		AppsFlyer.trackRichEvent("installation", eventValues);
	}

	// Update is called once per frame
	void Update () {

	}

	IEnumerator getIdGG()
	{
		var task = Firebase.InstanceId.FirebaseInstanceId.DefaultInstance.GetIdAsync();
		while (!task.IsCompleted)
		{
			yield return new WaitForEndOfFrame();
		}
		PlayerPrefs.SetString ("SELRILIA.InstanceIDGG", task.Result);
	}

	public void didReceiveConversionData(string conversionData) {
		if (conversionData.Contains ("Non")) {
			
		}
	}

	public void onAppOpenAttribution(string validateResult){
		Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);
	}
}
