/*
 * Holds the UI references for one mail row and switches its unread and read markers so exactly one
 * of the two is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItemScript : MonoBehaviour
{

    public GameObject mailItem;
    public Text textFromUser;

    public Text textMailContent;

    public Text textChip;

    public Text textTime;

    public Image imageChip;

    public GameObject imgUnread;
    public GameObject imgRead;

    public bool IsHasAttach { get; set; }

    public void SetUnreadOrRead(bool isUnread)
    {
        imgUnread.SetActive(isUnread);
        imgRead.SetActive(!isUnread);
    }
}
