using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forced first-rename panel: OK hands the typed name to the callback and closes the panel.
/// </summary>
public class PanelChangeNameScript : MonoBehaviour
{
    public InputField inputFieldChangeName;
    public Button buttonOk;

    private Action<string> changeNameCallback;

    void Start()
    {
        buttonOk.onClick.AddListener(OnButtonOkClicked);
    }

    public void SetChangeNameCallback(Action<string> callback)
    {
        changeNameCallback = callback;
    }

    /// <summary>
    /// An empty name is ignored.
    /// </summary>
    public void OnButtonOkClicked()
    {
        if (!string.IsNullOrEmpty(inputFieldChangeName.text) && changeNameCallback != null)
        {
            changeNameCallback(inputFieldChangeName.text);
            inputFieldChangeName.text = string.Empty;
            gameObject.SetActive(false);
        }
    }
}
