/*
 * Fills in the table info labels when the scene starts, using localized label text when
 * TextLanguageManager has it and English defaults otherwise. The room number is the id of the
 * SmartFox room last joined. The bet line comes either from that room's moneyReq variable or from
 * the player's own money.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using UnityEngine.UI;

public class TableInfoController : MonoBehaviour
{

    public UnityEngine.UI.Text txTableId;
    public UnityEngine.UI.Text txTableAmount;

    public bool isShowMoneyTrue = true;

    string str_tx_table_info_id = "Room No.";
    string str_tx_table_info_amount = "Table Bet";

    void Start()
    {
        if (TextLanguageManager.IsInitialized)
        {
            if (TextLanguageManager.MapText.ContainsKey(LanguageHelper.ROOM_NO))
            {
                str_tx_table_info_id = TextLanguageManager.MapText[LanguageHelper.ROOM_NO];
            }

            if (TextLanguageManager.MapText.ContainsKey(LanguageHelper.ROOM_BET))
            {
                str_tx_table_info_amount = TextLanguageManager.MapText[LanguageHelper.ROOM_BET];
            }
        }


        if (SmartFoxConnection.IsInitialized)
        {
            SmartFox sfs = SmartFoxConnection.Connection;
            Room room = sfs.LastJoinedRoom;

            int intTableId = room.Id;
            txTableId.text = str_tx_table_info_id + ": " + intTableId;

            if (isShowMoneyTrue)
            {
                // get moneyreq from room
                int moneyReq = 0;
                // A null moneyReq value leaves the bet at 0.
                if (room.GetVariable("moneyReq").Value != null)
                {
                    moneyReq = (int)room.GetVariable("moneyReq").Value;
                }
                string sMoneyReq = ShanUtils.getStringViewMoneyShort(moneyReq);
                txTableAmount.text = str_tx_table_info_amount + ": " + sMoneyReq;
            }
            else
            {
                double money = (double)sfs.MySelf.GetVariable(ConstantData.USER_VARIABLE_MONEY).Value;
                // Player money is scaled down by 1000 and rounded before HiloUtils maps it to a
                // table bet; for example, 12,600 becomes 12.6 and then 13. Mathf.Round sends exact
                // halves to the even number, so 2,500 becomes 2.
                money /= 1000;
                long roundMoney = (long)Mathf.Round((float)money);
                roundMoney = HiloUtils.getMoneyTabelReq(roundMoney);
                string sMoneyReq = ShanUtils.getStringViewMoneyShort(roundMoney);
                txTableAmount.text = str_tx_table_info_amount + ": " + sMoneyReq;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


}
