/*
 * A chip button that shows an abbreviated value on its first child's Text and, when clicked,
 * passes SafeChipValue to the callback set through SetOnButtonClicked; with no callback set, the
 * click does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SafeChipOutScript : MonoBehaviour
{
    public GameObject _chip;
    private Action<long> buttonCallback;
    
    /// <summary>
    /// Set separately from the label that SetChipValue writes.
    /// </summary>
    public long SafeChipValue { get; set; }

    public void OnButtonClicked()
    {
        if (buttonCallback != null)
        {
            buttonCallback(this.SafeChipValue);
        }
    }

    public void SetOnButtonClicked(Action<long> callback)
    {
        this.buttonCallback = callback;
    }

    public void SetImageSprite(Sprite sprt)
    {
        _chip.GetComponent<Image>().sprite = sprt;
    }

    public void SetChipValue(long value)
    {
        _chip.transform.GetChild(0).GetComponent<Text>().text = TextUtils.AbbreviateNumber(value);
    }
}
