/*
 * Creates one button per sprite under this object and routes each click to
 * ChatController.Instance.onClickEmojiMove with the sprite's list position. That index selects
 * from listEmojiMoveOrefab, so both lists must be in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContentEmojiOtherPlayer : MonoBehaviour
{
    public GameObject emojiButtonPrefab;
    public List<Sprite> listSpriteFace;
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
                    ChatController.Instance.onClickEmojiMove(indexLocal);
                }
                );
            index++;
        }
    }
}
