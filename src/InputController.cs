/*
 * Limits typed chat text to textLength characters and passes it to
 * ChatController.Instance.OnChatSendMessage when editing ends or the send button is pressed. Empty
 * text is never sent, and the field is cleared after each send.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
    [SerializeField]private GameObject inputField;
    private InputField txtInput;
    [SerializeField, Range(30, 100)] private int textLength = 100;

    // Use this for initialization
    private void Start()
    {
        txtInput = inputField.GetComponent<InputField>();
        // onValidateInput runs for each typed character, and returning '\0' rejects it; with
        // textLength 100, a field already holding 100 characters refuses the 101st.
        txtInput.onValidateInput += delegate (string input, int charIndex, char addedChar) {return MyValidate(txtInput.text, addedChar); };
        // Submit text
        txtInput.onEndEdit.AddListener(OnSubmitText);
    }

    char MyValidate(string text, char addedChar)
    {
        if (text.Length < textLength)
        {
            return addedChar;
        }
        else
        {
            return '\0';
        }
    }

    private void OnSubmitText(string arg0)
    {
        // onEndEdit also fires when the field loses focus, so leaving a non-empty field sends its
        // text.
        if (string.IsNullOrEmpty(arg0)) return;
        ChatController.Instance.OnChatSendMessage(arg0);
        txtInput.text = string.Empty;
    }

    public void OnSendButtonClicked()
    {
        if (string.IsNullOrEmpty(txtInput.text)) return;
        ChatController.Instance.OnChatSendMessage(txtInput.text);
        txtInput.text = string.Empty;
    }

}
