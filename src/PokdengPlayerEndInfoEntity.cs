/*
 * Parses one player's end-of-round result from a SmartFox object: seat id, point total, card
 * values, money, win flag and multiplier, dealer flag and card rank. isError stays true unless
 * every read succeeds.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokdengPlayerEndInfoEntity
{
    public int playerId;
    public int pointCard;
    public List<int> listCardIndex;
    public long money;
    public int isPlayerWin;
    public int countNhanWin;
    public bool isDealer;
    public long bankMoney;

    public string playerCardsRank;
    public bool isError;
    public PokdengPlayerEndInfoEntity(SFSObject dataInfo)
    {
        // Starts as failed; an exception from a missing key or a wrong type leaves it true, and
        // the fields read before the exception keep their values.
        isError = true;
        try
        {
            playerId = dataInfo.GetInt("playerId");
            pointCard = dataInfo.GetInt("total");
            var playerCards = dataInfo.GetSFSArray("playerCards");
            // When playerCards is null, listCardIndex stays null rather than empty; otherwise each
            // element's value int becomes one entry, in array order.
            if (playerCards != null)
            {
                listCardIndex = new List<int>();
                for (int i = 0; i < playerCards.Size(); i++)
                {
                    var card = (SFSObject)playerCards.GetElementAt(i);
                    int cardIndex = card.GetInt("value");
                    listCardIndex.Add(cardIndex);
                }
            }
            money = dataInfo.GetLong("money");

            bankMoney = dataInfo.GetLong("bankMoney");
            isPlayerWin = dataInfo.GetInt("isPlayerWin");
            countNhanWin = dataInfo.GetInt("multipleWinTimes");
            isDealer = dataInfo.GetBool("isDealer");
            playerCardsRank = dataInfo.GetUtfString("playerCardsRank");
            Debug.Log(" playerCardsRank: " + playerCardsRank);
            isError = false;
        }
        catch (Exception )
        {
            isError = true;
        }
    }
} 
