using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// Slide switch for sound: animates the handle and background between on and off, stores the result
/// under the "SELRILIA.Music" PlayerPrefs key, then raises onSoundClick.
/// </summary>
public class ToggleSoundController : MonoBehaviour {

    public bool isOn;
    public Color onColorBg, offColorBg;
    public Image toggleBgImage;
    public RectTransform toggle;
    public GameObject handle;
    private RectTransform handleTransform;
    private float handleSize;
    private float onPosX, offPosX;
    public float handleOffset;
    public UnityEvent onSoundClick;
    public float speed;
    /// <summary>
    /// Progress of the running switch, from 0 to just past 1. It is static, so every instance
    /// shares one value.
    /// </summary>
    private static float t;
    private bool switching;

    void Awake()
    {
        handleTransform = handle.GetComponent<RectTransform>();

        // Get the length of the handle for usage of calculate positions
        RectTransform rt = handle.GetComponent<RectTransform>();
        handleSize = rt.sizeDelta.x;
        // The handle rests handleOffset in from the track's right edge, and off is the mirror.
        // Example: track 100, handle 40, offset 5 gives onPosX = 50 - 20 - 5 = 25 and offPosX =
        // -25.
        onPosX = toggle.sizeDelta.x / 2 - handleSize / 2 - handleOffset;
        offPosX = onPosX * -1;
    }

    // Use this for initialization
    void Start()
    {
        // Get the stored status
        if (PlayerPrefs.GetInt("SELRILIA.Music") == ConstantData.SWITCH_ON)
        {
            isOn = true;
        }
        else
        {
            isOn = false;
        }

        // Set the toggle's color and horizontal position based on the sound's status
        if (isOn)
        {
            toggleBgImage.color = onColorBg;
            handleTransform.localPosition = new Vector3(onPosX, 0f, 0f);
        }
        else
        {
            toggleBgImage.color = offColorBg;
            handleTransform.localPosition = new Vector3(offPosX, 0f, 0f);
        }

    }

    void Update()
    {
        if (switching)
        {
            // isOn flips only when the animation ends, so each frame animates from the current
            // state toward the opposite one.
            Toggle(isOn);
        }
    }

    // Start to switch
    public void Switching()
    {
        switching = true;
    }

    public void Toggle(bool toggleStatus)
    {
        // Change the color based if toggle is on or off
        if (toggleStatus == true)
        {
            toggleBgImage.color = SmoothColor(onColorBg, offColorBg);
            handleTransform.localPosition = SmoothMove(handle, onPosX, offPosX);

        }
        else
        {
            toggleBgImage.color = SmoothColor(offColorBg, onColorBg);
            handleTransform.localPosition = SmoothMove(handle, offPosX, onPosX);
        }

    }

    Vector3 SmoothMove(GameObject toggleHandle, float startPosX, float endPosX)
    {
        // t is advanced here and again in SmoothColor, so each frame moves it by twice speed *
        // deltaTime. With speed 1, a switch takes about half a second.
        Vector3 newPos = new Vector3(Mathf.Lerp(startPosX, endPosX, t += speed * Time.deltaTime), 0f, 0f);
        // Called after both lerps of the frame, so the frame that passes 1 still draws the end
        // position, since Lerp clamps t.
        StopSwitching();
        return newPos;
    }

    // Method for smoothly changing the color from one to other
    Color SmoothColor(Color startCol, Color endCol)
    {
        Color newColor = Color.Lerp(startCol, endCol, t += speed * Time.deltaTime);
        return newColor;

    }

    // Method for smoothly changing the opaque from one to other
    CanvasGroup Transparency(GameObject alphaObj, float startAlpha, float endAlpha)
    {
        CanvasGroup newAlpha = alphaObj.gameObject.GetComponent<CanvasGroup>();
        newAlpha.alpha = Mathf.Lerp(startAlpha, endAlpha, t += speed * Time.deltaTime);
        return newAlpha;
    }

    void StopSwitching()
    {
        // Only past 1 is the switch complete. Then t resets for the next switch, isOn flips, and
        // the new value is saved.
        if (t > 1)
        {
            switching = false;
            t = 0;
            if (isOn == false)
            {
                isOn = true;
            }
            else
            {
                isOn = false;
            }
            DoYourStaff();
        }
    }

    public void DoYourStaff()
    {
        
        // Store the latest status
        if (isOn)
        {
            PlayerPrefs.SetInt("SELRILIA.Music", ConstantData.SWITCH_ON);
        }
        else
        {
            PlayerPrefs.SetInt("SELRILIA.Music", ConstantData.SWITCH_OFF);
        }
        // Listeners run after the new value is stored, so reading PlayerPrefs from them gives the
        // new state.
        onSoundClick.Invoke();
    }
}
