/*
 * Handles the replies to the daily-login info and gift-claim commands, and sends the claim request
 * when the receive button is clicked. onExtensionResponse reads the command name, returns for any
 * other command, then reads err_code and data from the params object. On success, the info reply
 * sets whether the button can be pressed, and the claim reply shows the chips received, disables
 * the button and hides the panel. A nonzero code shows the localized error text instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

/// <summary>
/// Daily-gift panel: asks whether today's gift was received and claims it through server
/// extension requests. Other commands passed in are ignored.
/// </summary>
public class DailyLoginMain : MonoBehaviour
{
    public GameObject popupNotice;
    public Button buttonReceive;

    void Start()
    {
        buttonReceive.onClick.AddListener(receive);
    }

    public void onExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        // Returning here lets every extension response be passed to this handler while only these
        // two commands are read.
        if (cmd != ConstantData.CMD_DAILY_LOGIN_INFO && cmd != ConstantData.CMD_RECEIVE_DAILY_GIFT)
        {
            return;
        }
        SFSObject recvObj = (SFSObject)evt.Params["params"];
        SFSObject dataObject = (SFSObject)recvObj.GetSFSObject("data");
        int errCode = recvObj.GetInt("err_code");
        if (errCode == 0)
        {
            if (cmd == ConstantData.CMD_DAILY_LOGIN_INFO)
            {
                // The gift can be claimed only once a day.
                buttonReceive.interactable = !dataObject.GetBool("isRecvToday");
            }
            else
            {
                int money = dataObject.GetInt("money");
                ShowNotice(String.Format(LanguageHelper.GetText(LanguageHelper.DAILY_LOGIN_RECEIVE_SUCCESS, "You have received {0} chips"), TextUtils.FormatMoney(money)));
                buttonReceive.interactable = false;
                // close only deactivates the object, so the panel can be shown again, and Start,
                // which runs once per object, does not add the click listener a second time.
                close();
            }
        }
        else
        {
            ShowNotice(LanguageHelper.GetErrText(errCode, recvObj.GetUtfString("err_msg")));
        }
    }

    private void ShowNotice(string message)
    {
        // Each notice is a new instance parented to this panel's parent, so it stays visible after
        // close hides this panel.
        GameObject notice = Instantiate(popupNotice);
        notice.GetComponent<PopupErrorScript>().SetTitle(LanguageHelper.GetText(LanguageHelper.NOTICE, "Notice"));
        notice.GetComponent<PopupErrorScript>().SetMessage(message);
        notice.transform.SetParent(transform.parent, false);
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    public void receive()
    {
        // The request carries an empty object; its reply is handled by onExtensionResponse under
        // CMD_RECEIVE_DAILY_GIFT.
        SmartFoxConnection.Connection.Send(new ExtensionRequest(ConstantData.CMD_RECEIVE_DAILY_GIFT, new SFSObject()));
    }
}
