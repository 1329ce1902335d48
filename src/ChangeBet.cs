/*
 * Lets the table's dealer pick a new table bet from a row of chip buttons and sends the choice to
 * the SmartFox server extension. Awake takes the shared connection, or loads the login scene, and
 * listens for extension responses. Start saves the panel's home position, wires each button and
 * fills the buttons from the room variable listBetMoney. A click turns the chip label back into a
 * number and sends CHANGE_TABLE_BET. The response closes the panel, refreshes the table bet label
 * from the room variable moneyReq and shows a success or failure notice, while OnChangeBet and
 * ClosePanelChangeBet slide the parent panel in and out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using UnityEngine.UI;
using Sfs2X.Logging;

public class ChangeBet : MonoBehaviour {

    private SmartFox sfs;

    /// <summary>
    /// Where the parent panel sits when Start runs; ClosePanelChangeBet moves it back here.
    /// </summary>
    private Vector3 panelChangeBetOriginPos;
    private GameObject panelListMucCuoc;

    private Text txTableAmount;

    /// <summary>
    /// Parent for every notice panel. It is found at the end of Start, after the button listeners
    /// are added, and is read only when a notice is created.
    /// </summary>
    private GameObject canvasMain;

    public GameObject panelNoticePrefab;

    public Transform posShowNotice;

    [SerializeField]
    private string textTest = "1M";

    // Use this for initialization
    void Awake () {
        if (SmartFoxConnection.IsInitialized)
        {
            sfs = SmartFoxConnection.Connection;
        }
        else
        {
            // Without an initialized connection the login scene is loaded and sfs stays null, so
            // Start, Update and OnDestroy do nothing.
            SceneLoader.LoadScene("LoginScene");
            return;
        }

        // Added here and removed in OnDestroy, so responses stop reaching this object once it is
        // destroyed.
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        txTableAmount = GameObject.Find("tx_table_amount").GetComponent<Text>();
    }

    // Use this for initialization
    void Start () {
        
        if (sfs == null) return;
        panelChangeBetOriginPos = transform.parent.position;

        panelListMucCuoc = transform.Find("PanelListButton").gameObject;

        for(int i = 0; i < panelListMucCuoc.transform.childCount; i++ )
        {
            Transform itemMucCuoc = panelListMucCuoc.transform.GetChild(i);

            // Every button starts disabled, and GetListMucCuoc enables again only the buttons that
            // receive a bet amount.
            itemMucCuoc.GetComponent<Button>().interactable = false;

            // itemMucCuoc is declared inside the loop, so each listener captures its own button.
            itemMucCuoc.GetComponent<Button>().onClick.AddListener(() =>
            {
                // This value is used only in the log line below.
                int old_bet = Convert.ToInt32(sfs.LastJoinedRoom.GetVariable("moneyReq").Value);
                Text txt_bet = itemMucCuoc.Find("TextChip").GetComponent<Text>();
                // The chip label holds the abbreviated amount, so it is expanded back to digits
                // before parsing.
                String bet_chip = TextUtils.DeAbbreviateNumber(txt_bet.text);

                try
                {
                    // If the expanded text is not a valid long, long.Parse throws. The catch then
                    // shows the failure notice and nothing is sent.
                    long moneyBet = long.Parse(bet_chip);

                    ISFSObject data = new SFSObject();
                    data.PutLong("money", moneyBet);

                    sfs.Send(new ExtensionRequest(ConstantData.CHANGE_TABLE_BET, data));
                    Debug.Log("Change bet request sent, old bet: " + old_bet + ", new bet: " + moneyBet);
                }
                catch (Exception)
                {
                    GameObject panelNotice = Instantiate<GameObject>(panelNoticePrefab, transform.position, transform.rotation);
                    panelNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.FAILED_TO_CHANGE_TABLE_BET, "Failed to change table bet");

                    panelNotice.transform.SetParent(canvasMain.transform);
                    panelNotice.transform.localScale = Vector3.one;

                    panelNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;

                    panelNotice.GetComponent<PanelNotice>().showHidePanel();
                }
                    
            });
        }

        canvasMain = GameObject.FindGameObjectWithTag("CanvasMain");

        GetListMucCuoc();

    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        // Every extension response arrives here, so only CHANGE_TABLE_BET is handled and all other
        // commands are ignored.
        string cmd = (string)evt.Params["cmd"];

        SFSObject dataObject = (SFSObject)evt.Params["params"];

        if (cmd.Equals(ConstantData.CHANGE_TABLE_BET))
        {
            // The panel closes on the bet change's answer, before its result is shown.
            ClosePanelChangeBet();

            // err_code 0 means the change succeeded. Any other value shows the failure notice and
            // logs the code.
            int errCode = dataObject.GetInt("err_code");

            if(errCode == 0)
            {
                // The new amount is read from the room variable moneyReq, not from the response,
                // so the label shows whatever the room holds when this runs.
                int table_bet = Convert.ToInt32(sfs.LastJoinedRoom.GetVariable("moneyReq").Value);

                String moneyViewTable = ShanUtils.getStringViewMoneyShort(table_bet);

                // Uses the localized ROOM_BET text when TextLanguageManager has it, and the
                // fallback "Table Bet" otherwise.
                txTableAmount.text = (TextLanguageManager.MapText.ContainsKey(LanguageHelper.ROOM_BET) ? TextLanguageManager.MapText[LanguageHelper.ROOM_BET] : "Table Bet") + ": " + moneyViewTable;

                Debug.Log("Change bet response");
                GameObject panelNotice = Instantiate<GameObject>(panelNoticePrefab, transform.position, transform.rotation);
                panelNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.SUCCESS_TO_CHANGE_TABLE_BET, "You changed bet successful.");

                panelNotice.transform.SetParent(canvasMain.transform);
                panelNotice.transform.localScale = Vector3.one;

                panelNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;

                panelNotice.GetComponent<PanelNotice>().showHidePanel();
            }
            else
            {
                GameObject panelNotice = Instantiate<GameObject>(panelNoticePrefab, transform.position, transform.rotation);
                panelNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.FAILED_TO_CHANGE_TABLE_BET, "Failed to change table bet");

                panelNotice.transform.SetParent(canvasMain.transform);
                panelNotice.transform.localScale = Vector3.one;

                panelNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;

                panelNotice.GetComponent<PanelNotice>().showHidePanel();

                Debug.Log("Change bet failed, err_code = " + errCode);
            }
        }
    }

    /// <summary>
    /// Fills the chip buttons from the room variable listBetMoney. With more than six amounts the
    /// buttons take the last ones: for eight amounts realIndex starts at 2, so button 0 shows
    /// amount 2, button 1 shows amount 3, and so on. With six or fewer, button i shows amount i,
    /// and buttons past the end of the list stay disabled.
    /// </summary>
    private void GetListMucCuoc()
    {
        RoomVariable listMucCuoc = sfs.LastJoinedRoom.GetVariable("listBetMoney");
        SFSArray dataMucCuoc = (SFSArray)listMucCuoc.Value;
        int total = dataMucCuoc.Size();
        if(total > 6)
        {
            int realIndex = total - 6;
            for (int i = 0; i < panelListMucCuoc.transform.childCount; i++)
            {
                panelListMucCuoc.transform.GetChild(i).Find("TextChip").GetComponent<Text>().text = TextUtils.AbbreviateNumber(Convert.ToInt32(dataMucCuoc.GetWrappedElementAt(realIndex).Data));
                panelListMucCuoc.transform.GetChild(i).GetComponent<Button>().interactable = true;

                realIndex++;
            }
        }else
        {
            for (int i = 0; i < dataMucCuoc.Size(); i++)
            {
                panelListMucCuoc.transform.GetChild(i).Find("TextChip").GetComponent<Text>().text = TextUtils.AbbreviateNumber(Convert.ToInt32(dataMucCuoc.GetWrappedElementAt(i).Data));
                panelListMucCuoc.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // SmartFox queues server events, and ProcessEvents dispatches them on the Unity main
        // thread. This is when OnExtensionResponse actually runs.
        if (sfs != null) sfs.ProcessEvents();
    }

    private void OnDestroy()
    {
        if (sfs != null) sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    public void OnChangeBet()
    {
        // Only the player whose PlayerId matches the dealer id may open the panel, which slides to
        // the origin. Everyone else gets a "not a dealer" notice.
        if (sfs.MySelf.PlayerId == DealerIDManager.Instance.dealerID)
        {
            StartCoroutine(MovePanelHelper.Instance.MoveToPos(transform.parent.gameObject, Vector3.zero));
        } else
        {
            GameObject panelNotice = Instantiate<GameObject>(panelNoticePrefab, transform.position, transform.rotation);
            panelNotice.GetComponent<PanelNotice>().Notice = LanguageHelper.GetText(LanguageHelper.NOT_DEALER_IN_TABLE, "You are not a dealer");

            panelNotice.transform.SetParent(canvasMain.transform);
            panelNotice.transform.localScale = Vector3.one;

            panelNotice.GetComponent<PanelNotice>().transformPos = posShowNotice;

            panelNotice.GetComponent<PanelNotice>().showHidePanel();
        }
        
    }

    public void ClosePanelChangeBet()
    {
        // Slides the parent panel back to the position saved in Start.
        StartCoroutine(MovePanelHelper.Instance.MoveToPos(transform.parent.gameObject, panelChangeBetOriginPos));
    }
}
