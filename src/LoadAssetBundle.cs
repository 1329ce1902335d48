/*
 * Keeps one language asset bundle for the whole game, loaded through Unity's cache by URL and the
 * configured asset version. Callers start a load with onDownLoadAssetLang and poll
 * IsDownloadAssetBundleLang. That flag turns true only once AssetBundleLang holds the new bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LoadAssetBundle : MonoBehaviour {

	public static LoadAssetBundle Instance;

	private AssetBundle assetBundleLang;
	private double timeMili;
	private bool isDownloadAssetBundleLang;
	private string urlAssetBundleSelect;
	// Use this for initialization
	void Awake () {
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	#region Getter Setter
	public AssetBundle AssetBundleLang {
		get {
			return assetBundleLang;
		}
		set {
			assetBundleLang = value;
		}
	}

	public bool IsDownloadAssetBundleLang {
		get {
			return isDownloadAssetBundleLang;
		}
		set {
			isDownloadAssetBundleLang = value;
		}
	}

	public string UrlAssetBundleSelect {
		get {
			return urlAssetBundleSelect;
		}
		set {
			urlAssetBundleSelect = value;
		}
	}
	#endregion

	#region Public method
	public void onDownLoadAssetLang(string langSelect){		
		StartCoroutine (loadAssetLang (langSelect));
	}
	#endregion

	#region Private method
	private IEnumerator loadAssetLang(string langSelect){
		// Cleared first so readers wait for this load; it stays false if the load fails.
		isDownloadAssetBundleLang = false;
		string urlAssetLang = BundleUtils.getURLAssetBundleLang (langSelect);
		// The URL is recorded before loading, whatever the result.
		urlAssetBundleSelect = urlAssetLang;
		while(!Caching.ready)
			yield return null;
		// A cached copy with the same URL and version is reused; a new versionAssets forces a
		// fresh download.
		WWW www = WWW.LoadFromCacheOrDownload(urlAssetLang, ConfigClientManager.ClientConfig.versionAssets);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log ("error:" + www.error);

		}
		else
		{
			assetBundleLang = www.assetBundle;
			isDownloadAssetBundleLang = true;
		}
		www.Dispose();
	}
	#endregion
}
