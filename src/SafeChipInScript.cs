/*
 * Drives one chip button: it shows the chip's abbreviated value and an xN count, enables the
 * button only while the count is positive, and on click passes SafeChipValue to the callback set
 * by SetOnButtonClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SafeChipInScript : MonoBehaviour
{
    public Text textCount;
    public GameObject _chip;
    
    private Action<long> buttonCallback;

    /// <summary>
    /// This is the value passed on click. It is separate from the label set by SetChipValue, so the
    /// owner must set both.
    /// </summary>
    public long SafeChipValue { get; set; }

    public void SetImageSprite(Sprite sprt)
    {
        _chip.GetComponent<Image>().sprite = sprt;
    }

    public void OnButtonSafeChipInClicked()
    {
        if (buttonCallback != null)
        {
            buttonCallback(this.SafeChipValue);
        }
    }

    public void SetChipValue(long value)
    {
        // The label is the Text component on _chip's first child.
        _chip.transform.GetChild(0).GetComponent<Text>().text = TextUtils.AbbreviateNumber(value);
    }

    public void SetSafeChipInCount(int count)
    {
        // A count of 0 or below clears the label and disables the button: 3 shows "x3", while 0
        // shows nothing.
        if (count > 0)
        {
            textCount.text = string.Format("x{0}", count);
            if (_chip != null)
            {
                _chip.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            textCount.text = string.Empty;
            if (_chip != null)
            {
                _chip.GetComponent<Button>().interactable = false;
            }
        }
    }

    public void SetOnButtonClicked(Action<long> callback)
    {
        this.buttonCallback = callback;
    }
}
