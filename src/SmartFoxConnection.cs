/*
 * Keeps one shared SmartFox client and user data in static fields, and makes sure a GameObject
 * with this component exists so Unity delivers quit and pause events. On quit, a connected client
 * is disconnected. On pause and resume, the server is sent background and foreground commands, and
 * a resume without a live connection reloads AwakeScene.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SmartFoxConnection : MonoBehaviour
{
    private static SmartFoxConnection mInstance;
    private static SmartFox sfs;
    private static int roleId = -1;
    private static UserProfileEntity userProfile;

    public static SmartFox Connection
    {
        get
        {
            // A destroyed instance compares equal to null in Unity, so a new host object is made.
            // The getter still returns null until a client is assigned.
            if (mInstance == null)
            {
                mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
            }
            return sfs;
        }
        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
            }
            sfs = value;
        }
    }

    public static bool IsInitialized
    {
        get { return sfs != null; }
    }

    public static int RoleId { get => roleId; set => roleId = value; }
    public static UserProfileEntity UserProfile { get => userProfile; set => userProfile = value; }

    private void OnApplicationQuit()
    {
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Disconnect();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (sfs != null && sfs.IsConnected)
            {
                SFSObject data = new SFSObject();
                sfs.Send(new ExtensionRequest(ConstantData.EXT_ON_BACKGROUND, data));
            }
        }
        else
        {
            if (sfs != null && sfs.IsConnected)
            {
                SFSObject data = new SFSObject();
                sfs.Send(new ExtensionRequest(ConstantData.EXT_ON_FOREGROUND, data));
            }
            else
            {
                // Resuming while disconnected restarts from AwakeScene rather than sending
                // anything.
                Debug.Log("on Application rerun and call sceen Awake");
                SceneManager.LoadScene("AwakeScene");
            }
        }
    }

    
}
