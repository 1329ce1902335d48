using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values shared by the card tables: commands, exit targets, the other players' avatar layout and
/// the table bet levels.
/// </summary>
public class HiloUtils
{
    public static readonly string CMD_DECK_USER_SUGGEST = "deckUserSuggest";
    public static readonly string CMD_DECK_REUQEST_EXIT_ROOM = "deckRequestExitRoom";

    // The "lobby" value of an exit reply: back to the game list or to the room list.
    public const int EXIT_ROOM_SCENE_LIST_GAME = 1;
    public const int EXIT_ROOM_SCENE_LIST_ROOM = 2;

    public static readonly Vector3 Scale_Player_Other = new Vector3(0.8f, 0.8f, 1f);
    public static readonly float Delta_Y_Avatar = 0.3f;

    /// <summary>
    /// Table bet levels, ascending.
    /// </summary>
    public static readonly List<long> listMoneyMusty = new List<long>
    {
        1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000
    };

    /// <summary>
    /// The highest bet level not above money, or the lowest level: 25 gives 20.
    /// </summary>
    public static long getMoneyTabelReq(long money)
    {
        return listMoneyMusty[CommonUtils.getIndexMustyMax(money)];
    }
}
