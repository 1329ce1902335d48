using System;
using UnityEngine;

/// <summary>
/// Loading overlay (this panel's object). The timeout callback runs once when the overlay has
/// stayed up longer than timeout seconds; with no callback set, the no-internet GUI event is raised.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public float timeout = 30f;

    private float timeShown;
    private bool isShowing;
    private Action onLoadingTimeout;

    void Update()
    {
        if (isShowing && Time.time - timeShown > timeout)
        {
            isShowing = false;
            if (onLoadingTimeout != null)
            {
                onLoadingTimeout();
            }
            else
            {
                GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_NOTIFY_NO_INTERNET_CONNECTION, null);
            }
        }
    }

    public void ShowLoading(bool isShow)
    {
        isShowing = isShow;
        timeShown = Time.time;
        gameObject.SetActive(isShow);
    }

    public void SetOnLoadingTimeout(Action callback)
    {
        onLoadingTimeout = callback;
    }
}
