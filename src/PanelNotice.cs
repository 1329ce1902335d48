using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short notice (toast): showHidePanel shows Notice at transformPos, then removes the panel
/// after timeShow.
/// </summary>
public class PanelNotice : MonoBehaviour
{
    public Text txNotice;
    public Transform transformPos;
    public float timeShow = 2f;

    private string notice = string.Empty;
    public string Notice { set { notice = value; } }

    public void showHidePanel()
    {
        txNotice.text = notice;
        transform.position = transformPos.position;
        gameObject.SetActive(true);
        StartCoroutine(hidePanel());
    }

    IEnumerator hidePanel()
    {
        yield return new WaitForSeconds(timeShow);
        Destroy(gameObject);
    }
}
