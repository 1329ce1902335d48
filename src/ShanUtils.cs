/*
 * Shared names for the Shan table's network traffic: CMD_ strings name commands coming from the
 * server, SEND_ strings name requests going to it, the PARAM_ strings are data keys, and
 * STATE_MSG_ runs from 1 to 7. All are static, so callers use them without an instance.
 * getStringViewMoneyShort picks the largest unit (B, M or K) that the amount's size reaches and
 * hands the work to viewShort; smaller amounts print as the whole number.
 */
using System.Globalization;

/// <summary>
/// Command names, data keys and state numbers of the Shan Koe Mee table, and the short money text.
/// </summary>
public class ShanUtils
{
    // Commands the server sends.
    public static readonly string CMD_DECK_CHANGESTATE = "shanChangeState";
    public static readonly string CMD_DECK_DEALING = "shanDealing";
    public static readonly string CMD_DECK_NEXTCARD = "shanNextCard";
    public static readonly string CMD_DECK_CHANGE_DEALER = "shanChangeDealer";
    public static readonly string CMD_DECK_ALL_PLAYER_BET = "shanAllPlayerBet";
    public static readonly string CMD_DECK_PLAYER_BET = "shanPlayerBet";
    public static readonly string CMD_DECK_EXCEPTION = "shanException";
    public static readonly string CMD_DECK_TABLEINFO = "shanTableInfo";
    public static readonly string CMD_DECK_SHOW_USER_3CARD = "shanShowUser3Card";
    public static readonly string CMD_DECK_SHOW_ALL = "shanShowAll";
    public static readonly string CMD_DECK_SHOW_SHAN = "shanShowShan";
    public static readonly string CMD_USER_CONNECTION_STATE = "shanUserConnectionState";
    public static readonly string CMD_DECK_COUNTDOWN_DEALER = "shanCountDownDealer";
    public static readonly string CMD_DECK_STOP_COUNTDOWN_DEALER = "shanStopCountDownDealer";
    public static readonly string CMD_DECK_BREAK_GAME = "shanBreakGame";
    public static readonly string CMD_DECK_CLEAR_GAME = "shanClearGame";

    // Requests the client sends.
    public static readonly string SEND_DECK_GETTABLEINFO = "shanGetTableInfo";
    public static readonly string SEND_DECK_GETMORECARD = "shanGetMoreCard";
    public static readonly string SEND_DECK_PLAYER_CANCEL_CARD = "shanPlayerCancelCard";
    public static readonly string SEND_DECK_SHOWUSER_3CARD = "shanSendShowUser3Card";
    public static readonly string SEND_DECK_SHOWHAND_ALL = "shanShowHandAll";
    public static readonly string SEND_DECK_PLAYER_BET = "shanBet";
    public static readonly string SEND_DECK_REUQEST_CANCEL_EXIT_ROOM = "shanCancelExitRoom";
    public static readonly string SEND_DECK_REUQEST_EXIT_ROOM = "shanExitRoom";

    // Keys of the state-change data.
    public static readonly string PARAM_GAMESTATE = "gameState";
    public static readonly string PARAM_DOWNTIME = "downTime";

    // Game states, in round order.
    public const int STATE_MSG_STARTGAME = 1;
    public const int STATE_MSG_DEALER_BET = 2;
    public const int STATE_MSG_PLAYER_BET = 3;
    public const int STATE_MSG_DEALCARDS = 4;
    public const int STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD = 5;
    public const int STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN = 6;
    public const int STATE_MSG_STOPGAME = 7;

    /// <summary>
    /// One decimal at most, cut rather than rounded: 1500 gives "1.5K", 2000000 gives "2M", 999
    /// gives "999".
    /// </summary>
    public static string getStringViewMoneyShort(long money)
    {
        // The size picks the unit, so a negative amount gets the same unit as its positive twin:
        // -1500 goes to K.
        long abs = money < 0 ? -money : money;
        // The largest unit is tested first, so 5000000000 gives 50 tenths and prints "5B", not an
        // M value.
        if (abs >= 1000000000) return viewShort(money, 1000000000, "B");
        if (abs >= 1000000) return viewShort(money, 1000000, "M");
        if (abs >= 1000) return viewShort(money, 1000, "K");
        return money.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Truncation never rounds up, so the number stays below 1000: 999999 gives 999.9K, not 1000K.
    /// </summary>
    static string viewShort(long money, long unit, string suffix)
    {
        // unit / 10 is 100 for K, so 1999 / 100 gives 19 tenths ("1.9K"), and -1550 gives -15
        // ("-1.5K"), because integer division cuts toward zero.
        long tenths = money / (unit / 10);
        // "0.#" drops a zero decimal, so 20 tenths print "2", and the invariant culture keeps "."
        // as the separator.
        return (tenths / 10.0).ToString("0.#", CultureInfo.InvariantCulture) + suffix;
    }
}
