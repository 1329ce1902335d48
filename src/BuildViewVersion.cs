using UnityEngine;
using UnityEngine.UI;

public class BuildViewVersion : MonoBehaviour {
	public Text tx_view_build;
	// Use this for initialization
	void Awake () {
	}
	  void Start () {
		string AppsVersion = Application.version;
		tx_view_build.text = AppsVersion;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
