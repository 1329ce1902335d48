/*
 * Switches the chat panel between the emoticon tab (id 0) and the chat tab (id 1). It swaps the
 * two button sprites and shows the matching scroll view, and the in-game chat input is shown only
 * with the chat tab. tabIdCurrent starts at 0 and clicking the current tab does nothing, so the
 * scene has to start with the emoticon view showing. Other ids update tabIdCurrent but change
 * nothing on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabController : MonoBehaviour {
    private int tabIdCurrent = 0;
    public GameObject bt_emoticon;
    public GameObject bt_chat;
    public Sprite spriteBTEnable;
    public Sprite spriteBTDisable;
    public GameObject scrollView_Chat;
    public GameObject inGameChat;
    public GameObject scrollView_Emoji;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void onClickChangeTab(int tabId)
    {
        if(this.tabIdCurrent != tabId)
        {
            tabIdCurrent = tabId;

            //emoticon
            if(this.tabIdCurrent == 0)
            {
                bt_emoticon.GetComponent<Image>().sprite = spriteBTEnable;
                scrollView_Emoji.SetActive(true);

                bt_chat.GetComponent<Image>().sprite = spriteBTDisable;
                scrollView_Chat.SetActive(false);

                inGameChat.SetActive(false);
            }
            else if(this.tabIdCurrent == 1)// chat
            {
                bt_chat.GetComponent<Image>().sprite = spriteBTEnable;
                scrollView_Chat.SetActive(true);
                inGameChat.SetActive(true);

                bt_emoticon.GetComponent<Image>().sprite = spriteBTDisable;
                scrollView_Emoji.SetActive(false);                
            }
        }
    }
}
