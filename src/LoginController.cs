/*
 * Runs the login screen: it picks which login buttons to show, checks email and password input,
 * and hands each login or register request to SDKManager with itself as the controller. SDKManager
 * then calls back into ShowLoading, ShowErrorMsg, SetTextFBButton and the popup methods to report
 * progress and results. Error text is cleared a fixed time after it is set, through a flag that
 * Update watches. Once any notice popup appears, loading calls are ignored, and closing the popup
 * reloads LoginScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class LoginController : MonoBehaviour
{
    /// <summary>
    /// Keys given to TextLanguageComponent.SetText, each paired with a TextDefined label as the
    /// second argument.
    /// </summary>
    public static readonly string LOGIN_BTN_TEXT_CONTINUE = "LOGIN_BTN_CONTINUE";
    public static readonly string LOGIN_BTN_TEXT_LOGINFB = "LOGIN_BTN_LOGINFB";
    public static readonly string LOGIN_BTN_TEXT_CONTINUE_FB = "LOGIN_BTN_CONTINUE_FB";

    public Text errorText;

    public GameObject _baseForm;
    public GameObject _loginEmailForm;
    public GameObject _registerForm;

    public InputField inputEmailLoginForm;
    public InputField inputPasswordLoginForm;
    public InputField inputEmailRegisterForm;
    public InputField inputPasswordRegisterForm;

    /// <summary>
    /// Set by ShowErrorMsg and read by Update, which starts the coroutine that clears errorText.
    /// </summary>
    private bool isShowErrorMsg;

    public Button buttonPlayNow;
    public Button buttonFacebook;

    public Button buttonPlayNow1;
    public Button buttonEmail;

    public GameObject panelLoading;

    public Transform transformLogin;
    public GameObject popupNotice;

    /// <summary>
    /// Once true, ShowLoading does nothing. Nothing here sets it back to false; the flag is only
    /// reset by the scene reload that the popup callback triggers.
    /// </summary>
    private bool isShowErrorPopup;
    /// <summary>
    /// Seconds an error message stays visible before HideErrorMsg clears it.
    /// </summary>
    private float timeToShow = 5f;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // A missing key reads as 0, so by default buttonPlayNow1 is shown and both buttonPlayNow
        // and the email button are hidden.
        int isEnableRegister = PlayerPrefs.GetInt("TVP.KeyEnableRegister", 0);
        if (isEnableRegister == 1)
        {
            buttonPlayNow.gameObject.SetActive(true);
            buttonPlayNow1.gameObject.SetActive(false);

            buttonEmail.gameObject.SetActive(true);
        }
        else
        {
            buttonPlayNow.gameObject.SetActive(false);
            buttonPlayNow1.gameObject.SetActive(true);
            
            buttonEmail.gameObject.SetActive(false);

        }

        // Any stored, non-empty timestamp relabels both play buttons as continue, whichever one is
        // active.
        string timeStamp = PlayerPrefs.GetString("TVP.Timestamp");
        if (!string.IsNullOrEmpty(timeStamp))
        {
            // Expects the label's TextLanguageComponent on the button's first child.
            buttonPlayNow.transform.GetChild(0).GetComponent<TextLanguageComponent>()
                .SetText(LOGIN_BTN_TEXT_CONTINUE, TextDefined.TEXT_BTN_LABEL_CONTINUE);
            buttonPlayNow1.transform.GetChild(0).GetComponent<TextLanguageComponent>()
                .SetText(LOGIN_BTN_TEXT_CONTINUE, TextDefined.TEXT_BTN_LABEL_CONTINUE);
        }

        // A loading timeout is reported to the player as a lost Internet connection.
        panelLoading.GetComponent<LoadingController>().SetOnLoadingTimeout(delegate
        {
            ShowNoInternetPopup();
        });
        // The ContainsKey check keeps this event from getting a second listener when LoginScene is
        // loaded again.
        if (
            !GUIManager.Instance.GetListenerDelegate()
                .ContainsKey(GUIEvent.GUI_NOTIFY_USER_BANNED))
        {
            GUIManager.Instance.AddGUIEventListener(GUIEvent.GUI_NOTIFY_USER_BANNED, OnUserBanned);
        }
    }

    void OnUserBanned(string guiEventType, object value)
    {
        // When the language table has no entry for the key, a built-in English message is used
        // instead, and the same goes for the title.
        string msg = TextLanguageManager.MapText.ContainsKey(ConstantData.USER_BANNED)
            ? TextLanguageManager.MapText[ConstantData.USER_BANNED]
            : "You have been banned!!!!. Please contact admin Facebook Fanpage!!!";
        string title = TextLanguageManager.MapText.ContainsKey(LanguageHelper.NOTICE) ? TextLanguageManager.MapText[LanguageHelper.NOTICE] : "Notice";
        PopupHelper.Instance.ShowPopup(title, msg, null);

    }

    // Update is called once per frame
    void Update()
    {
        if (isShowErrorMsg)
        {
            // The coroutine clears the flag on its first step, so each ShowErrorMsg call starts
            // only one coroutine.
            StartCoroutine(HideErrorMsg());
        }
    }
    private IEnumerator HideErrorMsg()
    {
        isShowErrorMsg = false;
        yield return new WaitForSeconds(timeToShow);
        errorText.text = string.Empty;
    }



    public void OnClickPlayNow()
    {
        SDKManager.Instance.LoginPlayNow(this);
    }

    public void OnClickLoginFacebook()
    {
        SDKManager.Instance.LoginFacebook(this);
    }

    public void OnClickLoginEmail()
    {
        if (IsFormValid(inputEmailLoginForm, inputPasswordLoginForm))
            SDKManager.Instance.LoginEmail(this, inputEmailLoginForm.text, inputPasswordLoginForm.text);
    }

    public void OnClickRegister()
    {
        if (IsFormValid(inputEmailRegisterForm, inputPasswordRegisterForm))
            SDKManager.Instance.Register(this, inputEmailRegisterForm.text, inputPasswordRegisterForm.text);
    }

    /// <summary>
    /// The empty-field check runs before the format check, so blank input shows the
    /// enter-your-details message and never the invalid-address one. On either failure it shows the
    /// message and returns false.
    /// </summary>
    private bool IsFormValid(InputField email, InputField password)
    {
        if (string.IsNullOrEmpty(email.text) || string.IsNullOrEmpty(password.text))
            ShowErrorMsg("Please enter your email and password");
        else if (!EmailUtils.IsEmail(email.text))
            ShowErrorMsg("Invalid email address");
        else
            return true;
        return false;
    }

    public void ShowErrorMsg(string msg)
    {
        errorText.text = msg;
        isShowErrorMsg = true;
    }

    public void ChangeToEmailLoginForm()
    {
        _baseForm.gameObject.SetActive(false);
        _loginEmailForm.gameObject.SetActive(true);
    }

    public void ChangeToRegisterForm()
    {
        _baseForm.gameObject.SetActive(false);
        _registerForm.gameObject.SetActive(true);
    }

    public void ChangeToBaseForm()
    {
        _baseForm.gameObject.SetActive(true);
        _loginEmailForm.gameObject.SetActive(false);
        _registerForm.gameObject.SetActive(false);

    }

    /// <summary>
    /// Calls are dropped after a notice popup has opened, so the loading panel cannot appear over
    /// it. The null check lets this run without a loading panel.
    /// </summary>
    public void ShowLoading(bool isShow)
    {
        if (!isShowErrorPopup && panelLoading != null)
        {
            panelLoading.GetComponent<LoadingController>().ShowLoading(isShow);
        }
    }

    /// <summary>
    /// A true value relabels the Facebook button as continue, and false restores the login label.
    /// </summary>
    public void SetTextFBButton(bool isLoggedIn)
    {
        if (buttonFacebook != null)
        {
            if (isLoggedIn)
            {
                buttonFacebook.transform.GetChild(0).GetComponent<TextLanguageComponent>()
                    .SetText(LOGIN_BTN_TEXT_CONTINUE_FB, TextDefined.TEXT_BTN_LABEL_CONTINUE_FACEBOOK);
            }
            else
            {
                buttonFacebook.transform.GetChild(0).GetComponent<TextLanguageComponent>()
                    .SetText(LOGIN_BTN_TEXT_LOGINFB, TextDefined.TEXT_BTN_LABEL_LOGIN_FACEBOOK);
            }
        }
    }
    public void ShowNoInternetPopup()
    {
        ShowLoading(false);
        // Each call creates a new popup from the popupNotice prefab. Its callback reloads
        // LoginScene, which is the only way out of the blocked-loading state.
        GameObject popup = Instantiate(popupNotice);
        string msg = "There is no Internet connection";
        popup.GetComponent<PopupErrorScript>().SetTitle("ERROR");
        popup.GetComponent<PopupErrorScript>().SetMessage(msg);
        popup.transform.SetAsLastSibling();
        popup.GetComponent<PopupErrorScript>().SetOnCallback(delegate
        {
            SceneLoader.LoadScene("LoginScene");
        });
                
        // Passing false keeps the popup's local layout values when it is attached under
        // transformLogin.
        popup.transform.SetParent(transformLogin, false);
        isShowErrorPopup = true;
    }

    /// <summary>
    /// Works the same way as ShowNoInternetPopup, but with a fixed Register title and a message
    /// supplied by the caller.
    /// </summary>
    public void ShowNoticePopup(string msg)
    {
        ShowLoading(false);

        GameObject popup = Instantiate(popupNotice);
        popup.GetComponent<PopupErrorScript>().SetTitle("Register");
        popup.GetComponent<PopupErrorScript>().SetMessage(msg);
        popup.transform.SetAsLastSibling();
        popup.GetComponent<PopupErrorScript>().SetOnCallback(delegate
        {
            SceneLoader.LoadScene("LoginScene");
        });
        
        popup.transform.SetParent(transformLogin, false);
        isShowErrorPopup = true;
    }
}
