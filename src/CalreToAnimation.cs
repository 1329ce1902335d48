/*
 * Spawns short-lived effect objects from assigned prefabs at a given world position and destroys
 * each one after its configured number of seconds, using a coroutine owned by this component. The
 * show methods all follow the same steps: instantiate, place, schedule destruction. ShowAllIn
 * reaches them through the shared helper. The waiting indicator works differently: startWaiting
 * creates at most one instance at the origin, and it stays until stopWaiting destroys it. The
 * dealer methods forward run and stop calls to a Dealer9KController found on the Dealer object.
 */
using System.Collections;
using UnityEngine;

public class CalreToAnimation : MonoBehaviour
{
    public GameObject WinnerPrefab;
    public GameObject StartPrefab;
    public GameObject WinPrefab;
    public GameObject LosePrefab;
    public GameObject WaitingPrefab;
    public GameObject Dealer;
    public GameObject ChipFallPrefab;
    public GameObject AllInPrefab;
    /// <summary>
    /// Holds the single live waiting indicator, or null when none is shown; startWaiting and
    /// stopWaiting both test this field.
    /// </summary>
    private GameObject waitingInstant;

    /// <summary>
    /// Lifetimes in seconds handed to destroyAnimation; for example, StartTime 2 keeps the start
    /// effect on screen for two seconds before it is destroyed.
    /// </summary>
    public float WinnerTime = 1f;
    public float StartTime = 2f;
    public float winTime = 1f;
    public float loseTime = 1f;
    public float chipFallTime = 1f;
    public float allInTime = 1f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showWinner(Vector3 vector)
    {
        GameObject instant = Instantiate(WinnerPrefab);
        instant.transform.position = vector;
        // The delay runs as a coroutine owned by this component, so it only completes while this
        // component stays active.
        StartCoroutine(destroyAnimation(instant, WinnerTime));
    }

    public void showWin(Vector3 vector)
    {
        GameObject instant = Instantiate(WinPrefab);
        instant.transform.position = vector;
        StartCoroutine(destroyAnimation(instant, winTime));
    }

    public void showLose(Vector3 vector)
    {
        GameObject instant = Instantiate(LosePrefab);
        instant.transform.position = vector;
        StartCoroutine(destroyAnimation(instant, loseTime));
    }


    public void showStart(Vector3 vector)
    {
        GameObject instant = Instantiate(StartPrefab);
        instant.transform.position = vector;
        StartCoroutine(destroyAnimation(instant, StartTime));
    }

    public void runDealer()
    {
        // The component is looked up on every call, so the Dealer object must carry a
        // Dealer9KController whenever the dealer is run or stopped.
        Dealer9KController controller = Dealer.GetComponent<Dealer9KController>();
        controller.RunDealer();
    }

    public void stopDealer()
    {
        Dealer9KController controller = Dealer.GetComponent<Dealer9KController>();
        controller.StopDealer();
    }

    public void ShowChipFall(Vector3 vector)
    {
        GameObject instant = Instantiate(ChipFallPrefab);
        instant.transform.position = vector;
        StartCoroutine(destroyAnimation(instant, chipFallTime));
    }

    public void ShowAllIn(Vector3 vector)
    {
        showAnimation(vector, AllInPrefab, allInTime);
    }

    public void startWaiting()
    {
        // The guard keeps repeated startWaiting calls from stacking several indicators on top of
        // each other.
        if (waitingInstant == null)
        {
            GameObject instant = Instantiate(WaitingPrefab);
            instant.transform.position = new Vector3(0, 0, 0);
            waitingInstant = instant;
        }
    }

    public void stopWaiting()
    {
        if (waitingInstant != null)
        {
            Destroy(waitingInstant);
            // Clearing the reference right away lets a later startWaiting create a fresh
            // indicator, even though Destroy itself takes effect later in the frame.
            waitingInstant = null;
        }
    }

    /// <summary>
    /// Shared instantiate-place-schedule helper; ShowAllIn is the only caller here, while the other
    /// show methods repeat the same three steps inline.
    /// </summary>
    private void showAnimation(Vector3 vector, GameObject prefab, float time)
    {
        GameObject instant = Instantiate(prefab);
        instant.transform.position = vector;
        StartCoroutine(destroyAnimation(instant, time));
    }

    IEnumerator destroyAnimation(GameObject gameObject, float time)
    {
        // WaitForSeconds counts scaled game time, so a Time.timeScale of zero holds the effect on
        // screen until time resumes.
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
