using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The invite panel of a table: shows the users the server suggests inviting.
/// </summary>
public class InviteController : MonoBehaviour
{
    public static InviteController Instance;

    public GameObject panelInvite;
    /// <summary>
    /// One name slot per suggested user; slots left over are hidden.
    /// </summary>
    public Text[] listTxUserSuggest;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        panelInvite.SetActive(false);
    }

    /// <summary>
    /// data.users: the suggested users, each with "fullName".
    /// </summary>
    public void onGetUserSuggest(SFSObject dataObject)
    {
        var data = (SFSObject) dataObject.GetSFSObject("data");
        var users = data.GetSFSArray("users");
        for (int i = 0; i < listTxUserSuggest.Length; i++)
        {
            bool isShow = i < users.Size();
            listTxUserSuggest[i].gameObject.SetActive(isShow);
            if (isShow)
            {
                listTxUserSuggest[i].text = ((SFSObject) users.GetElementAt(i)).GetUtfString("fullName");
            }
        }
        panelInvite.SetActive(true);
    }
}
