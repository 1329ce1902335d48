/*
 * Keeps a dealer id reachable through the static Instance, set by ChangeDealerID. Update resets it
 * to -1 whenever the active scene's name differs from the last one seen, which includes the first
 * frame because oldScene starts empty.
 */
using Sfs2X;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DealerIDManager : MonoBehaviour
{
    public static DealerIDManager Instance;
    private SmartFox sfs;

    public int dealerID = -1;

    string oldScene = string.Empty;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    private void Update()
    {
        Scene scene = SceneManager.GetActiveScene();
        string sceneName = scene.name;
        if (sceneName != oldScene)
        {
            dealerID = -1;
            oldScene = SceneManager.GetActiveScene().name;
        }
    }

    public void ChangeDealerID(int id)
    {
        dealerID = id;
    }
}
