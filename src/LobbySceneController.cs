using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbySceneController : MonoBehaviour
{
    private Sfs2X.SmartFox sfs;
    public Canvas canvasMain;

    public GameObject gameItemPrefab;
    public Transform listGameContentPanel;
    public GameObject scrollViewGameList;


    /********Main Information**************/

    public GameObject panelAvatar;
    public Image imageVipIcon;
    public Text textPlayerName;
    public GameObject notificationInbox;
    public GameObject notificationNewFreechip;
    public UnityEvent notifyBuddyEvent;

    /************Top Vip Results ***************/
    public GameObject buttonArrowUp;
    public GameObject buttonArrowDown;
    private bool _isArrowDown = false;
    private bool _isArrowUp = false;

    public GameObject topVipItemPrefabs;
    public Transform topVipContentPanel;
    public GameObject scrollViewTopVip;

    public GameObject panelLoading;

    public List<Sprite> avatarsSprite;
    public List<Sprite> vipIconSprites;

    public GameObject panelProfile;
    private PanelProfileScript profileController = null;

    public GameObject panelChangeName;
    public GameObject paneInbox;
    public GameObject popupError;
    public GameObject popupCommonPrefab;

    public GameObject panelDailyGift;
    public GameObject panelFreeChip;
    public GameObject popupNotEnoughMoney;
    public GameObject ingameNotifyPrefab;
    public GameObject chipFallPrefab;



    public GameObject bottomBar;
    public GameObject bottomBarNoShop;

    /*Global chat*/
    [Header("Global Chat")]
    public GameObject panelGlobalChat;
    public GameObject globalChatItem;
    public Transform globalChatMessageContent;
    public GameObject globalChatBlank;

    public InputField globalChatText;
    public Text InputFieldPlaceHolder;
    public Color nameColor;
    private Vector3 globalChatPos;
    private bool isGlobalChatOpen;




    public float interpolationPeriod = 10f;

    public GameObject btn_Fanpage;
    public GameObject btn_Group;
    public GameObject btn_Messenger;

    private float timeToUpdate = 0;

    string userMsg = "<color=#{0}>{1}</color>";

    void Awake()
    {
        if (PlayerPrefs.GetInt("SELRILIA.Music", -1) == -1)
        {
            PlayerPrefs.SetInt("SELRILIA.Music", ConstantData.SWITCH_ON);
        }

        if (PlayerPrefs.GetInt("SELRILIA.Music", ConstantData.SWITCH_ON) == ConstantData.SWITCH_ON)
        {
            LobbyManager.Instance.HasSound = true;
        }
        else
        {
            LobbyManager.Instance.HasSound = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            SceneManager.LoadScene("AwakeScene");
            return;
        }

        profileController = panelProfile.GetComponent<PanelProfileScript>();

        RegisterSFSEvent();
        GetDataInfo();

        if (ServerConnection.Instance.IsLastJoinedRoom)
        {
            ServerConnection.Instance.IsLastJoinedRoom = false;
            ShowLoading(true);
            AutoJLR();
        }
        else
        {
            joinRoomChat();
        }

        SetBottomBar();
        globalChatPos = panelGlobalChat.transform.position;
        globalChatText.onValidateInput = (string input, int charIndex, char addedChar) => { return OnValidateInput(input, addedChar); };
        globalChatText.onEndEdit.AddListener(OnSubmitText);
        SendGlobalChatHistory();

        changeLanguageText();
    }

    public void RegisterSFSEvent()
    {
        sfs.RemoveAllEventListeners();

        sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_GROUP_SUBSCRIBE, new Sfs2X.Core.EventListenerDelegate(HandleResponseEvent));
        sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_GROUP_SUBSCRIBE_ERROR, new Sfs2X.Core.EventListenerDelegate(HandleResponseEvent));
        sfs.AddEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, new Sfs2X.Core.EventListenerDelegate(HandleResponseEvent));
        sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_JOIN, new Sfs2X.Core.EventListenerDelegate(HandleResponseEvent));

        //Chat
        sfs.AddEventListener(Sfs2X.Core.SFSEvent.PUBLIC_MESSAGE, new Sfs2X.Core.EventListenerDelegate(HandleResponseEvent));

        ServerConnection.Instance.AddConnectionListener();

        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_REWARDS, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_BUDDY_MESSAGE, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_BUDDY_NEW_REQUEST, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_NOTIFY_NO_INTERNET_CONNECTION, OnGUINoInternetConnection);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_ISMAU, OnGUINotify);
        GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_VIP, OnGUINotify);

    }

    void OnDisable()
    {
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_REWARDS, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_BUDDY_MESSAGE, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_BUDDY_NEW_REQUEST, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_NOTIFY_NO_INTERNET_CONNECTION, OnGUINoInternetConnection);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_ISMAU, OnGUINotify);
        GUIManager.Instance.RemoveGUIEventListener(GUIEvent.GUI_USER_VARIABLE_UPDATE_VIP, OnGUINotify);
    }

    void OnGUINoInternetConnection(string guiEventType, System.Object value)
    {
        if (guiEventType.Equals(GUIEvent.GUI_NOTIFY_NO_INTERNET_CONNECTION))
        {
            GameObject obj = Instantiate(popupError);

            string message = "There is no Internet connection";
            obj.GetComponent<PopupErrorScript>().SetTitle("ERROR");
            obj.GetComponent<PopupErrorScript>().SetMessage(message);

            obj.transform.SetAsLastSibling();
            obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
            {
                //load login scene
                SceneLoader.LoadScene("LoginScene");
            });
            obj.transform.SetParent(canvasMain.transform, false);
        }
    }

    void OnGUINotify(string guiEventType, System.Object value)
    {
        if (guiEventType.Equals(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX))
        {
            UpdateInboxNumber();
        }
        else if (guiEventType.Equals(GUIEvent.GUI_USER_VARIABLE_UPDATE_REWARDS))
        {
            //Thay Icon Qua Tang mien phi
            UpdateFreeChipNumber();
        }
        else if (guiEventType.Equals(GUIEvent.GUI_USER_VARIABLE_UPDATE_VIP))
        {
            int vip = (int)value;
            UpdateGUIVIP(vip);
        }
        else if (guiEventType.Equals(GUIEvent.GUI_BUDDY_NEW_REQUEST) || guiEventType.Equals(GUIEvent.GUI_BUDDY_MESSAGE))
        {
            UpdateNotifyBuddy();
        }
        else if (guiEventType.Equals(GUIEvent.GUI_USER_VARIABLE_UPDATE_ISMAU))
        {
            SetBottomBar();
        }
    }


    void UpdateGUIVIP(int vip)
    {
        if (imageVipIcon != null)
        {
            OnLoadVipIcon(ServerConnection.Instance.GetUserVip(), imageVipIcon);
        }

        if (profileController.imageVipIcon != null)
        {
            OnLoadVipIcon(ServerConnection.Instance.GetUserVip(), profileController.imageVipIcon);
        }

    }

    void UpdateNotifyBuddy()
    {
        notifyBuddyEvent.Invoke();
    }

    public void GetDataInfo()
    {

        SFSObject obj = new SFSObject();
        if (LobbyManager.Instance.UserProfile == null)
        {
            obj.PutUtfString("ClientIP", PlayerPrefs.GetString("SELRILIA.UserIP"));
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.GET_PROFILE_CMD, obj));
        }
        else
        {
            StartCoroutine(InitUserProfile());
        }

        if (LobbyManager.Instance.Games.Count == 0)
        {
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.GET_LISTGAME, obj));
        }
        else
        {
            for (int i = 0; i < LobbyManager.Instance.Games.Count; i++)
            {
                InitGameItem(LobbyManager.Instance.Games[i]);
            }
        }

        //Lay danh sach top Vip
        if (LobbyManager.Instance.TopVipItems.Count == 0)
        {
            if (!LobbyManager.Instance.UserConfig.vipUrl.Equals(string.Empty))
            {

            }
            else
            {
                sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_TOP_VIP, obj));
            }
        }
        else
        {
            for (int i = 0; i < LobbyManager.Instance.TopVipItems.Count; i++)
            {
                TopVipEntity item = LobbyManager.Instance.TopVipItems[i];

                GameObject itemObj = Instantiate(topVipItemPrefabs);
                TopVipItemScript itemController = itemObj.GetComponent<TopVipItemScript>();
                itemController.SetTopText(i);
                itemController.panelAvatar.GetComponent<AvatarScript>().LoadAvatar(item.avatar, item.avatarType);
                itemController.textMoney.text = TextUtils.FormatMoneyWithAbbreviateNumber(item.money);
                itemController.textName.text = TextUtils.FormatName(item.playerName, 17);
                itemObj.transform.SetParent(topVipContentPanel, false);
            }
        }

        GetMail();

        paneInbox.GetComponent<MailScript>().SetOnReceiveCallback(delegate (int safeId)
        {
            SFSObject tobject = new SFSObject();
            tobject.PutInt("safeId", safeId);
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_SAFE_RECEIVE, tobject));
        });

        if (LobbyManager.Instance.IsHasUserInfo() && ServerConnection.Instance.IsFreeChangeName() && !LobbyManager.Instance.IsShowChangeName && ServerConnection.Instance.GetUserVip() <= LobbyManager.Instance.UserConfig.user_vip_change_name)
        {
            panelChangeName.SetActive(true);
            panelChangeName.transform.localPosition = Vector3.zero;
            panelChangeName.GetComponent<PanelChangeNameScript>().SetChangeNameCallback(delegate (string name)
            {
                SFSObject tobject = new SFSObject();
                tobject.PutUtfString("name", name);
                sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_CHANGE_NAME, tobject));
            });
            LobbyManager.Instance.IsShowChangeName = true;
        }

        if (LobbyManager.Instance.IsNewBuddyNotice)
        {
            UpdateNotifyBuddy();
        }
    }

    IEnumerator InitUserProfile()
    {
        GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_MONEY, LobbyManager.Instance.UserProfile.money);
        UpdateInboxNumber();

        UpdateFreeChipNumber();
        OnLoadName(TextUtils.FormatName(LobbyManager.Instance.UserProfile.fullName, 15), textPlayerName);
        panelAvatar.GetComponent<AvatarScript>().LoadAvatar(LobbyManager.Instance.UserProfile.avatar, LobbyManager.Instance.UserProfile.avatarType);



        OnLoadVipIcon(ServerConnection.Instance.GetUserVip(), imageVipIcon);

        profileController.SetAvatarList(avatarsSprite, LobbyManager.Instance.UserProfile.avatarType);
        profileController.SetAvatar(LobbyManager.Instance.UserProfile.avatar, LobbyManager.Instance.UserProfile.avatarType);
        profileController.SetName(LobbyManager.Instance.UserProfile.fullName);
        profileController.SetID(LobbyManager.Instance.UserProfile.userId);
        profileController.SetOnSelectedCallback(delegate (int idx)
        {
            profileController.panelAvatar.GetComponent<AvatarScript>().SetAvatarBySprite(avatarsSprite[idx]);
        });

        OnLoadVipIcon(ServerConnection.Instance.GetUserVip(), profileController.imageVipIcon);

        // The banner's address names the user, so it is asked for once the profile is in.
        int needRequestBn = PlayerPrefs.GetInt("TVP.NeedRequestBn");
        if (needRequestBn == 1)
        {
            RequestBanner();
        }

        profileController.SetOnChangeAvatar(delegate (int idx)
        {
            SFSObject obj = new SFSObject();
            obj.PutInt(UserDef.USER_AVATAR_TYPE_VARIABLE, idx);
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_CHANGE_AVATAR, obj));
        });
        profileController.SetOnChangeName(delegate (string name)
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("name", name);
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_CHANGE_NAME, obj));
        });
        yield return new WaitForFixedUpdate();
    }

    public void GetMail()
    {
        SFSObject obj = new SFSObject();
        sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_SAFE_GET_FROM_FRIEND, obj));
    }

    private void AutoJLR()
    {
        SFSObject obj = new SFSObject();
        sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_ROOM_AUTO_JOIN_LAST_ROOM, obj));
    }

    private void joinRoomChat()
    {
        if (sfs.RoomManager.ContainsRoom("chat_default"))
        {
            sfs.Send(new Sfs2X.Requests.JoinRoomRequest("chat_default"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }

        if (_isArrowDown)
        {
            ScrollDown();
        }
        else if (_isArrowUp)
        {
            ScrollUp();

        }
    }

    public void HandleResponseEvent(Sfs2X.Core.BaseEvent evt)
    {
        string cmd = evt.Type;

        if (string.IsNullOrEmpty(cmd))
        {
            return;
        }

        if (cmd.Equals(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE))
        {
            OnExtensionResponse(evt);
        }
        else if (cmd.Equals(Sfs2X.Core.SFSEvent.ROOM_JOIN))
        {
            OnRoomJoin(evt);
        }
        else if (cmd.Equals(Sfs2X.Core.SFSEvent.PUBLIC_MESSAGE))
        {
            OnPublicMessage(evt);
        }

    }

    public void OpenCloseGlobalChat()
    {
        if (!isGlobalChatOpen)
        {
            StartCoroutine(MovePanelHelper.Instance.MoveLocalTransformToPos(panelGlobalChat, new Vector3(0, panelGlobalChat.GetComponent<RectTransform>().anchoredPosition.y, 0)));
            isGlobalChatOpen = true;
            globalChatBlank.SetActive(true);
        }
        else
        {
            StartCoroutine(MovePanelHelper.Instance.MoveToPos(panelGlobalChat, globalChatPos));
            isGlobalChatOpen = false;
            globalChatBlank.SetActive(false);
        }
    }

    public void OnSubmitText(string arg0)
    {
        if (string.IsNullOrEmpty(arg0) || sfs.LastJoinedRoom == null)
        {
            return;
        }
        sfs.Send(new Sfs2X.Requests.PublicMessageRequest(arg0, new SFSObject(), sfs.LastJoinedRoom));
        globalChatText.text = string.Empty;
        Debug.Log(globalChatText.text);
    }

    void SendGlobalChatHistory()
    {
        SFSObject obj = new SFSObject();
        sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_GET_GLOBAL_CHAT_HISTORY, obj));
    }

    void OnGlobalChatHistory(SFSObject dataObject)
    {
        int error = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error == 0)
        {
            SFSObject _data = (SFSObject)dataObject.GetSFSObject("data");
            SFSArray list = (SFSArray)_data.GetSFSArray("chat_history");
            if (list != null)
            {
                for (int i = 0; i < list.Size(); i++)
                {
                    ISFSObject obj = list.GetSFSObject(i);

                    int userId = obj.GetInt("userId");
                    string mess = obj.GetUtfString("message");
                    string fullName = obj.GetUtfString("fullName");


                    OnAddPublicMessage(fullName, userId, mess);
                }
            }
        }
    }

    void OnAddPublicMessage(string fullName, int userId, string message)
    {
        GameObject messageItem = Instantiate(globalChatItem);
        messageItem.transform.SetParent(globalChatMessageContent, false);
        message = string.Format(userMsg, ColorUtility.ToHtmlStringRGBA(nameColor), fullName) + ":\r\n"
            + message;
        messageItem.GetComponent<MessageItemScript>().textMessage.text = message;



        MessageItemScript controller = messageItem.GetComponent<MessageItemScript>();

        if (ServerConnection.Instance.GetUserID() != userId)
        {
            controller.gameObjMessage.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
        }
        else
        {
            controller.gameObjMessage.GetComponent<RectTransform>().pivot = new Vector2(1, 0);
            controller.textMessage.color = Color.white;
            controller.gameObjMessage.GetComponent<Image>().color = new Color32(14, 127, 254, 255);
        }
    }

    void OnPublicMessage(BaseEvent evt)
    {
        string message = evt.Params["message"] as string;
        User sender = evt.Params["sender"] as User;
        string fullName = sender.GetVariable("fullName").GetStringValue();
        // add to message list
        GameObject messageItem = Instantiate(globalChatItem);
        messageItem.transform.SetParent(globalChatMessageContent, false);

        message = string.Format(userMsg, ColorUtility.ToHtmlStringRGBA(nameColor), fullName) + ":\r\n"
            + message;
        messageItem.GetComponent<MessageItemScript>().textMessage.text = message;

        MessageItemScript controller = messageItem.GetComponent<MessageItemScript>();

        if (!sender.IsItMe)
        {
            controller.gameObjMessage.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
        }
        else
        {
            controller.gameObjMessage.GetComponent<RectTransform>().pivot = new Vector2(1, 0);
            controller.textMessage.color = Color.white;
            controller.gameObjMessage.GetComponent<Image>().color = new Color32(14, 127, 254, 255);
        }
    }

    char OnValidateInput(string input, char charToValidate)
    {
        if (input.Length < 100)
        {
            return charToValidate;
        }
        else
        {
            return '\0';
        }
    }

    IEnumerator TEST(GameObject item)
    {
        yield return new WaitForEndOfFrame();
        RectTransform itemRect = item.GetComponent<RectTransform>();
        {
            if (itemRect.sizeDelta.x >= 300)
            {
                item.GetComponent<HorizontalLayoutGroup>().childControlWidth = false;
                item.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta
                    .Set(300, item.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);
            }
        }
    }

    private void OnRoomGroupSubcribe(BaseEvent evt)
    {

    }

    public void OnRoomJoin(BaseEvent evt)
    {
        Sfs2X.Entities.Room joinedRoom = (Sfs2X.Entities.Room)evt.Params["room"];

        if (joinedRoom.IsGame)
        {
            sfs.RemoveAllEventListeners();
            string scene = LobbyManager.Instance.GetSceneGame(joinedRoom.GroupId);

            if (!string.IsNullOrEmpty(scene))
            {
                SceneLoader.LoadScene(scene);
            }
        }
    }

    private void OnRoomGroupSubcribeError(BaseEvent evt)
    {

    }

    private void OnInvationResponse(BaseEvent evt)
    {

    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        String cmdName = (string)evt.Params["cmd"];
        SFSObject dataObject = ((SFSObject)evt.Params["params"]);

        if (cmdName.Equals(ConstantData.GET_LISTGAME))
        {
            ShowListGame(dataObject);
        }
        else if (cmdName.Equals(ConstantData.GET_PROFILE_CMD))
        {
            UpdateUserProfile(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_ROOM_AUTO_JOIN))
        {
            AutoJoinRoom(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_ROOM_GROUP_SUBSCRIBE))
        {
            OnExtRoomGroupSubcribe(dataObject);
        }

        else if (cmdName.Equals(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE))
        {
            OnExtRoomGroupUnSubcribe(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_TOP_VIP))
        {
            OnExtTopVipResponse(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_CHANGE_AVATAR))
        {
            OnExtChangeAvatarResponse(dataObject);
        }

        else if (cmdName.Equals(ConstantData.EXT_CHANGE_NAME))
        {
            OnExtChangeNameResponse(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_SAFE_GET_FROM_FRIEND))
        {
            OnExtGetSafeFromFriend(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_SAFE_RECEIVE))
        {
            OnExtSafeReceive(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_AUTO_UPDATE_MONEY))
        {
            OnExtAutoUpdateMoney(dataObject);
        }
        else if (cmdName.Equals(ConstantData.CMD_RECEIVE_DAILY_GIFT))
        {
            panelDailyGift.GetComponent<DailyLoginMain>().onExtensionResponse(evt);
            panelFreeChip.transform.Find("PanelDailyReward").Find("ButtonGetDailyLogin").GetComponent<Image>().color = Color.gray;
        }
        else if (cmdName.Equals(ConstantData.EXT_AUTO_BONUS_NEW_ACC))
        {
            OnExtAutoBonusNewAcc(dataObject);
        }
        else if (cmdName.Equals(ConstantData.EXT_AUTO_NOTIFY_INGAME))
        {
            OnExtAutoNotifyIngame(dataObject);
        }
        else if (cmdName == ConstantData.CMD_FREE_CHIP_INFO ||
            cmdName == ConstantData.CMD_RECEIVE_FREE_CHIP ||
            cmdName == ConstantData.CMD_RECEIVE_GIFT_CODE ||
            cmdName.Equals(ConstantData.CMD_DAILY_LOGIN_INFO))
        {
            panelFreeChip.GetComponent<FreeChipMain>().onExtensionResponse(evt);
            panelDailyGift.GetComponent<DailyLoginMain>().onExtensionResponse(evt);
        }
        else if (cmdName == ConstantData.EXT_ROOM_AUTO_JOIN_LAST_ROOM)
        {
            OnExtAutoJoinLastRoom(dataObject);
        }
        else if (cmdName == ConstantData.EXT_GET_GLOBAL_CHAT_HISTORY)
        {
            OnGlobalChatHistory(dataObject);
        }
        else if (cmdName == ConstantData.EXT_BOMMAU_GET_ENABLE_CHANEL)
        {
            OnExtBomMauChanel(dataObject);
        }
    }

    // Each channel: id, category, display name and the amounts of its items.
    void OnExtBomMauChanel(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            ISFSArray chanels = dataObject.GetSFSObject("data").GetSFSArray("chanels");
            for (int i = 0; i < chanels.Size(); i++)
            {
                ISFSObject chanel = chanels.GetSFSObject(i);
                int id = chanel.GetInt("id");
                LobbyManager.Instance.SetBomMauChanelInfo(id, chanel.GetUtfString("cate"), chanel.GetUtfString("name"));
                foreach (long amount in chanel.GetLongArray("amounts"))
                {
                    BomMauItemEntity item = new BomMauItemEntity();
                    item.amount = amount;
                    LobbyManager.Instance.AddBomMauChanelInfoData(id, item);
                }
            }
            SetBottomBar();
        }
    }

    void OnExtAutoJoinLastRoom(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code != 0)
        {
            ShowLoading(false);
            joinRoomChat();
        }
    }

    void OnExtAutoNotifyIngame(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            if (data != null && data.ContainsKey("content"))
            {
                string content = data.GetUtfString("content");
                ShowNotify(content);
            }
        }
    }

    void ShowNotify(string content)
    {
        GameObject ingameNotifyObj = Instantiate(ingameNotifyPrefab);
        ingameNotifyObj.GetComponent<IngameNotifyController>().Show(content, 1);
        ingameNotifyObj.transform.SetParent(canvasMain.transform, false);
    }

    void OnExtAutoBonusNewAcc(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            if (data != null && data.ContainsKey("moneyBonus"))
            {
                ShowChipFall(Vector3.zero);
                long moneyBonus = data.GetLong("moneyBonus");
                GameObject gameObj = Instantiate(popupError);

                string message = LanguageHelper.GetText(LanguageHelper.DAILY_LOGIN_RECEIVE_SUCCESS, "You have received {0} chips");
                message = string.Format(message, TextUtils.FormatMoney(moneyBonus));

                gameObj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                gameObj.GetComponent<PopupErrorScript>().SetMessage(message);
                gameObj.transform.SetAsLastSibling();
                gameObj.transform.SetParent(canvasMain.transform, false);
            }
        }
    }

    void OnExtAutoUpdateMoney(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");

            if (data != null && data.ContainsKey(UserDef.USER_MONEY_VARIABLE))
            {
            }
        }
    }

    void ShowListGame(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            SFSArray listGames = (SFSArray)data.GetSFSArray("games");

            if (listGames != null)
            {
                for (int i = 0; i < listGames.Size(); i++)
                {
                    InitGameItem(listGames.GetUtfString(i));
                }
            }
        }
    }

    void InitGameItem(string gameName)
    {
        if (!String.IsNullOrEmpty(gameName))
        {
            GameObject gameItem = Instantiate(gameItemPrefab);
            GetComponent<GameItemController>().SetGameItem(gameName, gameItem.GetComponent<GameItemScript>().imageBackground, gameItem.GetComponent<GameItemScript>().imageGameName);
            if (LobbyManager.Instance.IsGameHighlight(gameName))
            {
                gameItem.GetComponent<GameItemScript>().SetHasHighligh(true);
            }
            gameItem.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickSubcribeRoomGroup(gameName);
            });
            gameItem.transform.SetParent(listGameContentPanel, false);
        }
    }

    public void callserver()
    {

    }
    void UpdateUserProfile(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");


            UserProfileEntity userProfile = new UserProfileEntity();

            if (data.ContainsKey(UserDef.USER_ID_VARIABLE))
            {
                userProfile.userId = data.GetInt(UserDef.USER_ID_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_AVATAR_VARIABLE))
            {
                userProfile.avatar = data.GetUtfString(UserDef.USER_AVATAR_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_AVATAR_TYPE_VARIABLE))
            {
                userProfile.avatarType = data.GetInt(UserDef.USER_AVATAR_TYPE_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_VIP_VARIABLE))
            {
                userProfile.vip = data.GetInt(UserDef.USER_VIP_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE))
            {
                userProfile.isFreeUpdateName = data.GetBool(UserDef.USER_IS_FREE_UPDATE_NAME_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_FULL_NAME_VARIABLE))
            {
                userProfile.fullName = data.GetUtfString(UserDef.USER_FULL_NAME_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_MONEY_VARIABLE))
            {
                userProfile.money = data.GetLong(UserDef.USER_MONEY_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_VIP_POINT_VARIABLE))
            {
                userProfile.vipPoint = data.GetLong(UserDef.USER_VIP_POINT_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_NEXT_POINT_VARIABLE))
            {
                userProfile.nextPoint = data.GetLong(UserDef.USER_NEXT_POINT_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_REWARDS_NUMBER_VARIABLE))
            {
                userProfile.rewardsNumber = data.GetInt(UserDef.USER_REWARDS_NUMBER_VARIABLE);
            }

            if (data.ContainsKey(UserDef.USER_INBOX_NUMBER_VARIABLE))
            {
                userProfile.inboxNumber = data.GetInt(UserDef.USER_INBOX_NUMBER_VARIABLE);
            }


            LobbyManager.Instance.UserProfile = userProfile;

            StartCoroutine(InitUserProfile());

            // Once a sign-in: the shop channels, the push tags and the login log.
            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_BOMMAU_GET_ENABLE_CHANEL, new SFSObject()));
            if (OneSignalController.Intance)
                OneSignalController.Intance.sendTagOneSignal(userProfile);
            if (LogServerManager.Instance)
                LogServerManager.Instance.onSendLogLogin(userProfile.userId.ToString());

        }
    }

    public void UpdateFreeChipNumber()
    {
        int totalRewards = ServerConnection.Instance.GetRewardNumber();
        if (bottomBar.activeSelf)
        {
            if (totalRewards > 0)
            {
                bottomBar.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").gameObject.SetActive(true);
                bottomBar.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").Find("TextNumber").GetComponent<Text>().text = "" + totalRewards;
            }
            else
            {
                bottomBar.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").gameObject.SetActive(false);
                bottomBar.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").Find("TextNumber").GetComponent<Text>().text = "";
            }
        }
        else if (bottomBarNoShop.activeSelf)
        {
            if (totalRewards > 0)
            {
                bottomBarNoShop.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").gameObject.SetActive(true);
                bottomBarNoShop.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").Find("TextNumber").GetComponent<Text>().text = "" + totalRewards;
            }
            else
            {
                bottomBarNoShop.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").gameObject.SetActive(false);
                bottomBarNoShop.transform.Find("ButtonFreeChip").Find("NotificationFreeChip").Find("TextNumber").GetComponent<Text>().text = "";
            }
        }
    }

    public void UpdateInboxNumber()
    {
        int totalInbox = ServerConnection.Instance.GetInboxNumber();
        if (bottomBar.activeSelf)
        {
            if (totalInbox > 0)
            {
                bottomBar.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").gameObject.SetActive(true);
                bottomBar.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").Find("TextNumber").GetComponent<Text>().text = "" + totalInbox;
            }
            else
            {
                bottomBar.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").gameObject.SetActive(false);
                bottomBar.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").Find("TextNumber").GetComponent<Text>().text = "";
            }
        }
        else if (bottomBarNoShop.activeSelf)
        {
            if (totalInbox > 0)
            {
                bottomBarNoShop.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").gameObject.SetActive(true);
                bottomBarNoShop.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").Find("TextNumber").GetComponent<Text>().text = "" + totalInbox;
            }
            else
            {
                bottomBarNoShop.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").gameObject.SetActive(false);
                bottomBarNoShop.transform.Find("ButtonParentInbox").Find("ButtonInbox").Find("NotificationInbox").Find("TextNumber").GetComponent<Text>().text = "";
            }
        }
    }

    private void AutoJoinRoom(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {

        }
        else if (error_code == 20)
        {
            SFSObject _data = (SFSObject)dataObject.GetSFSObject("data");
            if (_data != null)
            {
                if (_data.ContainsKey("groupId"))
                {
                    string groupId = _data.GetUtfString("groupId");
                    if (LobbyManager.Instance.IsGameAutoJr(groupId))
                    {
                        if (sfs != null)
                        {
                            ISFSObject request = new SFSObject();
                            request.PutUtfString("groupId", groupId);
                            sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_ROOM_GROUP_UNSUBSCRIBE, request));
                        }
                        if (ServerConnection.Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.auto_level)
                        {

                            GameObject gameObj = Instantiate(popupCommonPrefab);
                            gameObj.GetComponent<PopupCommonScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.BUY_CHIP_TO_CONTINUE, "Buy chip to continue"));
                            gameObj.GetComponent<PopupCommonScript>().SetNegativeLabel(LanguageHelper.GetText(LanguageHelper.FREE_CHIP, "Free chip"));
                            gameObj.GetComponent<PopupCommonScript>().SetPositiveLabel(LanguageHelper.GetText(LanguageHelper.BUY_CHIP, "Buy chip"));
                            gameObj.GetComponent<PopupCommonScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                            gameObj.GetComponent<PopupCommonScript>().SetEventCallback(delegate (PopupCommonScript.EventType evtType)
                            {
                                switch (evtType)
                                {
                                    case PopupCommonScript.EventType.NEGATIVE:
                                        panelFreeChip.GetComponent<FreeChipMain>().open();
                                        Destroy(gameObj);
                                        break;
                                    case PopupCommonScript.EventType.POSITIVE:
                                        OpenBomMau();
                                        Destroy(gameObj);
                                        break;
                                }
                            });
                            gameObj.transform.SetParent(canvasMain.transform, false);
                        }
                        else
                        {
                            GameObject obj = Instantiate(popupError);
                            string message = "Get more chips to continue";
                            obj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                            obj.GetComponent<PopupErrorScript>().SetMessage(message);
                            obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
                            {
                                panelFreeChip.GetComponent<FreeChipMain>().open();
                            });

                            obj.transform.SetAsLastSibling();
                            obj.transform.SetParent(canvasMain.transform, false);
                        }

                    }
                    else
                    {
                        ShowLoading(false);
                        SceneLoader.LoadScene("HiloLobbyScene");
                    }

                }
                else
                {
                    ShowLoading(false);
                    SceneLoader.LoadScene("HiloLobbyScene");
                }
            }
            else
            {
                ShowLoading(false);
                SceneLoader.LoadScene("HiloLobbyScene");
            }
        }
        else
        {
            ShowLoading(false);
            GameObject obj = Instantiate(popupError);
            obj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            obj.GetComponent<PopupErrorScript>().SetMessage(
                LanguageHelper.GetErrText(error_code, dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG)));
            obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
            {
                SceneLoader.LoadScene("HiloLobbyScene");
            });

            obj.transform.SetParent(canvasMain.transform, false);
        }
    }

    private void OnExtRoomGroupSubcribe(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            string groupId = data.GetUtfString("groupId");

            HandleSubcribeSuccess(groupId);
        }
        else
        {
            ShowLoading(false);
            GameObject obj = Instantiate(popupError);
            obj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            obj.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(error_code, dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG)));
            obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
            {

            });
            obj.transform.SetParent(canvasMain.transform, false);
        }
    }

    private void OnExtRoomGroupUnSubcribe(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            ShowLoading(false);
        }
    }

    private void OnExtTopVipResponse(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            SFSArray listVIPs = (SFSArray)data.GetSFSArray("lVip");

            if (listVIPs != null)
            {
                for (int i = 0; i < listVIPs.Size(); i++)
                {
                    ISFSObject item = listVIPs.GetSFSObject(i);

                    GameObject itemObj = Instantiate(topVipItemPrefabs);
                    TopVipItemScript itemController = itemObj.GetComponent<TopVipItemScript>();


                    int avatarType = item.GetInt("avatarType");
                    string avatar = item.GetUtfString("avatar");
                    string name = item.GetUtfString("fullName");

                    long money = item.GetLong("money");

                    itemController.SetTopText(i);
                    itemController.panelAvatar.GetComponent<AvatarScript>().LoadAvatar(avatar, avatarType);
                    itemController.textMoney.text = TextUtils.FormatMoneyWithAbbreviateNumber(money);
                    itemController.textName.text = TextUtils.FormatName(name, 17);
                    itemObj.transform.SetParent(topVipContentPanel, false);
                }
            }
        }
    }

    private void OnExtChangeAvatarResponse(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            int avatarType = data.GetInt("avatarType");
            string avatar = data.GetUtfString("avatar");
            //load UI
            panelAvatar.GetComponent<AvatarScript>().LoadAvatar(avatar, avatarType);
        }
    }

    private void OnExtChangeNameResponse(SFSObject dataObject)
    {

        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            string name = data.GetUtfString("name");
            //load UI

            OnLoadName(TextUtils.FormatName(name, 15), textPlayerName);

            profileController.SetName(name);
            profileController.SetNoticeChangeName(ServerConnection.Instance.IsFreeChangeName());

            LobbyManager.Instance.UserProfile.fullName = name;
        }
        else
        {
            GameObject obj = Instantiate(popupError);
            obj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
            obj.GetComponent<PopupErrorScript>().SetMessage(
                LanguageHelper.GetErrText(error_code, dataObject.GetUtfString(ConstantData.EXT_ERROR_MSG)));
            obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
            {
                panelChangeName.SetActive(true);
            });

            obj.transform.SetParent(canvasMain.transform, false);

        }
    }

    private void OnExtGetSafeFromFriend(SFSObject dataObject)
    {

        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");

            List<MailEntity> listSafe = new List<MailEntity>();
            List<MailEntity> listRead = new List<MailEntity>();

            if (data != null)
            {
                if (data.ContainsKey("listSafe"))
                {
                    ISFSArray listSafeFrom = data.GetSFSArray("listSafe");

                    for (int i = 0; i < listSafeFrom.Size(); i++)
                    {
                        listSafe.Add(MailEntity.Create(listSafeFrom.GetSFSObject(i)));
                    }
                }

                if (data.ContainsKey("listReadedInbox"))
                {
                    ISFSArray listReadInbox = data.GetSFSArray("listReadedInbox");

                    for (int i = 0; i < listReadInbox.Size(); i++)
                    {
                        listRead.Add(MailEntity.Create(listReadInbox.GetSFSObject(i)));
                    }
                }
            }

            if (paneInbox != null)
            {
                paneInbox.GetComponent<MailScript>().SetData(listSafe, listRead);
                //Neu la lan dau nhan qua tu SAFE
                foreach (MailEntity item in listSafe)
                {
                    if (item.money > 0)
                    {
                        if (LobbyManager.Instance.IsFistAutoOpenInbox)
                        {
                            if (LobbyManager.Instance.UserConfig.is_auto_inbox)
                            {
                                paneInbox.GetComponent<BasePanelTransition>().TogglePanel();
                                LobbyManager.Instance.IsFistAutoOpenInbox = false;
                                break;
                            }
                        }
                    }
                }
            }
            //call GUINOtify => No. Safe
            GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_USER_VARIABLE_UPDATE_INBOX, listSafe.Count);
        }
    }

    private void OnExtSafeReceive(SFSObject dataObject)
    {
        int error_code = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);

        if (error_code == 0)
        {
            SFSObject data = (SFSObject)dataObject.GetSFSObject("data");
            if (data != null && data.ContainsKey("moneySafe"))
            {
                ShowChipFall(Vector3.zero);
                GetMail();
                GameObject obj = Instantiate(popupError);
                string message = LanguageHelper.GetText(LanguageHelper.DAILY_LOGIN_RECEIVE_SUCCESS, "You have received {0} chips");
                message = string.Format(message, TextUtils.FormatMoney(data.GetLong("moneySafe")));
                obj.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
                obj.GetComponent<PopupErrorScript>().SetMessage(message);
                obj.GetComponent<PopupErrorScript>().SetOnCallback(delegate ()
                {
                    paneInbox.GetComponent<MailScript>().buttonReceive.interactable = false;
                });
                obj.transform.SetParent(canvasMain.transform, false);


            }
        }
    }

    void HandleSubcribeSuccess(string groupId)
    {
        if (LobbyManager.Instance.InitGame(groupId))
        {
            string scene = LobbyManager.Instance.GetSceneGame(groupId);
            string sceneLobby = LobbyManager.Instance.GetSceneGameLobby(groupId);

            if (string.IsNullOrEmpty(sceneLobby))
            {
                return;
            }

            if (!string.IsNullOrEmpty(scene))
            {
                if (LobbyManager.Instance.IsGameAutoJr(groupId))
                {
                    ISFSObject request = new SFSObject();
                    sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_ROOM_AUTO_JOIN, request));
                }
                else if (ServerConnection.Instance.GetUserVip() <= LobbyManager.Instance.UserConfig.user_vip_autojr)
                {
                    ISFSObject request = new SFSObject();
                    sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_ROOM_AUTO_JOIN, request));
                }
                else
                {
                    SceneLoader.LoadScene(sceneLobby);
                }
            }
            else
            {
                SceneLoader.LoadScene(sceneLobby);
            }

        }
    }

    public void OnClickSubcribeRoomGroup(string groupId)
    {
        ShowLoading(true);
        ISFSObject request = new SFSObject();
        request.PutUtfString("groupId", groupId);
        sfs.Send(new Sfs2X.Requests.ExtensionRequest(ConstantData.EXT_ROOM_GROUP_SUBSCRIBE, request));
    }

    public void ShowLoading(bool isShow)
    {
        if (panelLoading != null)
        {
            panelLoading.transform.SetAsLastSibling();
            panelLoading.GetComponent<LoadingController>().ShowLoading(isShow);
        }
    }


    IEnumerator LoadScene(string scene)
    {
        ShowLoading(false);
        yield return new WaitForSecondsRealtime(0.1f);

        SceneLoader.LoadScene(scene);
    }

    public void OnTopVipItemClicked()
    {

    }

    bool IsShowButtonArrow()
    {
        return listGameContentPanel.childCount > 4 ? true : false;
    }

    public void ToogleShowHideButtonArrow()
    {
        if (IsShowButtonArrow())
        {
            if (scrollViewGameList.GetComponent<ScrollRect>().verticalNormalizedPosition < 0.99)
            {
                buttonArrowUp.gameObject.SetActive(true);
            }
            else
            {
                buttonArrowUp.gameObject.SetActive(false);
            }

            if (scrollViewGameList.GetComponent<ScrollRect>().verticalNormalizedPosition > 0.1)
            {
                buttonArrowDown.gameObject.SetActive(true);
            }
            else
            {
                buttonArrowDown.gameObject.SetActive(false);
            }
        }
    }

    public void OnButtonSafeClicked()
    {
        LobbyManager.Instance.SetPreviousScene(SceneManager.GetActiveScene().name);
        SceneLoader.LoadScene("SafeScene");
    }

    public void OnButtonFriendClicked()
    {
        LobbyManager.Instance.SetPreviousScene(SceneManager.GetActiveScene().name);
        SceneLoader.LoadScene("BuddyScene");
    }

    public void OpenBomMau()
    {
        int numBomMau = LobbyManager.Instance.BomMauChanelInfos.Count;
        if (!ServerConnection.Instance.GetIsMau() || numBomMau == 0)
        {
            panelFreeChip.GetComponent<FreeChipMain>().open();
        }
        else
        {
            LobbyManager.Instance.SetPreviousScene(SceneManager.GetActiveScene().name);
            SceneLoader.LoadScene("BomMauScene");
        }
    }


    IEnumerator DownloadAvatar(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;

        // A failed download keeps the avatar shown before it.
        if (string.IsNullOrEmpty(www.error))
        {
            image.sprite = Sprite.Create(www.texture,
                    new Rect(0, 0, www.texture.width, www.texture.height),
                    new Vector2(0.0f, 0.0f));
        }
        www.Dispose();
    }

    private IEnumerator UpdateTextChip(double currentChip, double targetChip, Text textChip)
    {

        int countChange = 20;
        int tmpChip = (int)((targetChip - currentChip) / countChange);
        double tmpCurChip = currentChip;

        while (countChange > 0)
        {
            tmpCurChip = tmpCurChip + tmpChip;
            textChip.text = TextUtils.FormatChips(tmpCurChip);
            countChange = countChange - 1;
            yield return new WaitForEndOfFrame();
        }
        textChip.text = TextUtils.FormatChips(targetChip);
    }



    void OnLoadAvatar(string url, int avatarType, Image image)
    {
        if (avatarType == -1)
        {
            if (!string.IsNullOrEmpty(url))
            {
                StartCoroutine(DownloadAvatar(url, image));
            }
            else
            {
                image.sprite = avatarsSprite[0];
            }
        }
        else
        {
            int idx = avatarType;

            if (idx < 0 || idx > avatarsSprite.Count - 1)
            {
                idx = 0;
            }

            image.sprite = avatarsSprite[idx];
        }
    }


    void OnLoadVipIcon(int vipLevel, Image imageVip)
    {
        if (vipLevel < 1 || vipLevel > vipIconSprites.Count)
        {
            imageVip.gameObject.SetActive(false);
        }
        else
        {
            textPlayerName.transform.localPosition += new Vector3(20, 0, 0);
            imageVip.gameObject.SetActive(true);
            imageVip.sprite = vipIconSprites[vipLevel - 1];
        }
    }

    void OnLoadName(string name, Text textView)
    {
        if (!string.IsNullOrEmpty(name))
        {
            textView.text = name;
        }
    }


    public void OnPointerDownArrowDown()
    {
        _isArrowDown = true;
    }

    public void OnPointerDownArrowUp()
    {
        _isArrowUp = true;
    }

    public void OnOnPointerUpArrow()
    {

    }


    public void ScrollUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _isArrowUp = false;
        }
        else
        {
            scrollViewGameList.GetComponent<ScrollRect>().verticalNormalizedPosition += 0.02f;
        }
    }

    public void ScrollDown()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _isArrowDown = false;
        }
        else
        {
            scrollViewGameList.GetComponent<ScrollRect>().verticalNormalizedPosition -= 0.02f;
        }
    }

    public void ShowChipFall(Vector3 vector)
    {
        GameObject obj = Instantiate(chipFallPrefab);

        obj.transform.position = vector;
        StartCoroutine(DestroyAnimation(obj, 1.5f));
    }

    IEnumerator DestroyAnimation(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }

    public void goToFanpage()
    {
        Application.OpenURL(LanguageHelper.GetText(LanguageHelper.FANPAGE, LobbyManager.Instance.UserConfig.fp_url));
    }

    public void goToGroup()
    {
        Application.OpenURL(LanguageHelper.GetText(LanguageHelper.GROUP, LobbyManager.Instance.UserConfig.gr_url));
    }

    public void SetBottomBar()
    {
        if (!ServerConnection.Instance.GetIsMau())
        {
            bottomBarNoShop.SetActive(true);
            bottomBar.SetActive(false);
            btn_Group.SetActive(false);
            btn_Fanpage.SetActive(false);
            btn_Messenger.SetActive(false);

        }
        else
        {
            if (ServerConnection.Instance.GetCountryCode().Equals("VN"))
            {
                bottomBarNoShop.SetActive(true);
                bottomBar.SetActive(false);
                btn_Group.SetActive(false);
                btn_Fanpage.SetActive(false);
                btn_Messenger.SetActive(false);
            }
            else
            {
                bottomBarNoShop.SetActive(false);
                bottomBar.SetActive(true);
                btn_Group.SetActive(true);
                btn_Fanpage.SetActive(true);
                btn_Messenger.SetActive(true);
            }
        }

        InvokeRepeating("UpdateInboxNumber", 1f, 10f);
        InvokeRepeating("UpdateFreeChipNumber", 1f, 10f);
    }
    private void RequestBanner()
    {
        string RequestBannerUrl = LobbyManager.Instance.UserConfig.popUpInGame;
        RequestBannerUrl = RequestBannerUrl.Replace("%uid%", LobbyManager.Instance.UserProfile.userId.ToString());
        RequestBannerUrl = RequestBannerUrl.Replace("%app%", Application.identifier);
        RequestBannerUrl = RequestBannerUrl.Replace("%version%", Application.version);
        RequestBannerUrl = RequestBannerUrl.Replace("%chip%", ServerConnection.Instance.GetMoney().ToString());

        if (!RequestBannerUrl.Equals(string.Empty))
        {
            StartCoroutine(StartRequestBanner(RequestBannerUrl));
        }
    }

    IEnumerator StartRequestBanner(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
        }
        else
        {
            string txt = www.downloadHandler.text;

            JSONObject json_array = new JSONObject(txt);

            if (LobbyManager.Instance.ListBannerConfig != null)
            {
                LobbyManager.Instance.ListBannerConfig.Clear();
            }
            else
            {
                LobbyManager.Instance.ListBannerConfig = new List<BNEntity>();
            }

            foreach (JSONObject entry in json_array.list)
            {
                BNEntity banner = JsonUtility.FromJson<BNEntity>(entry.ToString());

                LobbyManager.Instance.ListBannerConfig.Add(banner);
            }

            foreach (BNEntity bn in LobbyManager.Instance.ListBannerConfig)
            {
                if (bn.isShow == 1)
                {
                    if (!File.Exists(bn.PathLocal()))
                    {
                        StartCoroutine(DownLoadRequestBanner(bn));
                    }
                    else
                    {
                        StartCoroutine(ShowBanner(bn));
                    }
                    break;
                }
            }
        }
        www.Dispose();
    }

    IEnumerator DownLoadRequestBanner(BNEntity banner)
    {
        if (!banner.imgUrl.Equals(string.Empty))
        {
            WWW www = new WWW(banner.imgUrl);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }

            try
            {
                Texture2D bannerTexture = www.texture;
                byte[] _bytes = bannerTexture.EncodeToPNG();
                File.WriteAllBytes(banner.PathLocal(), _bytes);
                StartCoroutine(ShowBanner(banner));
            }
            catch (Exception e)
            {
                Debug.Log("error write file:" + e.ToString());
            }
        }
    }

    IEnumerator ShowBanner(BNEntity banner)
    {
        string bannerAction = banner.action;
        if (bannerAction.Equals("payment"))
        {
            bool isMau = ServerConnection.Instance.GetIsMau();
            if (isMau)
            {
                PlayerPrefs.SetInt("TVP.NeedRequestBn", 0);

                BannerPannelScript.Instance.LoadBanner(banner);
                BannerPannelScript.Instance.ShowBanner();
                if (BannerPannelScript.Instance.onClickBannerEvent == null)
                {
                    BannerPannelScript.Instance.onClickBannerEvent += OnClickBannerEventListener;
                }


            }
        }
        else
        {
            PlayerPrefs.SetInt("TVP.NeedRequestBn", 0);

            BannerPannelScript.Instance.LoadBanner(banner);
            BannerPannelScript.Instance.ShowBanner();
            if (BannerPannelScript.Instance.onClickBannerEvent == null)
            {
                BannerPannelScript.Instance.onClickBannerEvent += OnClickBannerEventListener;
            }
        }
        yield return null;
    }

    void OnClickBannerEventListener(BNEntity bn)
    {
        string evt = bn.action;
        if (evt.Equals("payment"))
        {
            BannerPannelScript.Instance.CloseBanner();
            OpenBomMau();
        }
        else if (evt.Equals("link"))
        {
            BannerPannelScript.Instance.CloseBanner();
            OpenLink(bn.uLink);
        }
        else
        {
            BannerPannelScript.Instance.CloseBanner();
        }
    }

    void OpenLink(string url)
    {
        if (!url.Equals(string.Empty))
        {
            url = url.Replace("%uid%", LobbyManager.Instance.UserProfile.userId.ToString());
            url = url.Replace("%app%", Application.identifier);
            url = url.Replace("%version%", Application.version);

            Application.OpenURL(url);
        }
    }

    void changeLanguageText()
    {
        InputFieldPlaceHolder.text = LanguageHelper.GetText(LanguageHelper.ENTER_YOUR_TEXT, "Enter your text...");
    }
}
