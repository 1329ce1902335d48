/*
 * Lobby tile for a single game. It can swap its name sprite and show or hide a highlight object,
 * and on Start it plays the highlight animation from a random point in its cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameItemScript : MonoBehaviour
{
    [SerializeField]
    public Image imageGameName;
    [SerializeField]
    public Image imageBackground;

    [SerializeField]
    public GameObject highlight;

    [SerializeField]
    public string gameId;

    [SerializeField]
    public Animator animator;
    
    public void SetGameName(Sprite spriteGameName)
    {
        if(imageGameName != null)
        {
            imageGameName.sprite = spriteGameName;
        }
    }

    void Start()
    {
        if(animator != null && animator.isActiveAndEnabled)
        {
            // Layer -1 plays the first state with this name. The random normalized start time
            // between 0 and 1 means tiles are not in step with each other.
            animator.Play("GameItemHighlight", -1, Random.Range(0.0f, 1.0f));
        }
    }

    public void SetHasHighligh(bool isHighlight)
    {
        // Throws if no highlight object is assigned, since there is no null check here.
        highlight.SetActive(isHighlight);
    }
}
