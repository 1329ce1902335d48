/*
 * Manages the free chip panel. At start it checks the SmartFox connection and falls back to the
 * login scene if there is none; it then shows the gift code and share code panels according to the
 * user's VIP level and the lobby user config. open sends the free chip info and daily login info
 * requests, while receive and receiveGiftCode send claim requests. onExtensionResponse handles
 * each reply by its cmd: it fills in the chip total and countdown, switches between the claim
 * button and the countdown text, shows notice popups and closes the panel after a successful
 * claim. Server errors go to a localized error popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Sfs2X;
using System;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

public class FreeChipMain : MonoBehaviour
{
    /// <summary>
    /// Stays null when Start sends the player to the login scene, so open, receive and
    /// receiveGiftCode depend on a successful Start.
    /// </summary>
    SmartFox sfs;

    public UnityEvent OnReceivedFreeChip;

    public GameObject panelFreeChip;
    public GameObject popupNotice;
    public GameObject panelChip2h; // panel dayly free
    public GameObject panelGiftCode;
    public GameObject panelShareCode;
    public Text textTotalChips;
    public Text textCountDown;
    public Text textGiftCode;
    public Text textGiftCodePlaceHolder;
    public Button buttonGetFreeChip;

    public void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else {
            SceneManager.LoadScene("LoginScene");
            return;
        }

        // Gift code entry is shown only when the user's VIP level reaches the configured
        // threshold.
        if (ServerConnection.Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.user_vip_giftcode)
        {
            panelGiftCode.SetActive(true);
        }
        else {
            panelGiftCode.SetActive(false);
        }

        if(LobbyManager.Instance.UserConfig.enable_shareCode){
		
            // The share code panel needs both the feature flag and a non-empty link.
            if (!LobbyManager.Instance.UserConfig.fbShareCodeLink.Equals(string.Empty))
            {
				panelShareCode.SetActive(true);
			}else{
				panelShareCode.SetActive(false);
			}
        }else{
				panelShareCode.SetActive(false);
			}
		
		
        if (ServerConnection.Instance.GetUserVip() >= LobbyManager.Instance.UserConfig.user_vip_rewardvideo && LobbyManager.Instance.UserConfig.is_has_rewardvideo)
        {
        }
    }

    public void onExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject recvObj = (SFSObject)evt.Params["params"];
        SFSObject dataObject = (SFSObject)recvObj.GetSFSObject("data");
        // An err_code of 0 means success; any other value skips the data handling and shows the
        // server message.
        int errCode = recvObj.GetInt("err_code");
        string errMsg = recvObj.GetUtfString("err_msg");
        if (errCode == 0)
        {
            // cmd
            if (cmd == ConstantData.CMD_FREE_CHIP_INFO)
            {
                int money = dataObject.GetInt("money");
                bool active = dataObject.GetBool("active");
                int countdown = dataObject.GetInt("countdown");

                textTotalChips.text = TextUtils.FormatMoney(money) + " " + LanguageHelper.GetText(LanguageHelper.CHIPS, "chips");
                // Hands the remaining seconds to the ClockCountDown on the countdown text, which
                // then ticks them down on its own.
                textCountDown.GetComponent<ClockCountDown>().leftTime = countdown;


                // A countdown of zero or less means the chip can be claimed now, so the button is
                // shown and the countdown is hidden.
                if (countdown <= 0)
                {
                    canGetFreeChip(true);
                }
                else {
                    canGetFreeChip(false);
                }

                if (!active)
                {
                    // This only hides the panel; nothing here shows it again when a later reply
                    // says active.
                    panelChip2h.SetActive(false); // old free chip
                }


                //position equal in canvas
                panelFreeChip.transform.position = Vector3.zero;
                panelFreeChip.SetActive(true);
            }
            else if (cmd == ConstantData.CMD_RECEIVE_FREE_CHIP)
            {
                int money = dataObject.GetInt("money");

                GameObject popupNotice = Instantiate(this.popupNotice);
                popupNotice.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE,"Notice"));
                // The localized template takes the formatted amount as placeholder {0}.
                popupNotice.GetComponent<PopupErrorScript>().SetMessage(String.Format(LanguageHelper.GetText(LanguageHelper.DAILY_LOGIN_RECEIVE_SUCCESS,"You have received {0} chips"), TextUtils.FormatMoney(money)));
                popupNotice.transform.SetParent(transform.parent, false);

                // Requires CalreToAnimation on this same object.
                GetComponent<CalreToAnimation>().ShowChipFall(Vector3.zero);

                OnReceivedFreeChip.Invoke();

                close();
            }
            else if (cmd == ConstantData.CMD_RECEIVE_GIFT_CODE)
            {
				GameObject popupNotice = Instantiate(this.popupNotice);
                popupNotice.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE,"Notice"));
                popupNotice.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetText(LanguageHelper.MONEY_SENT_INBOX,"Money has sent to your inbox"));
                popupNotice.transform.SetParent(transform.parent, false);

                textGiftCode.text = string.Empty;
                close();
            }
            else if (cmd.Equals(ConstantData.CMD_DAILY_LOGIN_INFO))
            {
                bool isRecvToday = dataObject.GetBool("isRecvToday");

                if (isRecvToday)
                {
                    // The daily reward button is looked up by name under panelFreeChip, so
                    // renaming PanelDailyReward or ButtonGetDailyLogin breaks this lookup.
                    panelFreeChip.transform.Find("PanelDailyReward").Find("ButtonGetDailyLogin").GetComponent<Image>().color = Color.white;
                }
                else
                {
                    panelFreeChip.transform.Find("PanelDailyReward").Find("ButtonGetDailyLogin").GetComponent<Image>().color = Color.gray;
                }
            }
        }
        else {

			GameObject popupNotice = Instantiate(this.popupNotice);
            popupNotice.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE,"Notice"));
            popupNotice.GetComponent<PopupErrorScript>().SetMessage(LanguageHelper.GetErrText(errCode, errMsg));
            // Error popups are parented to this object, while success popups go to its parent.
            popupNotice.transform.SetParent(transform, false);
		}
    }

    public void open()
    {
        SFSObject param = new SFSObject();
        // Replies come back asynchronously through onExtensionResponse, which opens panelFreeChip
        // once the free chip info arrives.
        sfs.Send(new ExtensionRequest(ConstantData.CMD_FREE_CHIP_INFO, param));


        //受け取りチェック & 取得
        sfs.Send(new ExtensionRequest(ConstantData.CMD_DAILY_LOGIN_INFO, new SFSObject()));
    }

    public void close()
    {
        panelFreeChip.SetActive(false);
    }

    public void receive()
    {
        SFSObject param = new SFSObject();
        sfs.Send(new ExtensionRequest(ConstantData.CMD_RECEIVE_FREE_CHIP, param));

    }

    public void showGetFreeChip()
    {
        // Shows the claim button locally, without a server round trip.
        canGetFreeChip(true);
    }

    public void canGetFreeChip(bool canGet)
    {
        if (canGet)
        {
            buttonGetFreeChip.gameObject.SetActive(true);
            textCountDown.gameObject.SetActive(false);
        }
        else {
            buttonGetFreeChip.gameObject.SetActive(false);
            textCountDown.gameObject.SetActive(true);
        }
    }

    public void receiveGiftCode()
    {
        SFSObject param = new SFSObject();
        // Whitespace around the entered code is trimmed before sending, and the field is cleared
        // right away without waiting for the reply.
        param.PutUtfString("code", textGiftCode.text.Trim());
        sfs.Send(new ExtensionRequest(ConstantData.CMD_RECEIVE_GIFT_CODE, param));
        textGiftCode.text = string.Empty;
    }
}
