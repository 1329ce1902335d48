/*
 * Loading step that asks the SmartFox server to move the player to another table. Without a
 * connection it goes to LoginScene. Otherwise, after one second it registers handlers and sends
 * "autoJRWithTableBet" with the stored bet, a change-room flag and the room name read from
 * PlayerPrefs. Update pumps ProcessEvents every frame, which is what makes the handlers run. A
 * nonzero err_code sends the player to the game lobby scene, and joining a game room loads the
 * scene that LobbyManager maps to the room's group id.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadingOnChangeRoom : MonoBehaviour
{
    private SmartFox sfs;

    public UnityEvent events;
    // Start is called before the first frame update
    void Start()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            SceneManager.LoadScene("LoginScene");
            return;
        }
        // The delay is measured in seconds, so 1 means one second before the request goes out.
        StartCoroutine(WaitToRequest(1));
    }
    private IEnumerator WaitToRequest(int t)
    {
        yield return new WaitForSeconds(t);
        // The listeners are registered before Send, so the reply to this request is not missed.
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, HandleResponseEvent);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, HandleResponseEvent);
        // When no bet was stored, -1 is sent as the table bet.
        int moneyReq = !PlayerPrefs.HasKey("changeRoomMoneyReq") ? -1 : PlayerPrefs.GetInt("changeRoomMoneyReq");
        var dataParam = new SFSObject();
        long money = Convert.ToInt64(moneyReq);
        dataParam.PutLong("tableBet", money);
        dataParam.PutBool("isChangeRoom", true);
        // GetString returns an empty string when "roomName" is not stored.
        dataParam.PutUtfString("roomName", PlayerPrefs.GetString("roomName"));
        sfs.Send(new ExtensionRequest("autoJRWithTableBet", dataParam));
    }
    void HandleResponseEvent(BaseEvent evt)
    {
        string eventName = evt.Type;
        if (eventName.Equals(SFSEvent.ROOM_JOIN))
        {
            OnRoomJoin(evt);
        }
        else if (eventName.Equals(SFSEvent.EXTENSION_RESPONSE))
        {
            OnExtensionResponse(evt);
        }
    }
    void OnExtensionResponse(BaseEvent evt)
    {
        var cmd = (string)evt.Params["cmd"];
        var dataObject = (SFSObject)evt.Params["params"];
        if (cmd.Equals("autoJRWithTableBet"))
        {
            int errCode = dataObject.GetInt("err_code");
            if (errCode != 0)
            {
                // All listeners are removed before the scene changes, so these handlers do not
                // fire again once this object is gone.
                sfs.RemoveAllEventListeners();
                SceneManager.LoadScene(LobbyManager.SCENE_GAME_LOBBY);
            }
        }
    }
    public void OnRoomJoin(BaseEvent evt)
    {
        var room = (Room)evt.Params["room"];

        if (room.IsGame)
        {
            sfs.RemoveAllEventListeners();
            var sceneGameName = LobbyManager.Instance.GetSceneGame(room.GroupId);
            // An unknown group id gives an empty name, and then no scene is loaded even though the
            // listeners are already removed.
            if(!string.IsNullOrEmpty(sceneGameName))
            {
                SceneLoader.LoadScene(sceneGameName);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }
        else
        {
            // Runs whenever no connection was taken in Start.
            SceneManager.LoadScene("LoginScene");
        }
    }
}
