/// <summary>
/// GUIManager event types.
/// </summary>
public class GUIEvent
{
    /// <summary>
    /// Each value equals its constant's name, so every name here is a distinct key in GUIManager's
    /// listener dictionary, and a listener must register the same string that the notifier raises.
    /// </summary>
    public const string GUI_BUDDY_NEW_REQUEST = "GUI_BUDDY_NEW_REQUEST";
    public const string GUI_BUDDY_MESSAGE = "GUI_BUDDY_MESSAGE";
    public const string GUI_LIFE_TIME_FREE_CHIP = "GUI_LIFE_TIME_FREE_CHIP";
    public const string GUI_USER_LINK_ACCOUNT = "GUI_USER_LINK_ACCOUNT";
    public const string GUI_USER_CHANGE_PWD = "GUI_USER_CHANGE_PWD";
    public const string GUI_REWARD_ADS_REMAINING = "GUI_REWARD_ADS_REMAINING";
    /// <summary>Value: the money as a boxed double.</summary>
    public const string GUI_USER_VARIABLE_UPDATE_MONEY = "GUI_USER_VARIABLE_UPDATE_MONEY";
    public const string GUI_USER_VARIABLE_UPDATE_NAME = "GUI_USER_VARIABLE_UPDATE_NAME";
    public const string GUI_USER_VARIABLE_UPDATE_INBOX = "GUI_USER_VARIABLE_UPDATE_INBOX";
    public const string GUI_USER_VARIABLE_UPDATE_REWARDS = "GUI_USER_VARIABLE_UPDATE_REWARDS";
    public const string GUI_USER_VARIABLE_UPDATE_VIP = "GUI_USER_VARIABLE_UPDATE_VIP";
    public const string GUI_USER_VARIABLE_UPDATE_ISMAU = "GUI_USER_VARIABLE_UPDATE_ISMAU";
    public const string GUI_NOTIFY_USER_BANNED = "GUI_NOTIFY_USER_BANNED";
    public const string GUI_NOTIFY_CONNECTION_RETRY = "GUI_NOTIFY_CONNECTION_RETRY";
    public const string GUI_NOTIFY_CONNECTION_RESUME = "GUI_NOTIFY_CONNECTION_RESUME";
    /// <summary>
    /// LoadingController raises this with a null value when its overlay outlasts the timeout and no
    /// timeout callback was set.
    /// </summary>
    public const string GUI_NOTIFY_NO_INTERNET_CONNECTION = "GUI_NOTIFY_NO_INTERNET_CONNECTION";
}
