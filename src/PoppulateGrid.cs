using UnityEngine;

/// <summary>
/// Creates numberToCreate copies of prefab under this transform once at start. Zero or a negative
/// count creates none.
/// </summary>
public class PoppulateGrid : MonoBehaviour {

    public GameObject prefab;
    public int numberToCreate;

	// Use this for initialization
	void Start () {

        Populate();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void Populate()
    {
        for (int i =0; i< numberToCreate; i++)
        {
            Instantiate(prefab, transform);
        }
    }
}
