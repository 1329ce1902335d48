using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Table search box. It passes the typed table id to the callback the lobby registered.
/// </summary>
public class SearchTableScript : MonoBehaviour
{
    [SerializeField]
    public InputField inputFieldTableId;


    private Action<int> _callback;

    // Start is called before the first frame update
    void Start()
    {
        inputFieldTableId.placeholder.GetComponent<Text>().text = LanguageHelper.GetText(LanguageHelper.ENTER_TABLE_ID, "Enter table ID...");
    }
    public void SetOnSearchCallback(Action<int> callback)
    {
        this._callback = callback;
    }
    public void OnButtonFindClicked()
    {
        // Empty text, or text that is not a whole number, does nothing.
        if (inputFieldTableId != null && !string.IsNullOrEmpty(inputFieldTableId.text))
        {
            int tableId;
            if (int.TryParse(inputFieldTableId.text, out tableId) && _callback != null)
            {
                // Input is cleared only when a callback exists. Without one, the typed id stays.
                inputFieldTableId.text = string.Empty;
                _callback(tableId);
            }
        }
    }
}
