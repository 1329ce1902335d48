using UnityEngine;
using UnityEngine.UI;

public class BuildViewVersion : MonoBehaviour {
	public Text tx_view_build;
	// Use this for initialization
	void Awake () {
	}
	  void Start () {
		tx_view_build.text = Application.version;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
