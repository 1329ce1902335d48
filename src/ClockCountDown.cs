/*
 * Counts a float number of seconds down each frame on the attached Text and shows it as HH:MM:SS;
 * it raises FinishCountDown once when the time reaches zero, and after that Update idles until
 * leftTime is set positive again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClockCountDown : MonoBehaviour
{
    public int Hours;
    public int Minutes;
    public int Seconds;

    public Text textCountDown;
    public float leftTime;
    public UnityEvent FinishCountDown;
    bool isCountdowning;

    void Awake()
    {
        textCountDown = GetComponent<Text>();
        textCountDown.text = "00:00:00";
        leftTime = 0f;
        isCountdowning = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (leftTime > 0)
        {
            isCountdowning = true;
            leftTime -= Time.deltaTime;
            // Example: leftTime 3725.4 gives Hours 1, Minutes floor(125.4 / 60) = 2, Seconds
            // floor(125.4 % 60) = 5, shown as "01:02:05".
            Hours = Mathf.FloorToInt(leftTime / (60 * 60));
            Minutes = Mathf.FloorToInt((leftTime - (Hours* 3600)) / 60);

            Seconds = Mathf.FloorToInt((leftTime - (Hours*3600)) % 60);
            if (leftTime > 0)
            {
                textCountDown.text = Hours.ToString("00") +  ":" + Minutes.ToString("00") + ":" + Seconds.ToString("00");
            }
            else
            {
                textCountDown.text = "00:00:00";
                FinishCountDown.Invoke();
            }
        }
    }
}
