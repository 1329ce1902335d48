/*
 * Starts loading the login scene as soon as it runs and mirrors loadingPercent into the slider. On
 * a connection error it shows a notice popup whose callback loads the awake scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class PreloadDataScript : MonoBehaviour
{

    public Slider loadingBar;

    public float loadingPercent;

    public Canvas mainCanvas;

    public GameObject popNoticePrefab;

    void Start()
    {
        loadingPercent = 0;
        SceneManager.LoadScene("LoginScene");
    }

    void Update()
    {
        // The bar is updated only once the value is above zero.
        if (loadingPercent > 0)
        {
            loadingBar.value = loadingPercent;
        }
    }

    public void ShowErrorConnectionPopup()
    {
        GameObject obj = Instantiate(popNoticePrefab);
        obj.transform.SetParent(mainCanvas.transform, false);
        PopupErrorScript sc = obj.GetComponent<PopupErrorScript>();
        sc.SetMessage("Can't Connect to the Internet");
        sc.SetOnCallback(() =>
        {
            SceneManager.LoadScene("AwakeScene");
        });
    }
}
