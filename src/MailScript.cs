/*
 * Builds the unread and read mail lists from row prefabs and shows a detail pane when a row is
 * clicked. SetData rebuilds both lists, and each row's click opens the matching detail pane.
 * Opening an unread detail records the mail's safeId, which OnButtonReceiveClicked then hands to
 * the callback registered through SetOnReceiveCallback. Two toggle handlers bring the chosen panel
 * to the front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailScript : MonoBehaviour
{

    public Transform transformUnread;

    public Transform transformRead;

    public GameObject mailItemPrefab;

    public GameObject scrollViewUnread;

    public GameObject mailDetailsUnread;

    public GameObject scrollViewRead;

    public GameObject mailDetailsRead;

    public Text textUnreadDetailFromUser, textUnreadDetailDate, textUnreadDetailChip, textUnreadDetailMsg;

    public Button buttonReceive;

    public Text textReadDetailFromUser, textReadDetailDate, textReadDetailChip, textReadDetailMsg;

    /// <summary>
    /// Set by SetOnReceiveCallback; while it is null, pressing receive does nothing.
    /// </summary>
    private Action<int> receiveCallback;

    /// <summary>
    /// Stays 0, the int default, until an unread detail has been opened.
    /// </summary>
    private int currentMailSelected;

    public GameObject panelUnread, panelRead;

    /// <summary>
    /// Either list may be null, which leaves that side empty once the old rows are cleared.
    /// </summary>
    public void SetData(List<MailEntity> listMailUnread, List<MailEntity> listRead)
    {
        // Destroy takes effect at the end of the frame, so the old rows still exist while the new
        // ones are added in this frame.
        foreach (Transform child in transformUnread)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in transformRead)
        {
            Destroy(child.gameObject);
        }
        if (listMailUnread != null)
        {
            foreach (MailEntity ent in listMailUnread)
            {
                GameObject mailItem = Instantiate(mailItemPrefab);

                MailItemScript itemScript = mailItem.GetComponent<MailItemScript>();

                // Mail with no positive money hides the chip icon, and the chip text keeps
                // whatever the prefab had.
                if (ent.money > 0)
                {
                    itemScript.imageChip.gameObject.SetActive(true);
                    itemScript.textChip.text = TextUtils.FormatChips(ent.money);
                }
                else
                {
                    itemScript.imageChip.gameObject.SetActive(false);
                }

                // Each foreach iteration has its own ent, so every row's lambda opens its own
                // mail.
                mailItem.GetComponent<Button>().onClick.AddListener(() => OnDetailUnread(ent));
                // Sender and note go through FormatName with 17 and 30 as the limits for the row,
                // while the detail pane uses 38.
                itemScript.textFromUser.text = TextUtils.FormatName(ent.fromUser, 17);
                itemScript.textMailContent.text = TextUtils.FormatName(ent.note, 30);
                itemScript.textTime.text = ent.time;
                itemScript.SetUnreadOrRead(true);

                // Passing false keeps the prefab's local layout values instead of its world
                // position.
                mailItem.transform.SetParent(transformUnread, false);
            }
        }

        if (listRead != null)
        {
            foreach (MailEntity ent in listRead)
            {
                GameObject mailItem = Instantiate(mailItemPrefab);

                MailItemScript itemScript = mailItem.GetComponent<MailItemScript>();

                if (ent.money > 0)
                {
                    itemScript.imageChip.gameObject.SetActive(true);
                    itemScript.textChip.text = TextUtils.FormatChips(ent.money);
                }
                else
                {
                    itemScript.imageChip.gameObject.SetActive(false);
                }

                // Read rows open the read pane and never change the selected mail id.
                mailItem.GetComponent<Button>().onClick.AddListener(() => OnDetailRead(ent));
                itemScript.textFromUser.text = TextUtils.FormatName(ent.fromUser, 17);
                itemScript.textMailContent.text = TextUtils.FormatName(ent.note, 30);
                itemScript.textTime.text = ent.time;
                itemScript.SetUnreadOrRead(false);

                mailItem.transform.SetParent(transformRead, false);
            }
        }

    }

    private void OnDetailUnread(MailEntity ent)
    {
        scrollViewUnread.SetActive(false);
        mailDetailsUnread.SetActive(true);
        textUnreadDetailFromUser.text = TextUtils.FormatName(ent.fromUser, 38);
        textUnreadDetailDate.text = ent.time;
        // Only the unread details write this field, so receive acts on the unread mail shown.
        currentMailSelected = ent.safeId;
        // Receive is clickable only when the mail carries money: money 500 enables it, while 0
        // disables it and blanks the chip text.
        if (ent.money > 0)
        {
            textUnreadDetailChip.text = TextUtils.FormatChips(ent.money);
            buttonReceive.interactable = true;
        }
        else
        {
            textUnreadDetailChip.text = string.Empty;
            buttonReceive.interactable = false;
        }
        textUnreadDetailMsg.text = ent.note;
    }

    private void OnDetailRead(MailEntity ent)
    {
        scrollViewRead.SetActive(false);
        mailDetailsRead.SetActive(true);
        textReadDetailFromUser.text = TextUtils.FormatName(ent.fromUser, 38);
        textReadDetailDate.text = ent.time;
        if (ent.money > 0)
        {
            textReadDetailChip.text = TextUtils.FormatChips(ent.money);
        }
        else
        {
            textReadDetailChip.text = string.Empty;
        }
        textReadDetailMsg.text = ent.note;
    }

    public void SetOnReceiveCallback(Action<int> callback)
    {
        receiveCallback = callback;
    }

    /// <summary>
    /// Passes the id from the last opened unread detail, even if a read detail was opened after it.
    /// </summary>
    public void OnButtonReceiveClicked()
    {
        if (receiveCallback != null)
        {
            receiveCallback(currentMailSelected);
        }
    }

    /// <summary>
    /// Moving the panel to the last sibling draws it over its siblings; a false value, sent when
    /// the toggle turns off, changes nothing.
    /// </summary>
    public void OnUnreadIsOn(bool isOn)
    {
        if (isOn)
        {
            panelUnread.transform.SetAsLastSibling();
        }
    }

    public void OnReadIsOn(bool isOn)
    {
        if (isOn)
        {
            panelRead.transform.SetAsLastSibling();
        }
    }

}
