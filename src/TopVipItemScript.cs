/*
 * Renders a leaderboard row's rank from a zero-based index, with the number enlarged by a
 * TextMeshPro size tag.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TopVipItemScript : MonoBehaviour
{

    public TextMeshProUGUI textTop;

    public Text textName;

    public Text textMoney;

    public GameObject panelAvatar;

    public void SetTopText(int index)
    {
        string str = "<size=+10>{0}</size>";
        // Ranks from 4 up get a white-to-gray gradient and no suffix; index 0 gives 1st, 1 gives
        // 2nd, 2 gives 3rd, and a negative index sets no text.
        if (index > 2)
        {
            VertexGradient vg;
            vg = new VertexGradient();
            vg.topLeft = Color.white;
            vg.topRight = Color.white;
            vg.bottomLeft = Color.gray;
            vg.bottomRight = Color.gray;
            textTop.colorGradient = vg;

            textTop.text = string.Format(str, (index + 1));
        }
        else if (index == 0)
        {
            textTop.text = string.Format(str, (index+1)) + "st";
        } else if(index == 1)
        {
            textTop.text = string.Format(str, (index + 1)) + "nd";
        }else if(index == 2)
        {
            textTop.text = string.Format(str, (index + 1)) + "rd";
        }
    }
}
