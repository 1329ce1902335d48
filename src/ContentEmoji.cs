/*
 * Creates one button per sprite in listSpriteFace under this object and shows the sprite on its
 * Image. A click sends the sprite's list position to chatController.onClickEmoji, which uses it to
 * pick from listEmojiPrefab, so both lists must be in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContentEmoji : MonoBehaviour
{
    public GameObject emojiButtonPrefab;
    public List<Sprite> listSpriteFace;
    public ChatController chatController;
    // Use this for initialization
    private void Start()
    {
        processClone();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void processClone()
    {
        int index = 0;
        foreach (Sprite sp in listSpriteFace)
        {
            GameObject cloneItem = Instantiate<GameObject>(emojiButtonPrefab, this.transform);
            Image spFace = cloneItem.GetComponent<Image>();
            spFace.sprite = sp;
            Button buttonItem = cloneItem.GetComponent<Button>();
            // Copied per iteration so each button's lambda captures its own index.
            int indexLocal = index;
            buttonItem.onClick.AddListener(
                () => {
                    chatController.onClickEmoji(indexLocal);
                }
                );
            index++;
        }
    }
}
