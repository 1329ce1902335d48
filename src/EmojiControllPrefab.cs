using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Removes a plain emoji object timeLive seconds after it starts, 5 by default.
/// </summary>
public class EmojiControllPrefab : MonoBehaviour {
    public float timeLive = 5;
	// Use this for initialization
	void Start () {
        StartCoroutine(this.onDestroy());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private IEnumerator onDestroy()
    {
        yield return new WaitForSeconds(this.timeLive);
        Destroy(this.gameObject);
    }
}
