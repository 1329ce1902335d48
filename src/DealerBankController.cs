using System.Collections;
using UnityEngine;

/// <summary>
/// The dealer marker with the bank; it moves to the new dealer's bank place.
/// </summary>
public class DealerBankController : MonoBehaviour
{
    public float timeMove = 0.5f;

    private Coroutine coroutineMove;

    public void moveDealerBank(Vector3 posDes)
    {
        if (coroutineMove != null)
        {
            StopCoroutine(coroutineMove);
        }
        coroutineMove = StartCoroutine(move(posDes));
    }

    IEnumerator move(Vector3 posDes)
    {
        Vector3 from = transform.position;
        float time = 0f;
        while (time < timeMove)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(from, posDes, time / timeMove);
            yield return null;
        }
        transform.position = posDes;
    }
}
