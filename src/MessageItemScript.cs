using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Global chat bubble.
/// </summary>
public class MessageItemScript : MonoBehaviour
{
    public Text textMessage;
    public GameObject gameObjMessage;
}
