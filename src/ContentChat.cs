/*
 * Builds one button per phrase in ChatConstantData.listContentChat under this object, in list
 * order. Each button's first child Text shows the phrase, and a click calls
 * chatController.onClickChatItem with that phrase's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentChat : MonoBehaviour {
    public GameObject buttonItemChatPrefab;
    public ChatController chatController;
	// Use this for initialization
	void Start () {
        this.cloneChatContent();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void cloneChatContent()
    {
        int index = 0;
        foreach(string content in ChatConstantData.listContentChat)
        {
            GameObject buttonChatItem = Instantiate<GameObject>(this.buttonItemChatPrefab,this.transform);
            Text textContent = buttonChatItem.transform.GetChild(0).GetComponent<Text>();
            textContent.text = content;
            Button buttonItem = buttonChatItem.GetComponent<Button>();
            // Each iteration copies the index into a fresh variable so every lambda keeps its own
            // value instead of sharing the final count.
            int indexLocal = index;
            buttonItem.onClick.AddListener(
                () => {
                    chatController.onClickChatItem(indexLocal);
                }
                );
            index++;
        }
    }
}
