/*
 * Keeps the avatars of everyone in the current SmartFox room in step with the table. Awake takes
 * the shared connection, listens for users entering and leaving and for extension responses, and
 * seats the players already in the room. The local player reuses the scene's player object. Each
 * other user gets a prefab clone, kept in mapUserOther under the user id and placed on the lowest
 * free seat. Seats 1 to 8 sit on listTransformSeat and higher seats go off-screen, while a text
 * counter shows how many other users there are beyond eight. Other scripts call in to refresh
 * money, look up avatars and positions, and leave the room.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities.Variables;

public class PlayerBauCuaController : MonoBehaviour
{


    /// <summary>
    /// Shared off-screen position for every clone seated above seat 8.
    /// </summary>
    private Vector3 posUserOutDeck = new Vector3(-30, -8, 0);
    /// <summary>
    /// Ids of players seated beyond seat 8; getPosUserById reports transPosUserGroup for them.
    /// </summary>
    private List<int> listUserOutDeck = new List<int>();

    private SmartFox sfs;
    public GameObject player;
    public GameObject playerPrefab;

    public List<Transform> listTransformSeat;

    public ChatController chatController;

    public Transform transPosUserGroup;

    /// <summary>
    /// Avatar for each other user's id. The local player is never added, so lookups fall back to
    /// player for sfs.MySelf.
    /// </summary>
    private Dictionary<int, GameObject> mapUserOther;

    /// <summary>
    /// Seat numbers from 1 to 19 taken by other users; a seat is freed when its owner leaves.
    /// </summary>
    private List<int> listSeatUsed;

    public Text tx_totalUserHide;

    void Awake()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            // Without a connection the login scene loads and sfs stays null, so Start, Update and
            // OnDestroy return early.
            SceneManager.LoadScene("LoginScene");
            return;
        }
        listSeatUsed = new List<int>();

        mapUserOther = new Dictionary<int, GameObject>();

        sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserJoinRoom);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        ServerConnection.Instance.AddConnectionListener();

        // Runs after the listeners are added, and seats everyone already in the room when the
        // scene loads.
        viewUserOnDeck();
    }

    void Start()
    {
        if (sfs == null) return;
        // Registers the local avatar with the chat, as cloneViewOtherPlayer does for each other
        // user.
        chatController.addUserToDeck(sfs.MySelf.Id, player);
    }

    void Update()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }
    }

    void OnDestroy()
    {
        if (sfs == null) return;
        sfs.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserJoinRoom);
        sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void OnUserExitRoom(BaseEvent evt)
    {
        Sfs2X.Entities.User user = (Sfs2X.Entities.User)evt.Params["user"];

        // The local avatar is not in mapUserOther, so its own exit is ignored here.
        if (user.IsItMe)
        {
            return;
        }
        if (mapUserOther.ContainsKey(user.Id))
        {
            GameObject gmPlayer = mapUserOther[user.Id];

            if (gmPlayer != null)
            {
                PlayerController pc = gmPlayer.GetComponent<PlayerController>();

                int indexSeat = pc.IndexSeat;

                // Freeing the seat lets getIndexSeatUser give it to the next user who joins. With
                // seats 1, 2 and 3 taken and the user on seat 2 leaving, the next user gets seat
                // 2.
                if (listSeatUsed.Contains(indexSeat))
                {
                    listSeatUsed.Remove(indexSeat);
                }

                if (listUserOutDeck.Contains(user.Id))
                {
                    listUserOutDeck.Remove(user.Id);
                }

                if (gmPlayer != null)
                {
                    Destroy(gmPlayer);
                }

                mapUserOther.Remove(user.Id);

                chatController.removeUserOnDeck(user.Id);

                // Recounts the other users beyond eight after the removal: ten others dropping to
                // nine shows 1.
                if (mapUserOther.Count > 8)
                {
                    int totalUserOutDeck = mapUserOther.Count - 8;
                    tx_totalUserHide.text = totalUserOutDeck + "";
                }
                else
                {
                    tx_totalUserHide.text = "0";
                }

            }



        }

    }

    // The server answers the exit request with the same command once the reserved quit takes effect.
    private void OnExtensionResponse(BaseEvent evt)
    {
        if ((string)evt.Params["cmd"] == HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM)
        {
            userMeExitRoom((SFSObject)evt.Params["params"]);
        }
    }

    public void userMeExitRoom(SFSObject dataObject)
    {
        // The target scene is chosen by "lobby" inside a nested "data" object. One value opens the
        // game list, another the room list, and any other value leaves the scene as it is.
        SFSObject sfsObjectValue = (SFSObject)dataObject.GetSFSObject("data");

        int lobby = sfsObjectValue.GetInt("lobby");

        if (lobby == HiloUtils.EXIT_ROOM_SCENE_LIST_GAME)
        {
            SceneManager.LoadScene("LobbyScene");
        }
        else if (lobby == HiloUtils.EXIT_ROOM_SCENE_LIST_ROOM)
        {
            SceneManager.LoadScene("HiloLobbyScene");
        }

    }


    private void viewUserOnDeck()
    {
        Room lastRoom = sfs.LastJoinedRoom;

        List<Sfs2X.Entities.User> listUser = lastRoom.PlayerList;



        for (int i = 0; i < listUser.Count; i++)
        {
            Sfs2X.Entities.User tempUser = listUser[i];

            if (tempUser.IsItMe)
            {
                PlayerController pc = player.GetComponent<PlayerController>();
                pc.PlayerSmartFox = tempUser;
                pc.viewInfo();
                
                player.SetActive(true);
            }
            else
            {
                int indexSeat = getIndexSeatUser();
                cloneViewOtherPlayer(indexSeat, tempUser);
            }
        }
    }

    private void OnUserJoinRoom(BaseEvent evt)
    {
        Sfs2X.Entities.User user = (Sfs2X.Entities.User)evt.Params["user"];

        if (!user.IsItMe)
        {
            int indexSeat = getIndexSeatUser();

            cloneViewOtherPlayer(indexSeat, user);
        }
    }

    public void onClickSettingDeck()
    {
        DeckMenu.Instance.showHidePanel();
    }

    public void OnClickExitRoom()
    {
        // The exit request is sent only when DeckMenu has a reserved quit; otherwise the click
        // does nothing. The request is addressed to the current room.
        if (!DeckMenu.Instance.IsReserveQuit)
        {
            return;
        }
        ISFSObject sfsObject = new SFSObject();

        sfs.Send(new ExtensionRequest(HiloUtils.CMD_DECK_REUQEST_EXIT_ROOM, sfsObject, sfs.LastJoinedRoom));
    }
    /// <summary>
    /// Returns the lowest seat from 1 to 19 that is not in listSeatUsed, or 0 when all nineteen are
    /// taken. getPosPlayerOther places seat 0 at Vector3.zero.
    /// </summary>
    private int getIndexSeatUser()
    {
        int indexSeat = 0;
        for (int i = 1; i <= 19; i++)
        {
            if (!listSeatUsed.Contains(i))
            {
                indexSeat = i;
                break;
            }
        }
        return indexSeat;
    }

    private void cloneViewOtherPlayer(int indexSeat, Sfs2X.Entities.User userOther)
    {
        // A user who is already in the map is skipped, so a repeated join for the same id creates
        // no second avatar.
        if (!mapUserOther.ContainsKey(userOther.Id))
        {

            GameObject playerOther = Instantiate(playerPrefab);

            playerOther.name = "player_other_" + userOther.Id;

            playerOther.transform.position = getPosPlayerOther(indexSeat);

            if (!listSeatUsed.Contains(indexSeat))
            {
                listSeatUsed.Add(indexSeat);
            }

            playerOther.transform.localScale = HiloUtils.Scale_Player_Other;

            PlayerController pc = playerOther.GetComponent<PlayerController>();
            pc.IndexSeat = indexSeat;
            pc.PlayerSmartFox = userOther;
            pc.viewInfo();

            mapUserOther.Add(userOther.Id, playerOther);

            chatController.addUserToDeck(userOther.Id, playerOther);


            // The counter shows others beyond eight: the ninth other sets it to 1. An id seated
            // beyond seat 8 is tracked as outside the deck.
            if (mapUserOther.Count > 8)
            {
                int totalUserOutDeck = mapUserOther.Count - 8;
                tx_totalUserHide.text = totalUserOutDeck + "";
                if (indexSeat > 8) listUserOutDeck.Add(userOther.Id);
            }
            else
            {
                tx_totalUserHide.text = "0";
            }

        }
    }


    /// <summary>
    /// Seats 1 to 8 use listTransformSeat[index - 1], lowered by Delta_Y_Avatar and set to z 0, so
    /// seat 3 uses element 2. Seats above 8 share posUserOutDeck, and any other index, including 0,
    /// gives Vector3.zero.
    /// </summary>
    private Vector3 getPosPlayerOther(int index)
    {
        Vector3 newPos = Vector3.zero;

        if (index >= 1 && index <= 8)
        {
            newPos = listTransformSeat[index - 1].position;

            newPos.y -= HiloUtils.Delta_Y_Avatar;
            newPos.z = 0;
        }
        else if (index > 8)
        {
            newPos = posUserOutDeck;
        }

        return newPos;
    }


    /// <summary>
    /// Sets the money of every known avatar, without animation, from each user's money variable;
    /// users with no avatar are skipped.
    /// </summary>
    public void updateMoneyUserOndeck()
    {
        Room lastRoom = sfs.LastJoinedRoom;

        List<Sfs2X.Entities.User> listUser = lastRoom.PlayerList;

        foreach(Sfs2X.Entities.User user in listUser)
        {
            // The variable is read as a double and cast to long, which drops any fraction: 1500.9
            // shows as 1500.
            double moneyBefore = (double)user.GetVariable(ConstantData.USER_VARIABLE_MONEY).Value;

            if (user.IsItMe)
            {
                PlayerController pc = player.GetComponent<PlayerController>();
                pc.updateMoney((long)moneyBefore);
            }
            else if (mapUserOther.ContainsKey(user.Id))
            {
                GameObject gmPlayerOther = mapUserOther[user.Id];

                PlayerController pc = gmPlayerOther.GetComponent<PlayerController>();
                pc.updateMoney((long)moneyBefore);
            }
        }

    }


    public void updateMoneyUserMe(long moneyNew )
    {

        PlayerController pc = player.GetComponent<PlayerController>();
        // Animates the local avatar's money to the given value.
        pc.updateMoneyWithAnimation(moneyNew);
    }

    public void updateMoneyUserOther(Sfs2X.Entities.User userOther)
    {

        // Animated refresh for a single other user; users with no avatar are ignored.
        if (mapUserOther.ContainsKey(userOther.Id))
        {
            GameObject gmPlayerOther = mapUserOther[userOther.Id];

            PlayerController pc = gmPlayerOther.GetComponent<PlayerController>();

            double moneyBefore = (double)userOther.GetVariable("money").Value;

            pc.updateMoneyWithAnimation((long)moneyBefore);
        }
    }

    /// <summary>
    /// Other users are looked up first, then the local player. Any other id returns null.
    /// </summary>
    public GameObject getUserById(int id)
    {
        if (mapUserOther.ContainsKey(id))
        {
            return mapUserOther[id];
        }
        else
        {
            if(sfs.MySelf.Id == id)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Users tracked as outside the deck report the group marker position with z 0 instead of their
    /// off-screen clone's position. Unknown ids give Vector3.zero.
    /// </summary>
    public Vector3 getPosUserById(int id)
    {
        if (mapUserOther.ContainsKey(id))
        {
            if (listUserOutDeck.Contains(id))
            {
                Vector3 tempPos = transPosUserGroup.position;
                tempPos.z = 0;
                return tempPos;
            }
            return mapUserOther[id].transform.position;
        }
        else
        {
            if (sfs.MySelf.Id == id)
            {
                return player.transform.position;
            }
        }
        return Vector3.zero;
    }


    public Vector3 getPosGroupUser()
    {
        // The same group marker position, with z set to 0.
        Vector3 tempPos = transPosUserGroup.position;
        tempPos.z = 0;

        return tempPos;
    }

}
