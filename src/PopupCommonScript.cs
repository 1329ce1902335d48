/*
 * Shows a message popup with a title and up to three labelled buttons. The caller sets the texts
 * and one callback. Start binds each button to OnButtonClicked with its own EventType, and
 * OnButtonClicked passes that type on. The popup itself never hides or destroys anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two- or three-button popup. Each button calls the callback with its type; the caller closes
/// the popup.
/// </summary>
public class PopupCommonScript : MonoBehaviour
{
    public enum EventType
    {
        POSITIVE,
        NEGATIVE,
        NEGATIVE_ALL
    }

    public Text textTitle;
    public Text textMessage;
    public Button buttonPositive;
    public Button buttonNegative;
    public Button buttonNegativeAll;
    public Text textPositive;
    public Text textNegative;
    public Text textNegativeAll;

    private Action<EventType> eventCallback;

    void Start()
    {
        // Each lambda fixes its own EventType, so the three buttons share one handler and differ
        // only in the value passed.
        buttonPositive.onClick.AddListener(() => OnButtonClicked(EventType.POSITIVE));
        buttonNegative.onClick.AddListener(() => OnButtonClicked(EventType.NEGATIVE));
        buttonNegativeAll.onClick.AddListener(() => OnButtonClicked(EventType.NEGATIVE_ALL));
    }

    public void SetTitle(string title)
    {
        textTitle.text = title;
    }

    public void SetMessage(string message)
    {
        textMessage.text = message;
    }

    public void SetPositiveLabel(string label)
    {
        textPositive.text = label;
    }

    public void SetNegativeLabel(string label)
    {
        textNegative.text = label;
    }

    public void SetNegativeAllLabel(string label)
    {
        textNegativeAll.text = label;
    }

    /// <summary>
    /// Replaces the previous callback.
    /// </summary>
    public void SetEventCallback(Action<EventType> callback)
    {
        // Passing null clears the callback, after which every click is ignored.
        eventCallback = callback;
    }

    public void OnButtonClicked(EventType type)
    {
        // With no callback set, a click does nothing and the popup stays as it is.
        if (eventCallback != null)
        {
            eventCallback(type);
        }
    }
}
