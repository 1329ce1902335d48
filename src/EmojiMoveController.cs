/*
 * Moves a spawned emoji toward a target point at 35 units per second, then lets its animation run,
 * plays its sound through AudioAllManager and destroys the object timeLive seconds later. Start
 * sets the Animator speed to 0 so the animation begins only on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmojiMoveController : MonoBehaviour {
    public Animator controllAnima;
    public AudioClip soundEmoji;
    /// <summary>
    /// Setting IsMove to false ends the flight on the next pass without the arrival steps, so the
    /// emoji then stays in place and is not destroyed.
    /// </summary>
    private bool isMove = false;
    public bool IsMove
    {
        get
        {
            return this.isMove;
        }
        set
        {
            this.isMove = value;
        }
    }

    /// <summary>
    /// Seconds the emoji stays alive after it reaches its target.
    /// </summary>
    public float timeLive = 5;
	// Use this for initialization
	void Start () {
        this.controllAnima.speed = 0;
    }	
	// Update is called once per frame
	void Update () {
		
	}
    public void onMoveEmoji(Vector3 posDes)
    {
        StartCoroutine(this.onMoveProcess(posDes));
    }
    private IEnumerator onMoveProcess(Vector3 posDes)
    {
        this.isMove = true;
        float speedMove = 35;
        // The emoji flies at speed 35 until it reaches the target, however far it is.
        while (this.isMove)
        {
            Vector3 posNext = Vector3.MoveTowards(this.transform.position,posDes, speedMove * Time.deltaTime);
            this.transform.position = posNext;
            // MoveTowards returns the target itself once it is within one step, so this equality
            // holds on arrival.
            if (posDes == this.transform.position)//move finish
            {
                this.isMove = false;
                this.controllAnima.speed = 1;
                Destroy(this.gameObject, timeLive);
                AudioAllManager.Instance.playSoundOneShot(this.soundEmoji);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        
    }
}
