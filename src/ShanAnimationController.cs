using System.Collections;
using UnityEngine;

/// <summary>
/// The table's full-screen effects: start of the round, waiting for the next round (while this
/// client is not playing), my win, my loss and the bank going back to me as dealer. Each effect
/// but the waiting one hides itself after timeShowEffect.
/// </summary>
public class ShanAnimationController : MonoBehaviour
{
    public static ShanAnimationController Instance;

    public GameObject aniStartGame;
    public GameObject aniWaiting;
    public GameObject aniMeWin;
    public GameObject aniMeLose;
    public GameObject aniChipFail;

    /// <summary>
    /// How long the start-of-round effect plays; the bank chips are drawn after it.
    /// </summary>
    public float timeStartGame = 1.5f;
    public float timeShowEffect = 2f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        aniStartGame.SetActive(false);
        aniWaiting.SetActive(false);
        aniMeWin.SetActive(false);
        aniMeLose.SetActive(false);
        aniChipFail.SetActive(false);
    }

    public void startAniStartGame()
    {
        StartCoroutine(showEffect(aniStartGame, timeStartGame));
    }

    public void startAniWaiting()
    {
        aniWaiting.SetActive(true);
    }

    public void stopAniWaiting()
    {
        aniWaiting.SetActive(false);
    }

    public void startAniMeWin()
    {
        StartCoroutine(showEffect(aniMeWin, timeShowEffect));
    }

    public void startAniMeLose()
    {
        StartCoroutine(showEffect(aniMeLose, timeShowEffect));
    }

    public void startAniChipFail()
    {
        StartCoroutine(showEffect(aniChipFail, timeShowEffect));
    }

    IEnumerator showEffect(GameObject effect, float time)
    {
        effect.SetActive(true);
        yield return new WaitForSeconds(time);
        effect.SetActive(false);
    }
}
