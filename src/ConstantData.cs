/*
 * Central table of string and number constants: stored-value keys, SmartFox extension command
 * names, room and user variable names, card type labels, language and country codes, and room
 * money tiers. UserDef repeats the user variable names under its own field names. Nothing here
 * holds logic. Callers such as CommonUtils and SmartFoxConnection read these values, so changing a
 * string changes what is stored or sent everywhere it is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstantData
{
    /// <summary>
    /// SmartFoxConnection.OnApplicationPause sends these as empty extension requests when the app
    /// goes to the background or returns.
    /// </summary>
    public static readonly string EXT_ON_BACKGROUND = "onBackground";
    public static readonly string EXT_ON_FOREGROUND = "onForeground";

    /// <summary>
    /// KEY_TIMESTAMP is the PlayerPrefs key under which CommonUtils.GetFirstTimeStamp keeps the
    /// first-launch time in epoch milliseconds. Renaming it makes the stored value unreachable, so
    /// a new first-launch time would be recorded.
    /// </summary>
    public const string KEY_DEVICE_ID = "TVP.DeviceId";
    public const string KEY_TIMESTAMP = "TVP.Timestamp";
    public const string KEY_LANGUAGE = "TVP.systemLanguage";
    public const string KEY_SOUND_SFX = "TVP.SoundSFX";
    public const string KEY_MUSIC = "TVP.Music";
    public const string KEY_LOGIN_SESSION = "TVP.LoginSession";
    public const string KEY_LOGIN_NAME = "TVP.LoginName";
    public const string KEY_GENERATEDID = "TVP.GENERATEDID";
    public const string KEY_USER_ID = "TVP.UserId";
    public const string KEY_USER_IP = "TVP.UserIP";
    public const string KEY_KEYHASH = "TVP.KeyHash";
    public const string KEY_ENABLE_REGISTER = "TVP.KeyEnableRegister";
    public const string KEY_NEED_RQ_BN = "TVP.NeedRequestBn";
    public const string KEY_POPUP_INVITATION_ENABLE = "TVP.PopupInvitationEnable";
    public const string KEY_InstanceID_GG = "TVP.InstanceIDGG";
    public const string KEY_SHOW_POPUP_OUT_MONEY = "TVP.showpopup_outmoney";

    /// <summary>
    /// These 0 and 1 values match the literals AddFacebookMessage checks in its install callback.
    /// </summary>
    public static readonly int SWITCH_OFF = 0;
    public static readonly int SWITCH_ON = 1;

    /// <summary>
    /// These are plain floats with no unit fixed here; each caller decides how to read them.
    /// </summary>
    public static readonly float TIMEOUT = 30;
    public static readonly float FADING_TIME = 5f;

    //Extension command
    public static readonly string EXT_ERROR_CODE = "err_code";
    /// <summary>
    /// EXT_ERROR_CODE and EXT_ERROR_MSG use the err_ spelling, while ERROR_CODE and ERROR_MESSAGE
    /// further down use errorCode and errorMessage. A lookup must use whichever key the data
    /// actually carries.
    /// </summary>
    public static readonly string EXT_ERROR_MSG = "err_msg";
    /// <summary>
    /// The EXT_ strings are extension command names, the form in which SmartFoxConnection sends
    /// EXT_ON_BACKGROUND. Each is used verbatim, so the exact text, letter case included, must be
    /// kept.
    /// </summary>
    public static readonly string EXT_ROOM_AUTO_JOIN = "autoJR";
    public static readonly string EXT_ROOM_AUTO_JOIN_LAST_ROOM = "autoJLR";
    public static readonly string EXT_ROOM_JOIN = "joinRoom";
    public static readonly string EXT_SUGGEST_PIVOT = "suggestPivot";
    public static readonly string EXT_TOP_VIP = "topVip";
    public static readonly string EXT_CHANGE_AVATAR = "changeAvartar";
    public static readonly string EXT_CHANGE_NAME = "changeName";
    public static readonly string EXT_ROOM_GROUP_SUBSCRIBE = "subcribeGroup";
    public static readonly string EXT_ROOM_GROUP_UNSUBSCRIBE = "unSubcribeGroup";
    public static readonly string EXT_GET_GLOBAL_CHAT_HISTORY = "getPublicChatHistory";
    public static readonly string EXT_AUTO_UPDATE_MONEY = "updateMoney";
    public static readonly string EXT_AUTO_BONUS_NEW_ACC = "bonusNewAcc";
    public static readonly string EXT_AUTO_NOTIFY_INGAME = "notifyIngame";
    public static readonly string EXT_LIFE_TIME_FREE_CHIP = "lifeTimeFreeChips";
    public static readonly string EXT_LINK_ACCOUNT = "linkAccountIngame";
    public static readonly string EXT_CHANGE_PWD = "changeLinkAccountIngamePassword";
    public static readonly string EXT_KICK_USER = "kickUser";
    public static readonly string EXT_BEING_KICKED = "beingKicked";
    public static readonly string EXT_BOMMAU_GET_ENABLE_CHANEL = "getListBomMauChannelV2";
    public static readonly string EXT_SAFE_GET_FROM_FRIEND = "getSafeFromFriend";
    public static readonly string EXT_SAFE_GET_FROM_MYSELF = "getSafeFromMyself";
    public static readonly string EXT_SAFE_SEND_TO_FRIEND = "sendToFriend";
    public static readonly string EXT_SAFE_SEND_TO_MYSELF = "sendToMyself";
    public static readonly string EXT_SAFE_RECEIVE = "receiveSafe";
    public static readonly string EXT_SAFE_TAKE_OUT_MONEY = "takeOutMoney";
    //Extension buddy command

    public const string EXT_BUDDY_ADD_BUDDY = "addBuddy";
    /// <summary>
    /// The buddy commands are const rather than static readonly. They can therefore serve as switch
    /// case labels and are fixed into each use site when built.
    /// </summary>
    public const string EXT_BUDDY_ACCEPT_BUDDY = "acceptBuddy";
    public const string EXT_BUDDY_GET_REQ_BUDDY = "getReqBuddy";
    public const string EXT_BUDDY_CANCLE_REQ_BUDDY = "cancleReqBuddy";
    public const string EXT_BUDDY_REMOVE_BUDDY = "removeBuddy";
    public const string EXT_BUDDY_FIND_USER_BY_ID = "findUserById";
    public const string EXT_BUDDY_NOTIFY_HAVE_REQ_BUDDY = "notiReqBuddy";
    public const string EXT_RECEIVE_CHIP_BY_SHARE_FB = "receiveChipByShareFB";

    //Card type
    public const string CARDS_TYPE_UNKNOWN = "UNKNOWN";
    /// <summary>
    /// Each card type field holds its own suffix as text; for example, CARDS_TYPE_UNKNOWN is
    /// "UNKNOWN". The string value, not the field name, is what a comparison sees.
    /// </summary>
    public const string CARDS_TYPE_NORMAL = "NORMAL";
    public const string CARDS_TYPE_STRAIGHT = "STRAIGHT";
    public const string CARDS_TYPE_STRAGIHT_FLUSH = "STRAGIHT_FLUSH";
    public const string CARDS_TYPE_TRIBLE_ROYAL = "TRIBLE_ROYAL";
    public const string CARDS_TYPE_TRIBLE = "TRIBLE";
    public const string CARDS_TYPE_POK8 = "POK8";
    public const string CARDS_TYPE_POK9 = "POK9";

    /// <summary>
    /// This list holds only en and my; th and id exist as codes below but are not in it. It can
    /// name EN_LANG and MY_LANG before their declarations because const values need no
    /// initialization order.
    /// </summary>
    public static List<string> listLanguageSupport
    = new List<string>
    {
        EN_LANG,
        MY_LANG
    };

    public const string EN_LANG = "en";
    public const string MY_LANG = "my";
    public const string TH_LANG = "th";
    public const string ID_LANG = "id";

    /// <summary>
    /// These are upper-case two-letter country codes, kept apart from the lower-case language codes
    /// above.
    /// </summary>
    public const string COUNTRY_CODE_MM = "MM";
    public const string COUNTRY_CODE_TH = "TH";
    public const string COUNTRY_CODE_ID = "ID";
    public const string COUNTRY_CODE_HK = "HK";
    public const string COUNTRY_CODE_VN = "VN";

   
    /// <summary>
    /// These command names are static but not readonly, so any code may reassign them at run time.
    /// </summary>
    public static string GET_PROFILE_CMD = "getProfiler";
    public static string GET_LISTGAME = "getListGame";
    public static string CREATE_ROOM_CMD = "createRoom";

    public static string USER_PROFILE = "userProfile";


    /// <summary>
    ///  
    ///  GAME
    /// 
    /// </summary>
    /// 

    public static string ERROR_CODE = "errorCode";
    public static string ERROR_MESSAGE = "errorMessage";

    /// <summary>
    /// ROLE_USER_ID, USER_VARIABLE_USERID and UserDef.USER_ID_VARIABLE all hold "userId", and
    /// ROOM_VARIABLE_MONEY shares "money" with the user fields. They are separate fields, so
    /// editing one leaves the others unchanged.
    /// </summary>
    public static string ROLE_USER_ID = "userId";

    public static string ROOM_GROUP_ID = "groupId";
    public static string ROOM_ID = "roomId";

    public static string ROOM_VARIABLE_MONEY = "money";
    public static string  ROOM_VARIABLE_MAX_USER = "maxUser";
    public static string ROOM_VARIABLE_IS_FAST = "isFast";
    public static string ROOM_VARIABLE_GAMESTATE = "gameState";

    /// <summary>
    /// Room money tiers are 500, 10 * 1000 = 10,000 and 500 * 1000 = 500,000, all long constants.
    /// </summary>
    public const long ROOM_MONEY_LEVEL_0 = 500;
    public const long ROOM_MONEY_LEVEL_1 = 10 * 1000;
    public const long ROOM_MONEY_LEVEL_2 = 500 * 1000;

    public static string USER_VARIABLE_FULLNAME = "fullName";
    public static string USER_VARIABLE_USERID = "userId";
    public static string USER_VARIABLE_MONEY = "money";
    public static string USER_VARIABLE_AVATAR = "avatar";
    public static string USER_VARIABLE_AVATARTYPE = "avatarType";
    public static string USER_VARIABLE_VIP = "vip";

    public static string USER_VARIABLE_PLAYER_INFO = "playerInfo";
    public static string USER_VARIABLE_PLAYER_INFO_MONEY_INGAME = "moneyIngame";

    /// <summary>
    /// The source codes are 0 and 2; no constant here is defined for 1.
    /// </summary>
    public const int USER_SOURCE_FACEBOOK = 0;
    public const int USER_SOURCE_PLAYNOW = 2;

    public static string USER_UP_VIP_LV = "userUpVipLv";
    public static string USER_BANNED = "userBanned";
    public static string USER_CHANGE_ROOM = "userChangeRoom";
    public static string CHANGE_TABLE_BET = "changeTableBet";

    public static string GAMESTATE_WAIT_USER = "WAIT_USER";


    public static string CMD_DAILY_LOGIN_INFO = "getRecvChipDailyInfo";
    public static string CMD_RECEIVE_DAILY_GIFT = "recvChipDaily";

    public static string CMD_FREE_CHIP_INFO = "getIntermissionInfo";
    public static string CMD_RECEIVE_FREE_CHIP = "recvChipByIntermission";

    public static string CMD_RECEIVE_GIFT_CODE = "receiveGiftCode";

    public static string EXT_REWARD_VIDEO_ADS_FINISHED = "finishedVideoAds";
    public static string EXT_REWARD_VIDEO_ADS_REMAINING = "getTotalVideoAdsRemain";


}

/// <summary>
/// Names the user variables under a second set of fields. Several values equal ones in
/// ConstantData, such as "fullName", "avatar", "vip" and "money".
/// </summary>
public class UserDef
{
    public static readonly string USER_ID_VARIABLE = "userId";
    public static readonly string USER_AVATAR_VARIABLE = "avatar";
    public static readonly string USER_AVATAR_TYPE_VARIABLE = "avatarType";
    public static readonly string USER_VIP_VARIABLE = "vip";
    public static readonly string USER_EMAIL_VARIABLE = "email";
    public static readonly string USER_IS_FREE_UPDATE_NAME_VARIABLE = "isFreeUpdateName";
    public static readonly string USER_FULL_NAME_VARIABLE = "fullName";
    public static readonly string USER_MONEY_VARIABLE = "money";
    public static readonly string USER_VIP_POINT_VARIABLE = "vipPoint";
    public static readonly string USER_NEXT_POINT_VARIABLE = "nextPoint";
    public static readonly string USER_REWARDS_NUMBER_VARIABLE = "totalAvailableRewards";
    public static readonly string USER_INBOX_NUMBER_VARIABLE = "totalAvailableInboxs";
    public static readonly string USER_INBOX_LAST_LOGIN_DAY = "lastLoginDay";
    public static readonly string USER_INBOX_LAST_PAY_DAY = "lastPayDay";
    public static readonly string USER_INBOX_USERNAME = "userName";
    public static readonly string USER_INBOX_AMOUNT_PAY = "totalMoneyBought";
    public static readonly string USER_COUNTRY_CODE = "countryCode";

    public static readonly string USER_VAP = "vAP";
    public static readonly string USER_IS_MAU = "isMau";
    public static readonly string USER_IS_PROTECTED = "isProtected";
    public static readonly string USER_SOURCE = "source";

}
