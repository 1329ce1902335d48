/*
 * Holds a card's face sprites, back sprite and index, and applies them, the sorting order,
 * visibility and tint to the SpriteRenderer fetched in Awake.
 */
using UnityEngine;

public class CardModel : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public Sprite[] faces;
    public Sprite cardBack;
    public int cardIndex;
    public int sortingOrder;
    public bool isFaceUp = false;
    public bool isMoveDone;



    public Color colorNormal;
    public Color colorDark;

    /// <summary>
    /// Picks the sprite from the isFaceUp field. The overload below uses its argument instead and
    /// leaves isFaceUp unchanged.
    /// </summary>
    public void ToggleFace()
    {
        if (isFaceUp)
        {
            // cardIndex must be a valid index into faces.
            spriteRenderer.sprite = faces[cardIndex];
        }
        else
        {
            spriteRenderer.sprite = cardBack;
        } 
        
    }

    public void ToggleFace(bool isShowFace)
    {
        if (isShowFace)
        {
            spriteRenderer.sprite = faces[cardIndex];
        }
        else
        {
            spriteRenderer.sprite = cardBack;
        }

    }

    public void setSortingOrder(int sortOrder)
    {
        spriteRenderer.sortingOrder = sortOrder;
    }

    public void hideShowSpriteRenderer(bool isEnable)
    {
        spriteRenderer.enabled = isEnable;
    }

    public void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Switches only the tint, to colorDark or colorNormal, and leaves the sprite as it is.
    /// </summary>
    public void changeColorCard(bool isDark)
    {
        if (isDark)
        {
            spriteRenderer.color = colorDark;
        }
        else
        {
            spriteRenderer.color = colorNormal;
        }
    }

    public SpriteRenderer getSpriteRenderer()
    {
        return spriteRenderer;
    }
    
}
