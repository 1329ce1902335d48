using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Reads the table's room variables and the players' "playerInfo" user variable.
/// </summary>
public class ShanFunction : MonoBehaviour
{
    public bool isDealer(User user)
    {
        return getPlayerInfoBool(user, "isDealer");
    }

    public bool isMePlaying(User user)
    {
        return getPlayerInfoBool(user, "isPlaying");
    }

    bool getPlayerInfoBool(User user, string key)
    {
        if (!user.ContainsVariable(ConstantData.USER_VARIABLE_PLAYER_INFO)) return false;
        var playerInfo = (SFSObject) user.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
        return playerInfo.GetBool(key);
    }

    /// <summary>
    /// Rounds left before the dealer changes; 0 when the room does not say.
    /// </summary>
    public int getCountDownDealer(Room room)
    {
        return (int) getRoomLong(room, "countDownDealer");
    }

    public long getMoneyBank(Room room)
    {
        return getRoomLong(room, "bankAccount");
    }

    /// <summary>
    /// The most a player may bet at this table.
    /// </summary>
    public long getMoneyDeck(Room room)
    {
        return getRoomLong(room, "moneyDeck");
    }

    long getRoomLong(Room room, string name)
    {
        if (!room.ContainsVariable(name)) return 0;
        return Convert.ToInt64(room.GetVariable(name).Value);
    }

    public long getMoneyUser(User user)
    {
        if (!user.ContainsVariable(ConstantData.USER_VARIABLE_PLAYER_INFO)) return 0;
        var playerInfo = (SFSObject) user.GetVariable(ConstantData.USER_VARIABLE_PLAYER_INFO).Value;
        return playerInfo.GetLong(ConstantData.USER_VARIABLE_PLAYER_INFO_MONEY_INGAME);
    }

    /// <summary>
    /// The user's quick bets (min, medium, big) from the "quickBet" array, or null without one.
    /// </summary>
    public List<long> getQuickBet(User user)
    {
        if (!user.ContainsVariable("quickBet")) return null;
        var arr = (ISFSArray) user.GetVariable("quickBet").Value;
        var list = new List<long>();
        for (int i = 0; i < arr.Size(); i++)
        {
            list.Add(Convert.ToInt64(arr.GetElementAt(i)));
        }
        return list;
    }
}
