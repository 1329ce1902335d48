using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Server notice banner: shows the text, then removes itself after timeShow seconds per time.
/// </summary>
public class IngameNotifyController : MonoBehaviour
{
    public Text textContent;
    public float timeShow = 5f;

    public void Show(string content, int times)
    {
        textContent.text = content;
        gameObject.SetActive(true);
        Destroy(gameObject, timeShow * times);
    }
}
