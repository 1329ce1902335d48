/*
 * Animates a card flip by squeezing its x scale along a curve and swapping the sprite halfway,
 * then sets the final face through CardModel.
 */
using System.Collections;
using UnityEngine;

public class CardFlipper : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private CardModel cardModel;
    private Coroutine flipCoroutine;

    public AnimationCurve animationCurve;
    public float duration = .5f;

    private void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        cardModel = gameObject.GetComponent<CardModel>();
    }

    public void FlipCard(Sprite startImage, Sprite endImage, int cardIndex )
    {
        Debug.Log("Flip Card");
        // Stopping a running flip first keeps two coroutines from changing the scale at the same
        // time.
        if (flipCoroutine != null)
        {
            StopCoroutine(flipCoroutine);
        }
        flipCoroutine = StartCoroutine(Flip(startImage, endImage, cardIndex));
    }

    private IEnumerator Flip(Sprite startImage, Sprite endImage, int cardIndex )
    {
        spriteRenderer.sprite = startImage;

        float time = 0f;

        while (time < 1)
        {
            float scale = animationCurve.Evaluate(time);

            // time goes from 0 to 1 over duration seconds, so with duration 0.5 each frame adds
            // twice its delta time. The curve is read before this step, so the last frame uses a
            // value below 1.
            time += Time.deltaTime / duration;

            Vector3 localScale = transform.localScale;
            localScale.x = scale;
            transform.localScale = localScale;

            if (time >= .5f)
            {
                spriteRenderer.sprite = endImage;
            }

            yield return new WaitForFixedUpdate();
        }

        // cardIndex -1 ends on the card back. Any other index is stored and its face sprite is
        // shown, replacing endImage.
        if(cardIndex == -1)
        {
            cardModel.ToggleFace(false);
        }
        else
        {
            cardModel.cardIndex = cardIndex;
            cardModel.ToggleFace(true);
        }
        
        
    }

}
