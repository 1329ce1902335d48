using System.Collections.Generic;

/// <summary>
/// Messages with one buddy, oldest first.
/// </summary>
public class BuddyMessage
{
    public List<BuddyMessageEntiy> Messages = new List<BuddyMessageEntiy>();
    public bool hasNewMessage;
}
