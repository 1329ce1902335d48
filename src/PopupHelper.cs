/*
 * Builds a popup from a prefab, fills its title and message through PopupErrorScript, and attaches
 * it under the object tagged CanvasMain. The first instance to run Start becomes the shared
 * Instance and survives scene loads.
 */
using System;
using UnityEngine;

public class PopupHelper : MonoBehaviour {
	[SerializeField]
	private GameObject panelPopupPref;
	
	public static PopupHelper Instance;
	// Use this for initialization
	void Start () {
		// A second PopupHelper leaves Instance untouched and is not marked to survive loads.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	public void ShowPopup(string title, string message, Action callback) {
		GameObject popup = Instantiate(panelPopupPref);
		// The prefab must have PopupErrorScript on its first child.
		PopupErrorScript popupErrorScript = popup.transform.GetChild(0).GetComponent<PopupErrorScript>();
		popupErrorScript.SetTitle(title);
		popupErrorScript.SetMessage(message);
		popupErrorScript.SetOnCallback(delegate() {
			Destroy(popup);
		});
		popupErrorScript.SetOnCallback(callback);
		popup.SetActive(true);

		GameObject canvasMain = GameObject.FindGameObjectWithTag("CanvasMain");
		// Passing false keeps the prefab's local layout relative to the canvas instead of
		// preserving its world position.
		popup.transform.SetParent(canvasMain.transform, false);
	}
}
