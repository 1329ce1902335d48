using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The badge telling how many rounds are left before the dealer changes.
/// </summary>
public class CountDownDealer : MonoBehaviour
{
    public static CountDownDealer Instance;

    public GameObject panelCountDown;
    public Text txCountDown;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        onHideCountDown();
    }

    public void onShowCountDown(int countDown)
    {
        txCountDown.text = countDown.ToString();
        panelCountDown.SetActive(true);
    }

    public void onHideCountDown()
    {
        panelCountDown.SetActive(false);
    }
}
