/*
 * On Start, if TextLanguageManager is initialized, sets the emoticon button label from its
 * "chatbox_bt_emoticon" entry; otherwise the label keeps its scene text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatLanguage : MonoBehaviour
{
    public Text bt_emoticon;

    // Use this for initialization
    private void Start()
    {
        if (TextLanguageManager.IsInitialized)
        {
            this.onChangeText();
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void onChangeText()
    {
        if (TextLanguageManager.MapText.ContainsKey("chatbox_bt_emoticon"))
        {
            bt_emoticon.text = TextLanguageManager.MapText["chatbox_bt_emoticon"];
        }
    }
}
