/*
 * Drives one seat's player panel at a card table from that player's SmartFox user variables.
 * viewInfo fills in the name, balance, VIP level and avatar once; later money updates change the
 * balance either at once or with a counting animation, whose coroutine handle is kept so a newer
 * update can stop it. Other coroutines drain the turn countdown slider, hide a chat bubble after a
 * delay and pulse an avatar rotation in the Animator. ViewUserInfo opens the info panel and sets
 * up the Shan kick button for other players, or opens chat for the local user. Update pumps the
 * SmartFox event queue every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// SmartFox user shown at this seat; it must be set before viewInfo, the money updates or
    /// ViewUserInfo run, because all of them read its variables.
    /// </summary>
    private User playerSmartFox;

    private int indexSeat;

    private IEnumerator coroutineCountDown;
    private IEnumerator coroutineTimeHideChat;
    /// <summary>
    /// Handle of the running balance animation, kept so updateMoney and updateMoneyWithAnimation
    /// can stop it before they change the text.
    /// </summary>
    private Coroutine coroutineMoney;
    /// <summary>
    /// Set by viewInfo after the first fill, so later calls return without touching the panel.
    /// </summary>
    private bool isLoadedInfo;
    /// <summary>
    /// When true and the player-info variable exists, the in-game money stored inside it replaces
    /// the balance passed in or read from the account money variable.
    /// </summary>
    public bool isMoneyInDeck;

    public List<Sprite> listFaceAvatar;

    private GameObject sliderStroke;

    public User PlayerSmartFox
    {
        get { return playerSmartFox; }
        set { playerSmartFox = value; }
    }

    public int IndexSeat
    {
        get { return indexSeat; }
        set { indexSeat = value; }
    }

    /// <summary>
    /// Last balance target, not the number shown partway through an animation; the next animated
    /// update counts from here.
    /// </summary>
    private long moneyCurrent;
    public Image img_avatar;
    public Image img_bg_stroke;
    public Image img_stroke;
    public Text tx_playerName;
    public Image img_vip;
    public Image imgLine;
    public Text tx_money;
    public GameObject img_chat_msg;
    public Text tx_vip;
    public Canvas canvasChat;
    private SmartFox sfs;
    private Animator animator;
    public float dimValue = 0.3f;
    public GameObject kickBtn;
    private int vipMyself;

    /// <summary>
    /// Takes the shared SmartFox connection; without one the login scene is loaded and sfs stays
    /// null, so Update skips event processing.
    /// </summary>
    private void Awake()
    {
        if (SmartFoxConnection.IsInitialized)
            sfs = SmartFoxConnection.Connection;
        else
        {
            SceneManager.LoadScene("LoginScene");
            return;
        }
    }

    private void Start()
    {
        StartCoroutine(FindKick());
        // The countdown slider is looked up under the first child; loadCountDown and both
        // stopCountDown overloads depend on it being set here.
        sliderStroke = transform.GetChild(0).Find("slider_stroke").gameObject;
        animator = GetComponent<Animator>();
    }

    IEnumerator FindKick()
    {
        kickBtn = GameObject.Find("PanelUserInfo/KickBtn");
        yield return new WaitUntil(() => kickBtn != null);
    }

    // Update is called once per frame
    private void Update()
    {
        // Dispatches queued SmartFox events here, inside the frame loop.
        if (sfs != null)
            sfs.ProcessEvents();
    }

    public void viewInfo()
    {
        if (!isLoadedInfo)
        {
            // A missing variable, or one holding another type, makes these direct casts throw;
            // money is read as a double, and the avatar type and VIP level as ints.
            string userName = (string)playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_FULLNAME).Value;
            double userMoney = (double)playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_MONEY).Value;
            string userAvatarName = (string)playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_AVATAR).Value;
            var userAvatarType = (int)playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_AVATARTYPE).Value;

            //info player
            var userVip = (int)playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_VIP).Value;


            if (isMoneyInDeck && playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO) != null)
            {
                var sfsUserInGame =
                    (SFSObject) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
                userMoney = sfsUserInGame.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
            }

            var textName = transform.GetChild(0).Find("panel_player_info").Find("tx_player_name").GetComponent<Text>();
            Text textMoney = transform.GetChild(0).Find("panel_player_money").Find("tx_player_money").GetComponent<Text>();
            Text textVip = transform.GetChild(0).Find("panel_player_info").Find("img_vip").Find("tx_vip")
                .GetComponent<Text>();

            var userNameFormatted = TextUtils.FormatNameInGame(userName, 10);

            textName.text = userNameFormatted;
            // Seeds the animation start point so the first updateMoneyWithAnimation counts from
            // the shown balance; the fraction of the double is dropped.
            moneyCurrent = (long) userMoney;
            // The n0 format groups thousands and shows no decimals under the current culture, e.g.
            // 1234567 shows as "$ 1,234,567" under en-US.
            var newMoneyStr = string.Format("{0:n0}", userMoney);
            textMoney.text = "$ " + newMoneyStr;
            textVip.text = "V" + userVip;

            // A negative avatar type means the avatar name is a URL to download, and an empty name
            // falls back to built-in face 0. During a download the type stays negative, so the
            // list lookup below is skipped and the current sprite stays until loadAvatar replaces
            // it.
            if (userAvatarType < 0 ) //link
            {
                if (userAvatarName != string.Empty )
                    StartCoroutine(loadAvatar(userAvatarName));
                else
                    userAvatarType = 0;
            }

            // An out-of-range type leaves the sprite as it is, e.g. type 5 when listFaceAvatar
            // holds three faces.
            if (userAvatarType >= 0 && userAvatarType < listFaceAvatar.Count)
            {
                Image imgUserAvatar =
                    transform.GetChild(0).GetChild(0).Find("panel_avatar").Find("img_player_avatar").GetComponent<Image>();
                imgUserAvatar.sprite = listFaceAvatar[userAvatarType];
            }
    
            isLoadedInfo = true;

            // Only the local user's panel keeps its chat button.
            if (!playerSmartFox.IsItMe )
            {
                GameObject chatObj = transform.GetChild(0).Find("bt_player_chat").gameObject;
                Destroy(chatObj);
            }

            if (!playerSmartFox.IsItMe)
            {
                vipMyself = userVip;
            }
        }
    }

    /// <summary>
    /// Downloads the image at url and, on success, makes a sprite from the whole texture with its
    /// pivot at the bottom-left corner.
    /// </summary>
    IEnumerator loadAvatar(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // A failed download keeps the avatar shown before it.
        if (string.IsNullOrEmpty(www.error))
        {
            Image imgUserAvatar = transform.GetChild(0).GetChild(0).Find("panel_avatar").Find("img_player_avatar")
                .GetComponent<Image>();
            imgUserAvatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height),
                new Vector2(0, 0));
        }
        // Releases the request once the texture has been used, whether or not the download worked.
        www.Dispose();
    }

    /// <summary>
    /// Animates from the last shown balance. An equal value starts no animation and lets a running
    /// one finish.
    /// </summary>
    public void updateMoneyWithAnimation(long newMoney)
    {
        // Same in-deck override as in viewInfo: the argument is replaced when the player-info
        // variable is present.
        if (isMoneyInDeck && playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO) != null)
        {
            var sfsUserInGame =
                (SFSObject) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
            newMoney = sfsUserInGame.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
        }

        Text textUserMoney = transform.GetChild(0).Find("panel_player_money").Find("tx_player_money").GetComponent<Text>();
        long oldMoney = moneyCurrent;
        // Stored before the coroutine starts, so a call that arrives mid-animation counts from
        // this target rather than from the value on screen.
        moneyCurrent = newMoney;
        if (newMoney != oldMoney && coroutineMoney != null) StopCoroutine(coroutineMoney);
        if (newMoney > oldMoney)
        {
            coroutineMoney = StartCoroutine(updateMoneyAnimationUp(textUserMoney, newMoney, oldMoney));
        }
        else if (newMoney < oldMoney)
        {
            coroutineMoney = StartCoroutine(updateMoneyAnimationDown(textUserMoney, newMoney, oldMoney));
        }
    }

    /// <summary>
    /// Counts up one step per frame, each step a tenth of the gap and at least 1. Example: 100 to
    /// 150 gives steps of 5, so the loop shows 105 through 155 and stops once past 150; one frame
    /// later the exact 150 is written.
    /// </summary>
    IEnumerator updateMoneyAnimationUp(Text textUserMoney, long newMoney, long oldMoney)
    {
        long deltaMoney = newMoney - oldMoney;
        long scaleMoney = deltaMoney / 10;
        if (scaleMoney < 1)
            scaleMoney = 1;
        while (oldMoney <= newMoney)
        {
            oldMoney += scaleMoney;
            string strMoneyTemp = string.Format("{0:n0}", oldMoney);
            textUserMoney.text = "$ " + strMoneyTemp;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        string strMoney = string.Format("{0:n0}", newMoney);
        textUserMoney.text = "$ " + strMoney;
    }

    /// <summary>
    /// Mirror of the upward count: 150 to 100 steps by 5, showing 145 down to 95, then the exact
    /// 100 after a further frame. A gap under 10 steps by 1, e.g. 7 to 3 takes five frames before
    /// the final write.
    /// </summary>
    IEnumerator updateMoneyAnimationDown(Text textUserMoney, long newMoney, long oldMoney)
    {
        long deltaMoney = oldMoney - newMoney;
        long scaleMoney = deltaMoney / 10;
        if (scaleMoney < 1)
            scaleMoney = 1;
        while (oldMoney >= newMoney)
        {
            oldMoney -= scaleMoney;
            string strMoneyTemp = string.Format("{0:n0}", oldMoney);
            textUserMoney.text = "$ " + strMoneyTemp;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        string strMoney = string.Format("{0:n0}", newMoney);
        textUserMoney.text = "$ " + strMoney;
    }

    /// <summary>
    /// Combined up and down count with the same steps and final write as the two methods above; an
    /// equal value takes the down branch, showing one step below and then the exact value.
    /// </summary>
    IEnumerator updateMoneyAnimation(Text textUserMoney, long newMoney, long oldMoney)
    {
        if (newMoney > oldMoney) // up
        {
            long deltaMoney = newMoney - oldMoney;
            long scaleMoney = deltaMoney / 10;
            if (scaleMoney < 1)
                scaleMoney = 1;
            while (oldMoney <= newMoney)
            {
                oldMoney += scaleMoney;
                string strMoneyTemp = string.Format("{0:n0}", oldMoney);
                textUserMoney.text = "$ " + strMoneyTemp;
                yield return new WaitForEndOfFrame();
            }
        }
        else // down
        {
            long deltaMoney = oldMoney - newMoney;
            long scaleMoney = deltaMoney / 10;
            if (scaleMoney < 1)
                scaleMoney = 1;
            while (oldMoney >= newMoney)
            {
                oldMoney -= scaleMoney;
                string strMoneyTemp = string.Format("{0:n0}", oldMoney);
                textUserMoney.text = "$ " + strMoneyTemp;
                yield return new WaitForEndOfFrame();
            }
        }
        yield return new WaitForEndOfFrame();
        string strMoney = string.Format("{0:n0}", newMoney);
        textUserMoney.text = "$ " + strMoney;
    }


    /// <summary>
    /// Shows a balance at once, with the same in-deck override as the animated path.
    /// </summary>
    public void updateMoney(long newMoney)
    {
        if (isMoneyInDeck && playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO) != null)
        {
            var sfsUserInGame =
                (SFSObject) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
            newMoney = sfsUserInGame.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
        }

        var strMoney = string.Format("{0:n0}", newMoney);
        Text textUserMoney = transform.GetChild(0).Find("panel_player_money").Find("tx_player_money").GetComponent<Text>();
        moneyCurrent = newMoney;
        // Stops any running count first; otherwise its later frames would overwrite this text with
        // older numbers.
        if (coroutineMoney != null) StopCoroutine(coroutineMoney);
        textUserMoney.text = "$ " + strMoney;
    }


    public void updateVip(int vip)
    {
        tx_vip.text = "V" + vip;

        string userName = (string) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_FULLNAME).Value;
    }

    /// <summary>
    /// Sets the slider full at time and starts the per-frame drain, keeping the handle so
    /// stopCountDown can stop it.
    /// </summary>
    public void loadCountDown(float time)
    {
        var slider = sliderStroke.GetComponent<Slider>();
        slider.maxValue = time;
        slider.value = time;
        coroutineCountDown = processLoadStroke(slider, time);
        StartCoroutine(coroutineCountDown);
    }

    /// <summary>
    /// Stops the drain and empties the slider.
    /// </summary>
    public void stopCountDown(float time)
    {
        var slider = sliderStroke.GetComponent<Slider>();
        if (coroutineCountDown != null)
            StopCoroutine(coroutineCountDown);
        slider.value = 0.0f;
    }

    /// <summary>
    /// Same as the other overload, but checks that the slider component exists before emptying it.
    /// </summary>
    public void stopCountDown()
    {
        if (sliderStroke.GetComponent<Slider>() != null)
        {
            var slider = sliderStroke.GetComponent<Slider>();

            slider.value = 0.0f;
        }
        if (coroutineCountDown != null)
            StopCoroutine(coroutineCountDown);
    }

    /// <summary>
    /// Each new message restarts the five-second hide timer, e.g. messages at 0 s and 3 s keep the
    /// bubble up until 8 s.
    /// </summary>
    public void viewChatMsg(string msg)
    {
        img_chat_msg.SetActive(true);
        var textViewMsg = img_chat_msg.transform.GetChild(0).GetComponent<Text>();
        textViewMsg.text = msg;
        if (coroutineTimeHideChat != null)
            StopCoroutine(coroutineTimeHideChat);
        coroutineTimeHideChat = processHideChatMsg();
        StartCoroutine(coroutineTimeHideChat);
    }

    /// <summary>
    /// Clears the text as well as hiding the bubble, so showing it again never flashes the old
    /// message.
    /// </summary>
    private IEnumerator processHideChatMsg()
    {
        yield return new WaitForSeconds(5.0f);
        Text textViewMsg = img_chat_msg.transform.GetChild(0).GetComponent<Text>();
        textViewMsg.text = string.Empty;
        img_chat_msg.SetActive(false);
    }

    /// <summary>
    /// Subtracts the frame time on each frame until time reaches zero; the last value may be
    /// slightly negative, which Unity's Slider clamps to its minimum.
    /// </summary>
    private IEnumerator processLoadStroke(Slider slider, float time)
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            slider.value = time;

            yield return new WaitForEndOfFrame();
        }
    }

    public void onDimPlayer()
    {
        changeDimPlayer(dimValue);
    }

    public void onUnDimPlayer()
    {
        changeDimPlayer(1.0f);
    }

    /// <summary>
    /// Only alpha changes, and each element keeps its own colour; dimValue (0.3 by default) fades
    /// the player, and 1 restores full opacity.
    /// </summary>
    private void changeDimPlayer(float valueA)
    {
        Color tempColor = img_avatar.color;
        tempColor.a = valueA;
        img_avatar.color = tempColor;

        tempColor = img_bg_stroke.color;
        tempColor.a = valueA;
        img_bg_stroke.color = tempColor;

        tempColor = img_stroke.color;
        tempColor.a = valueA;
        img_stroke.color = tempColor;

        tempColor = tx_playerName.color;
        tempColor.a = valueA;
        tx_playerName.color = tempColor;

        tempColor = img_vip.color;
        tempColor.a = valueA;
        img_vip.color = tempColor;

        tempColor = imgLine.color;
        tempColor.a = valueA;
        imgLine.color = tempColor;

        tempColor = tx_money.color;
        tempColor.a = valueA;
        tx_money.color = tempColor;
    }

    public void RotateAvatar()
    {
        StartCoroutine(enumeratorRotate());
    }

    /// <summary>
    /// Holds the isRotate flag true for half a second so the Animator can start the rotation, then
    /// clears it.
    /// </summary>
    private IEnumerator enumeratorRotate()
    {
        animator.SetBool("isRotate", true);
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("isRotate", false);
    }

    public void ViewUserInfo()
    {
        if (!playerSmartFox.IsItMe)
        {
            // Only the Shan table refreshes its table info first (the other tables have no ShanGameState).
            if (ShanGameState.Instance) StartCoroutine(ShanGameState.Instance.SendGetTableInfo());
            Debug.Log("View User Info");
            // Same direct casts as in viewInfo; the user-id variable feeds the kick checks, while
            // playerSmartFox.Id goes to the panel.
            var userId = (int) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_USERID).Value;
            string userName = (string) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_FULLNAME).Value;
            double userMoney = (double) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_MONEY).Value;
            string userAvatarName = (string) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_AVATAR).Value;
            var userAvatarType = (int) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_AVATARTYPE).Value;

            //info player
            var userVip = (int) playerSmartFox.GetVariable(ConstantData.USER_VARIABLE_VIP).Value;

            UserInfo.Instance.open(playerSmartFox.Id,img_avatar.sprite, userName, userVip, userMoney, userId);
            // After OnOffKickBtn runs, these checks can only turn kick off: for a user already
            // kicked, for the dealer, or for someone not in the playing list.
            if (ShanPlayerManager.Instance) {
                ShanPlayerManager.Instance.OnOffKickBtn();
                if (ShanPlayerManager.Instance.userIdKicked.Contains(userId) ||
                    DealerIDManager.Instance.dealerID == playerSmartFox.PlayerId)
                {
                    ShanPlayerManager.Instance.kickBtn.interactable = false;
                }
                
                if (ShanGameState.Instance.listUserIsPlaying != null)
                {
                    for (var i = 0; i < ShanGameState.Instance.listUserIsPlaying.Size(); i++)
                    {
                    }   
                }
                
                if(ShanGameState.Instance.listUserIsPlaying != null && !ShanGameState.Instance.listUserIsPlaying.Contains(userId))
                {
                    ShanPlayerManager.Instance.kickBtn.interactable = false;
                }
                
                // Old listeners are removed so a click kicks only the user whose info is open now,
                // not every user viewed before.
                ShanPlayerManager.Instance.kickBtn.onClick.RemoveAllListeners();
                ShanPlayerManager.Instance.kickBtn.onClick.AddListener(delegate ()
                {
                    Debug.Log("Vip Myself: " + vipMyself);
                
                    KickUser(userId);
                });
            }

        }
        else
        {
            ChatController.Instance.onClickShowChat();
        }
    }

    /// <summary>
    /// Disables the button before sending, so repeated presses on it send no further request.
    /// </summary>
    public void KickUser(int userId)
    {
        ShanPlayerManager.Instance.kickBtn.interactable = false;
        ShanPlayerManager.Instance.KickUser(userId);
    }
}
