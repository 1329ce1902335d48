using Sfs2X.Entities;
using UnityEngine;

/// <summary>
/// The local player's seat ("User" object): shows the user through its PlayerController.
/// </summary>
public class UserController : MonoBehaviour
{
    public void viewUserInfo(User user)
    {
        PlayerController player = GetComponent<PlayerController>();
        player.PlayerSmartFox = user;
        player.viewInfo();
    }
}
