using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Label whose text comes from the language map, else the default.
/// </summary>
public class TextLanguageComponent : MonoBehaviour
{
    public void SetText(string key, string defaultText)
    {
        GetComponent<Text>().text = LanguageHelper.GetText(key, defaultText);
    }
}
