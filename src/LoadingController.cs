using System;
using UnityEngine;

/// <summary>
/// Loading overlay (this panel's object). The timeout callback runs once when the overlay has
/// stayed up longer than timeout seconds.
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
