/*
 * Holds per-user levels, flags and links as public fields. Being [Serializable] lets Unity's
 * serializer fill it, so each field name must match its key exactly.
 */
using System;

/// <summary>
/// Per-user settings from the login data (JSON names).
/// </summary>
[Serializable]
public class UserConfigEntity
{
    public int auto_level;
    public int user_vip_autojr;
    public int user_vip_change_name;
    public int user_vip_giftcode;
    public int user_vip_rewardvideo;
    public int vipToKick;
    public int table_show_red;
    public bool is_auto_inbox;
    public bool is_has_rewardvideo;
    public bool enable_kbtn;
    public bool enable_shareCode;
    public bool enable_shareScreenshot;
    /// <summary>
    /// Each string field starts empty rather than null, so readers need no null check unless
    /// something assigns null.
    /// </summary>
    public string vipUrl = string.Empty;
    public string fp_url = string.Empty;
    public string gr_url = string.Empty;
    public string popUpInGame = string.Empty;
    public string fbShareHashTag = string.Empty;
    public string adminFbId = string.Empty;
    public string fbShareCodeLink = string.Empty;
    public string fbShareCodeHashtag = string.Empty;
    public string userIdPre = string.Empty;
}
