/// <summary>
/// Plain data: avatar and its type, money and player name.
/// </summary>
public class TopVipEntity
{
    public string avatar;
    public int avatarType;
    public long money;
    public string playerName;
}
