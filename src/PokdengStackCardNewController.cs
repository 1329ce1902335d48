/*
 * Plays a card stack's reveal animations by setting the Animator's integer state, and flips every
 * child card.
 */
using UnityEngine;

public class PokdengStackCardNewController : MonoBehaviour {

	public Animator animator;
    // Use this for initialization
   
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
			
	}
		   
    /// <summary>
    /// Toggles the face of each child; every child must carry a CardModel.
    /// </summary>
    public void eventOnShowCard()
    {
        for(int i=0; i< transform.childCount; i ++)
        {
            GameObject cardObj = transform.GetChild(i).gameObject;
            CardModel card = cardObj.GetComponent<CardModel>();
            card.ToggleFace();
            
        }
    }

	public void onShow2Card()
	{
		animator.SetInteger("state", 1); 
	}
     
	public void onXoeAndLatOneMoreCard()
	{
		animator.SetInteger("state", 2);
	}

	/// <summary>
	/// A third card moves state 0 to 3 and state 1 to 4; any other state is left alone.
	/// </summary>
	public void onXoeBai3OneMoreCard()
	{
		int state = animator.GetInteger("state");
		if(state == 0)
		{
			animator.SetInteger("state", 3);
		}
		else if(state == 1)
		{
			animator.SetInteger("state", 4);
		}
	}

	/// <summary>
	/// Reveal moves 0 to 1, 3 to 5 and 4 to 6; any other state stays, so a repeated call does
	/// nothing.
	/// </summary>
	public void onShowCard()
	{
		int state = animator.GetInteger("state");
		if(state == 0)
		{
			animator.SetInteger("state", 1); 
		}
		else if(state == 3)
		{
			animator.SetInteger("state", 5);
		}
		else if(state == 4)
		{
			animator.SetInteger("state", 6);
		}
	}

	public void eventFlipCard()
	{
		ShanAudioManager.Instance.startSoundActionFlipCardOneShot();
	}
}
