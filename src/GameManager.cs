/*
 * Sets up the game scene from the SmartFox room the user last joined. It shows the stake and table
 * id, the waiting notice and the local user's info, and it places a player prefab for each other
 * player, ordered starting from the seat after the local player. Without an initialized connection
 * it loads LoginScene and does nothing else. Start sends a "ready" extension request; a
 * "sendCards" response refreshes the notice, and other events are only logged or ignored.
 * Listeners added in Awake are removed in OnDestroy.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    private SmartFox sfs;

    public GameObject playerPrefab;
    /// <summary>
    /// Keyed by SmartFox user name; its count is also the index of the next free seat in
    /// listPosPlayer.
    /// </summary>
    private Dictionary<string, GameObject> listPlayer;
    public List<Transform> listPosPlayer;
    UserController userController;

#region Unity Functions

    // Use this for initialization
    void Awake ()
    {
        listPlayer = new Dictionary<string, GameObject>();
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            // Returning leaves sfs null, which Start and OnDestroy check before using it.
            SceneManager.LoadScene("LoginScene");
            return;
        }
        // Requires a scene object named "User" that carries a UserController.
        userController = GameObject.Find("User").GetComponent<UserController>();

        //add listener
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
        this.viewRoomInfo(sfs.LastJoinedRoom);
        //view users on deck
        this.viewUserOndeck(sfs.LastJoinedRoom);
        this.changeNotiRoom(sfs.LastJoinedRoom);
    }
	
	// Update is called once per frame
	void Update ()
    {
    }
    private void OnDestroy()
    {
        if (sfs == null) return;
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.RemoveEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
        sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
    }
    private void Start()
    {
        if (sfs == null) return;
        ExtensionRequest request = new ExtensionRequest("ready", new SFSObject(), sfs.LastJoinedRoom);
        sfs.Send(request);
    }

    private void OnRoomVariablesUpdate(BaseEvent evt)
    {
    }

    #endregion

    #region BaseEvent Handling

    private void OnUserExitRoom(BaseEvent evt)
    {
        Debug.Log("user exit room");
    }
    private void OnUserEnterRoom(BaseEvent evt)
    {
        Debug.Log("user join room");
    }

    // Handle responses from the server.
    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject dataObj = (SFSObject)evt.Params["params"];

        // Commands other than the three listed are ignored.
        if (cmd != null) switch (cmd)
        {
            case "sendCards":
                    this.chiaBai();
                    break;
            case "start":
                Debug.Log("gamestart!");
                break;
            case "ready":
                    break;
        }
    }
    #endregion

    //*******************************// Defined by user // ********************************************

    private void chiaBai()
    {
        this.changeNotiRoom(sfs.LastJoinedRoom);
    }

    private void viewRoomInfo(Room roomCurrent)
    {
        RoomVariable rvMoney = roomCurrent.GetVariable(ConstantData.ROOM_VARIABLE_MONEY);
        // The money room variable must hold an int, because unboxing any other numeric type throws
        // InvalidCastException.
        int money = (int)rvMoney.Value;
        Text txRoomType = GameObject.Find("tx_room_type").GetComponent<Text>();
        // These labels are fixed text and do not pass through LanguageHelper.
        txRoomType.text = "Cược : " + money;

        int roomId = roomCurrent.Id;
        Text txRoomId = GameObject.Find("tx_room_id").GetComponent<Text>();
        txRoomId.text = "Bàn : " + roomId;

        this.changeNotiRoom(roomCurrent);
    }
    private void changeNotiRoom(Room roomCurrent)
    {
        Text txtNoti = GameObject.Find("tx_noti").GetComponent<Text>();
        //gamestate 
        string gamestateText = (string)roomCurrent.GetVariable(ConstantData.ROOM_VARIABLE_GAMESTATE).Value;
        if (gamestateText == ConstantData.GAMESTATE_WAIT_USER)
        {
            txtNoti.text = "Xin đợi người khác vào chơi!";
        }
        else
        {
            txtNoti.text = "";
        }
    }

    private void viewUserOndeck(Room roomCurrent)
    {
        List<User> listPlayerOnSFS = roomCurrent.PlayerList;
        Dictionary<int, User> mapPositionUser = new Dictionary<int, User>();
        // If the local user is not in the list, this stays 0 and the ordering starts from index 1.
        int iPosMe = 0;
        for (int i = 0; i < listPlayerOnSFS.Count; i++)
        {
            User user = listPlayerOnSFS[i];
            if (user.IsItMe)
            {
                this.userController.viewUserInfo(user);
                iPosMe = i;
            }
            mapPositionUser.Add(i, user);
        }
        // Visits every index once, starting from the seat after the local player and wrapping
        // around, so seat positions are relative to the local player; with four players and the
        // local one at index 2, the order is 3, 0, 1, 2, and 2 is skipped, so 3, 0 and 1 take
        // seats 0, 1 and 2.
        for (int i = 0; i < mapPositionUser.Keys.Count; i++)
        {
            int pos = iPosMe + 1 + i;
            // One subtraction is enough, because pos is at most twice the count minus one.
            if (pos >= listPlayerOnSFS.Count)
            {
                pos -= listPlayerOnSFS.Count;
            }
            if (!mapPositionUser[pos].IsItMe)
            {
                this.addPlayer(mapPositionUser[pos]);
            }
        }
    }

    //*******************************// Function // ********************************************
    public void addPlayer(User playerSmart)
    {
        // A name that is already listed is skipped. When the seats run out, the object is still
        // created and listed but stays at its default position without player info.
        string name = playerSmart.Name;
        if(!listPlayer.ContainsKey(name))
        {
            GameObject newItem = Instantiate<GameObject>(playerPrefab);
            int indexPlayer = listPlayer.Count;
            if (listPosPlayer.Count > indexPlayer)
            {
                newItem.transform.position = listPosPlayer[indexPlayer].transform.position;
                PlayerController newController = newItem.GetComponent<PlayerController>();
                newController.PlayerSmartFox = playerSmart;
                newController.viewInfo();
            }
            listPlayer.Add(name, newItem);
        }
    }
}
