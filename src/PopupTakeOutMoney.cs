/*
 * A popup that reads a whole-number amount from an input field and hands it to the callback set by
 * SetOnTakeOutCallback. The Max button only notifies its own callback, and the owner can then fill
 * the field through SetInputFieldMoneyCount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupTakeOutMoney : MonoBehaviour
{
    public InputField inputFieldMoneyCount;

    private Action<int> _callback;
    private Action buttonMaxCallback;

    public void SetOnTakeOutCallback(Action<int> callback)
    {
        _callback = callback;
    }

    public void OnButtonGetClicked()
    {
        if (inputFieldMoneyCount != null && !string.IsNullOrEmpty(inputFieldMoneyCount.text))
        {
            // int.Parse throws FormatException for non-numeric text and OverflowException beyond
            // the int range; in either case the callback never runs.
            int valueMoney = int.Parse(inputFieldMoneyCount.text);
            if (_callback != null)
            {
                // The field is cleared before the callback runs, and only when a callback is set.
                ResetInputFieldMoneyCount();
                _callback(valueMoney);
            }
        }
    }

    public void SetOnButtonMaxCallback(Action callback)
    {
        buttonMaxCallback = callback;
    }

    public void OnButtonMaxClicked()
    {
        if (buttonMaxCallback != null)
        {
            buttonMaxCallback();
        }
    }

    public void SetInputFieldMoneyCount(int count)
    {
        if (inputFieldMoneyCount != null)
        {
            inputFieldMoneyCount.text = count.ToString();
        }
    }

    public void ResetInputFieldMoneyCount()
    {
        if (inputFieldMoneyCount != null)
        {
            inputFieldMoneyCount.text = string.Empty;
        }
    }
}
