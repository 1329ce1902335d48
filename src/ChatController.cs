/*
 * Handles in-room chat: preset phrases, free text, emojis over a player's avatar and emojis that
 * fly between two players. All of these travel as SmartFox public messages whose data object holds
 * a type code and a value. Each sending method shows the effect locally, sends the message and
 * hides the chatbox. onPublicMessage skips the local user's own messages and replays the effect at
 * the sender's seat, looked up in mapUserPosition, which other code fills through addUserToDeck
 * and removeUserOnDeck. A coroutine slides the chatbox between two positions, and a tap that hits
 * no 2D collider hides it.
 */
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static ChatController Instance;
    public List<GameObject> listEmojiPrefab;
    public List<GameObject> listEmojiMoveOrefab;
    public Text InputFieldPlaceHolder;
    private GameObject emojiCurrent;
    public GameObject player;
    /// <summary>
    /// Maps a SmartFox user id to that player's seat object, which must carry a PlayerController
    /// with img_avatar.
    /// </summary>
    private Dictionary<int, GameObject> mapUserPosition;

    private bool isShow = false;

    public float speedMove = 0.5f;
    private Vector3 posShowChat = new Vector3(-14, -5, 0);
    private Vector3 posHideChat = new Vector3(-30, -5, 0);
    /// <summary>
    /// Holds the running slide coroutine so that a new slide can stop it first and two slides never
    /// move the transform at once.
    /// </summary>
    private IEnumerator animationMove;
    private SmartFox sfs;

    private void Awake()
    {
        Instance = this;
        // Without an initialized connection, no listeners are added and sfs stays null, so nothing
        // is received.
        if(SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
            sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, onPublicMessage);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
        // The map is also created lazily in addUserToDeck, so seats can be registered whether that
        // call or this Awake runs first.
        this.onCreateMapPosition();
    }

    private void onCreateMapPosition()
    {
        if (mapUserPosition == null)
        {
            mapUserPosition = new Dictionary<int, GameObject>();
        }
    }
    public void addUserToDeck(int userId, GameObject userGameObject)
    {
        this.onCreateMapPosition();
        // A duplicate id keeps the seat that was registered first.
        if (!mapUserPosition.ContainsKey(userId))
        {
            mapUserPosition.Add(userId, userGameObject);
        }
    }
    public void removeUserOnDeck(int userId)
    {
        // Relies on the map already existing, which Awake or an earlier addUserToDeck ensures.
        if (mapUserPosition.ContainsKey(userId))
        {
            mapUserPosition.Remove(userId);
        }
    }

	// Use this for initialization
	void Start () {
        this.changeLanguageText();
	}
	
	// Update is called once per frame
	void Update () {
        // Only the first touch is checked, and only in its Began phase when its deltaTime exceeds
        // half the frame time; mouse clicks go through the same handler.
        if ((Input.touchCount > 0) && (Input.touches[0].phase == TouchPhase.Began))
        {
            if (Input.touches[0].deltaTime > (Time.deltaTime / 2))
            {
                processTouchOnDown(Input.touches[0].position);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            processTouchOnDown(Input.mousePosition);
        }
    }

    public void onPublicMessage(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        string message = (string)evt.Params["message"];
        User sender = (User)evt.Params["sender"];

        // The sender already showed the effect locally when sending, so its own echo is skipped;
        // type 0 is an emoji index, 1 a phrase index, 2 a flying emoji with a "sendto" user id,
        // and 3 free text.
        if(!sender.IsItMe)
        {
            SFSObject dataChat = (SFSObject)evt.Params["data"];
            if (dataChat != null)
            {
                int type = dataChat.GetInt("type");
                int value = dataChat.GetInt("value");
                if (type == 0)//emoji
                {
                    // Indices outside the prefab list are dropped; for example, value 7 with five
                    // prefabs shows nothing.
                    if (value >= 0 && value < listEmojiPrefab.Count)
                    {
                        // Senders with no registered seat are ignored, here and in the chat branches.
                        if (mapUserPosition.ContainsKey(sender.Id))
                        {
                            GameObject emojiGameobject = Instantiate<GameObject>(listEmojiPrefab[value]);
                            emojiGameobject.transform.position = mapUserPosition[sender.Id].GetComponent<PlayerController>().img_avatar.transform.position;
                            emojiGameobject.transform.localScale = new Vector3(2, 2, 2);
                        }
                    }
                }
                else if (type == 1)//chat
                {
                    int index = value;
                    // Only the phrase index travels, so every client needs
                    // ChatConstantData.listContentChat in the same order.
                    if (index >= 0 && index < ChatConstantData.listContentChat.Count && mapUserPosition.ContainsKey(sender.Id))
                    {
                        GameObject prefabPlayer = mapUserPosition[sender.Id];
                        PlayerController playercontroller = prefabPlayer.GetComponent<PlayerController>();
                        string chatContent = ChatConstantData.listContentChat[index];
                        playercontroller.viewChatMsg(chatContent);
                    }
                }
                else if (type == 2)// emoji move
                {
                    int sendTo = dataChat.GetInt("sendto");
                    if (value >= 0 && value < listEmojiMoveOrefab.Count)
                    {
                        if (mapUserPosition.ContainsKey(sender.Id) && mapUserPosition.ContainsKey(sendTo))
                        {
                            GameObject emojiGameobject = Instantiate<GameObject>(listEmojiMoveOrefab[value]);
                            Vector3 posStart = mapUserPosition[sender.Id].GetComponent<PlayerController>().img_avatar.transform.position;
                            // Start and target both get z set to 0, so the flight runs in the z =
                            // 0 plane.
                            posStart.z = 0;
                            emojiGameobject.transform.position = posStart;
                            emojiGameobject.transform.localScale = new Vector3(2, 2, 2);

                            //find player destination
                            Vector3 posDes = mapUserPosition[sendTo].GetComponent<PlayerController>().img_avatar.transform.position;
                            posDes.z = 0;
                            EmojiMoveController emojoiMoveController = emojiGameobject.GetComponent<EmojiMoveController>();
                            emojoiMoveController.onMoveEmoji(posDes);
                        }
                    }
                }
                else if(type == 3)
                {
                    // Free text is recognised by value -1, and the shown text is the message body
                    // itself, not a list entry.
                    if(value == -1 && mapUserPosition.ContainsKey(sender.Id))
                    {
                        GameObject prefabPlayer = mapUserPosition[sender.Id];
                        PlayerController playercontroller = prefabPlayer.GetComponent<PlayerController>();
                        playercontroller.viewChatMsg(message);
                    }
                }
            }
        }        
    }
    private void OnExtensionResponse(BaseEvent evt)
    {
    }
    private void OnDestroy()
    {
        if (sfs != null)
        {
            sfs.RemoveEventListener(SFSEvent.PUBLIC_MESSAGE, onPublicMessage);
            sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }
    }
    public void onClickShowChat()
    {
        this.onChangeShowHideChatbox();
    }
    /// <summary>
    /// Any running slide is stopped first, then the box slides to the opposite position; isShow
    /// flips at once, before the slide finishes.
    /// </summary>
    private void onChangeShowHideChatbox()
    {
        if(animationMove != null)
        {
            StopCoroutine(animationMove);
        }

        if (isShow)
        {
            animationMove = animationMoveChatbox(posHideChat);
            StartCoroutine(animationMove);
            isShow = false;
        }
        else
        {
            animationMove = animationMoveChatbox(posShowChat);
            StartCoroutine(animationMove);
            isShow = true;
        }
    }
    /// <summary>
    /// The running slide is stopped before the isShow check, so calling this while a hide slide is
    /// still moving halts it where it is.
    /// </summary>
    private void onHideChatBox()
    {
        if (animationMove != null)
        {
            StopCoroutine(animationMove);
        }
        if (isShow)
        {
            animationMove = animationMoveChatbox(posHideChat);
            StartCoroutine(animationMove);
            isShow = false;
        }
    }
    /// <summary>
    /// Runs frames until about one second of deltaTime has accumulated, moving at most speedMove
    /// times deltaTime per frame; with speedMove 16, the 16-unit gap between the two x positions is
    /// covered in about that second, while slower speeds stop short when the loop ends.
    /// </summary>
    private IEnumerator animationMoveChatbox(Vector3 posDes)
    {
        float time = 0;
        while (time <= 1)
        {
            time += Time.deltaTime;
            Vector3 pos = Vector3.MoveTowards(this.transform.position, posDes, this.speedMove * Time.deltaTime);
            this.transform.position = pos;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Free text is shown on the local player first, then sent as type 3 with value -1 to the last
    /// joined room.
    /// </summary>
    public void OnChatSendMessage(string str)
    {
        PlayerController playercontroller = player.GetComponent<PlayerController>();
        playercontroller.viewChatMsg(str);

        SFSObject data = new SFSObject();
        data.PutInt("type",3);
        data.PutInt("value",-1);
        sfs.Send(new PublicMessageRequest(str,data, sfs.LastJoinedRoom));
        this.onHideChatBox();
    }
    public void onClickChatItem(int index)
    {
        if (index >= 0 && index < ChatConstantData.listContentChat.Count)
        {
            string chatItem = ChatConstantData.listContentChat[index];
            PlayerController playercontroller = player.GetComponent<PlayerController>();
            playercontroller.viewChatMsg(chatItem);

            SFSObject data = new SFSObject();
            data.PutInt("type", 1);
            // The phrase text goes in the message body, but receivers display it by looking up the
            // index.
            data.PutInt("value", index);
            sfs.Send(new PublicMessageRequest(chatItem, data, sfs.LastJoinedRoom));
            this.onHideChatBox();
        }
    }
    public void onClickEmoji(int index)
    {
        if(index >= 0 && index < listEmojiPrefab.Count)
        {
            SFSObject data = new SFSObject();
            data.PutInt("type", 0);
            data.PutInt("value", index);
            sfs.Send(new PublicMessageRequest("emoji", data, sfs.LastJoinedRoom));
            // Only the local user's latest emoji is kept: the previous one is destroyed before the
            // new one appears.
            if (emojiCurrent != null)
            {
                Destroy(emojiCurrent);
            }
            emojiCurrent = Instantiate<GameObject>(listEmojiPrefab[index]);
            emojiCurrent.transform.position = player.GetComponent<PlayerController>().img_avatar.transform.position;
            emojiCurrent.transform.localScale = new Vector3(2, 2, 2);
            this.onHideChatBox();
        }
    }
    public void onClickEmojiMove(int index)
    {
        if (index >= 0 && index < listEmojiMoveOrefab.Count)//send emoji with 2 user
        {
            // The target is whichever user UserInfo.Instance currently has selected.
            int userSendToId = UserInfo.Instance.IdSFSUserSelect;
            SFSObject data = new SFSObject();
            data.PutInt("type", 2);
            data.PutInt("value", index);
            data.PutInt("sendto", userSendToId);
            sfs.Send(new PublicMessageRequest("emojimove", data, sfs.LastJoinedRoom));
            // The message is sent even when the target has no local seat; in that case only the
            // local flight is skipped, and the selection popup still closes.
            if(mapUserPosition.ContainsKey(userSendToId))
            {
                GameObject emojiGameobject = Instantiate<GameObject>(listEmojiMoveOrefab[index]);
                Vector3 posStart = player.GetComponent<PlayerController>().img_avatar.transform.position;
                posStart.z = 0;
                emojiGameobject.transform.position = posStart;
                emojiGameobject.transform.localScale = new Vector3(2, 2, 2);

                //find player destination
                Vector3 posDes = mapUserPosition[userSendToId].GetComponent<PlayerController>().img_avatar.transform.position;
                posDes.z = 0;
                EmojiMoveController emojoiMoveController = emojiGameobject.GetComponent<EmojiMoveController>();
                emojoiMoveController.onMoveEmoji(posDes);
            }
            
            UserInfo.Instance.close();
        }
    }

    /// <summary>
    /// Converts the screen point to world space with Camera.main and checks for any 2D collider
    /// there, so a tap on a collider leaves the box alone and a tap on empty space hides it;
    /// counting hits needs only a one-slot buffer.
    /// </summary>
    private void processTouchOnDown(Vector2 posTouch)
    {
        Vector2 touchWorldPos = (Vector2)Camera.main.ScreenToWorldPoint(posTouch);
        Collider2D[] colls = new Collider2D[1];
        int numColls = Physics2D.OverlapPointNonAlloc(touchWorldPos, colls);
        if (numColls > 0)
        {
            //nothing for collider from click
        }
        else
        {
            this.onHideChatBox();
        }
    }

    private void changeLanguageText()
    {
        // The English text is the fallback when LanguageHelper has no entry.
        InputFieldPlaceHolder.text = LanguageHelper.GetText(LanguageHelper.ENTER_YOUR_TEXT, "Enter your text...");
    }
}
