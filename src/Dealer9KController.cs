using UnityEngine;

/// <summary>
/// The dealer at the head of the 9K tables: her dealing animation runs while cards are dealt.
/// </summary>
public class Dealer9KController : MonoBehaviour
{
    public Animator animator;

    public void RunDealer()
    {
        animator.SetBool("isDealing", true);
    }

    public void StopDealer()
    {
        animator.SetBool("isDealing", false);
    }
}
