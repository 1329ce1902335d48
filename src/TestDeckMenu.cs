using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Neither member here is read or acted on by this class.
/// </summary>
public class TestDeckMenu : MonoBehaviour {
    public Transform panelPos;
    public void clickQuit() {
    }
	// Use this for initialization
	void Start () {
		
	}
}
