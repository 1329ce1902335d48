using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-button notice. OK runs every callback given, in order, then removes the popup.
/// </summary>
public class PopupErrorScript : MonoBehaviour
{
    public Text textTitle;
    public Text textMessage;
    public Button buttonOk;

    private Action onCallback;

    void Start()
    {
        buttonOk.onClick.AddListener(OnButtonOkClicked);
    }

    public void SetTitle(string title)
    {
        textTitle.text = title;
    }

    public void SetMessage(string message)
    {
        textMessage.text = message;
    }

    /// <summary>
    /// Adds to the callbacks; null adds nothing.
    /// </summary>
    public void SetOnCallback(Action callback)
    {
        if (callback != null)
        {
            onCallback += callback;
        }
    }

    public void OnButtonOkClicked()
    {
        if (onCallback != null)
        {
            onCallback();
        }
        Destroy(gameObject);
    }
}
