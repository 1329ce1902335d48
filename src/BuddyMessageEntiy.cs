/// <summary>
/// One chat line with a buddy, with the sender's user id and whether it is mine.
/// </summary>
public class BuddyMessageEntiy
{
    public string message;
    public int userId;
    public bool isItMe;
}
