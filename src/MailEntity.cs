/*
 * Builds one inbox entry from a server SFSObject: Create reads five keys ("money", "safeId",
 * "fromUser", "note", "time") and copies each into the public field of the same name.
 */
using Sfs2X.Entities.Data;

/// <summary>
/// An inbox entry (a safe from a friend).
/// </summary>
public class MailEntity
{
    public long money;
    public int safeId;
    public string fromUser;
    public string note;
    public string time;

    public static MailEntity Create(ISFSObject obj)
    {
        MailEntity mail = new MailEntity();
        mail.money = obj.GetLong("money");
        mail.safeId = obj.GetInt("safeId");
        mail.fromUser = obj.GetUtfString("fromUser");
        mail.note = obj.GetUtfString("note");
        mail.time = obj.GetUtfString("time");
        return mail;
    }
}
