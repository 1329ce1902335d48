/*
 * Drives the bowl's Animator through an integer "state" parameter and shows three dice faces by
 * swapping sprites on the dice objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class BowlBaucuaController : MonoBehaviour {

    private Animator anim;
    public AudioHiloManager audioManager;
    public List<Sprite> listFaceDice;

    public List<GameObject> listDice;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void startMoveEndGame()
    {
        // State 1 plays the end-game move and state 2 the start-game move; each matching end
        // method sets state back to 0.
        anim.SetInteger("state", 1);
    }

    public void eventEndMoveEndGame()
    {
        anim.SetInteger("state", 0);
    }

    public void startMoveStartGame()
    {
        anim.SetInteger("state", 2);
    }

    public void eventEndMoveStartGame()
    {
        anim.SetInteger("state", 0);
    }

    public void eventSoundShowEnd()
    {
        audioManager.startSoundShowEnd();
    }

    public void showDice(List<int> listDiceValue)
    {
        // Only a list of exactly three values is shown; any other count changes nothing.
        if(listDiceValue.Count == 3)
        {
            for(int i=0;i < listDiceValue.Count; i++)
            {
                int diceValue = listDiceValue[i];
                // Dice values are 1-based, so [1, 4, 6] puts face sprites 0, 3 and 5 on dice 0, 1
                // and 2.
                diceValue--;
                SpriteRenderer spriteRender = listDice[i].GetComponent<SpriteRenderer>();
                spriteRender.sprite = listFaceDice[diceValue];
            }
        }
    }
}
