using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's info popup on a table, opened by tapping the player's seat. The kick button in
/// it is handled by PlayerController and ShanPlayerManager; the in-game chat sends to the user
/// opened here (IdSFSUserSelect).
/// </summary>
public class UserInfo : MonoBehaviour
{
    public static UserInfo Instance;

    public GameObject panelUserInfo;
    public Image imgAvatar;
    public Text txName;
    public Text txVip;
    public Text txMoney;
    public Text txUserId;
    public Button btClose;

    private int idSFSUserSelect = -1;
    public int IdSFSUserSelect { get { return idSFSUserSelect; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        btClose.onClick.AddListener(close);
        close();
    }

    public void open(int sfsUserId, Sprite avatar, string userName, int vip, double money, int userId)
    {
        idSFSUserSelect = sfsUserId;
        imgAvatar.sprite = avatar;
        txName.text = userName;
        txVip.text = "V" + vip;
        txMoney.text = "$ " + TextUtils.FormatChips(money);
        txUserId.text = "ID: " + userId;
        panelUserInfo.SetActive(true);
    }

    public void close()
    {
        panelUserInfo.SetActive(false);
    }
}
