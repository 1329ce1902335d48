/// <summary>
/// The signed-in player's profile.
/// </summary>
public class UserProfileEntity
{
    public int userId;
    /// <summary>
    /// Text fields start as empty strings rather than null.
    /// </summary>
    public string avatar = string.Empty;
    public int avatarType;
    public int vip;
    public bool isFreeUpdateName;
    public string fullName = string.Empty;
    /// <summary>
    /// money is a double, matching the double that UserInfo.open takes for its money text.
    /// </summary>
    public double money;
    public long vipPoint;
    public long nextPoint;
    public int rewardsNumber;
    public int inboxNumber;
    public bool isMau;
    public bool isProtected;
    /// <summary>
    /// Holds a SourceLogin value, whose Email member is 1.
    /// </summary>
    public SourceLogin source;
    public string countryCode = string.Empty;
    public int vAP;
    public long amountPay;
    public string userName = string.Empty;
    public string lastPayDay = string.Empty;
    public string lastLoginDay = string.Empty;
}
