using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;

/// <summary>
/// One player's end-of-round result on the Shan table, read from the server's SFSObject.
/// </summary>
public class PlayerEndInfoEntity
{
    public int playerId;
    public int pointCard;
    public List<int> listCardIndex;
    public long money;
    public bool isPlayerWin;
    public int countNhanWin;
    public bool isDealer;
    public long bankMoney;

    public bool isError;

    public PlayerEndInfoEntity(SFSObject dataInfo)
    {
        // Cleared only after every field has been read, so a partial parse is still flagged.
        isError = true;
        try
        {
            playerId = dataInfo.GetInt("playerId");
            pointCard = dataInfo.GetInt("total");
            var playerCards = dataInfo.GetSFSArray("playerCards");
            if (playerCards != null)
            {
                listCardIndex = new List<int>();
                for (int i = 0; i < playerCards.Size(); i++)
                {
                    var card = (SFSObject) playerCards.GetElementAt(i);
                    listCardIndex.Add(card.GetInt("value"));
                }
            }
            money = dataInfo.GetLong("money");
            bankMoney = dataInfo.GetLong("bankMoney");
            isPlayerWin = dataInfo.GetBool("isPlayerWin");
            countNhanWin = dataInfo.GetInt("multipleWinTimes");
            isDealer = dataInfo.GetBool("isDealer");
            isError = false;
        }
        catch (Exception)
        {
            isError = true;
        }
    }
}
