/*
 * Drives the login controller through the simulated player loop and checks what it shows. Each
 * test starts the awake scene with Boot and then checks which play buttons and forms are active
 * and which error popups appear. Preferences are written before Boot because the assertions depend
 * on what the controller does as it starts. The timeout test relies on the loading panel's own
 * timeout value and on Run advancing game time past it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginScreenTests : GameTest
{
    /// <summary>
    /// Waits three frames after starting the scene so that the controller returned has already run
    /// its start-up work.
    /// </summary>
    private static LoginController Boot()
    {
        PlayerLoop.Start("AwakeScene");
        Frames(3);
        return Find<LoginController>();
    }

    /// <summary>
    /// Takes the text from the button's first child, so it needs the label to be child 0 with a
    /// Text component. It throws if the button has no children.
    /// </summary>
    private static string Label(Button button) { return button.transform.GetChild(0).GetComponent<Text>().text; }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void Start_RegisterSettingChoosesPlayButtons(int enableRegister, bool first)
    {
        // The register setting is stored before booting. With 1, the play-now and email buttons
        // show and the alternate play button is hidden. With 0, it is the reverse.
        PlayerPrefs.SetInt("TVP.KeyEnableRegister", enableRegister);
        LoginController login = Boot();
        Assert.Equal(first, login.buttonPlayNow.gameObject.activeSelf);
        Assert.Equal(first, login.buttonEmail.gameObject.activeSelf);
        Assert.Equal(!first, login.buttonPlayNow1.gameObject.activeSelf);
    }

    [Fact]
    public void Start_SavedTimestampLabelsBothPlayButtonsContinue()
    {
        // A saved timestamp, set before boot, makes both play buttons read CONTINUE, whichever of
        // them is visible.
        PlayerPrefs.SetString("TVP.Timestamp", "1500");
        LoginController login = Boot();
        Assert.Equal("CONTINUE", Label(login.buttonPlayNow));
        Assert.Equal("CONTINUE", Label(login.buttonPlayNow1));
    }

    [Fact]
    public void EmailAndRegisterForms_OpenAndClose()
    {
        LoginController login = Boot();
        // Each form switch hides the base form, and ChangeToBaseForm hides whichever form was
        // open. The sequence email, base, register, base therefore checks both directions for both
        // forms.
        login.ChangeToEmailLoginForm();
        Assert.False(login._baseForm.activeSelf);
        Assert.True(login._loginEmailForm.activeSelf);
        login.ChangeToBaseForm();
        Assert.True(login._baseForm.activeSelf);
        Assert.False(login._loginEmailForm.activeSelf);
        login.ChangeToRegisterForm();
        Assert.False(login._baseForm.activeSelf);
        Assert.True(login._registerForm.activeSelf);
        login.ChangeToBaseForm();
        Assert.True(login._baseForm.activeSelf);
        Assert.False(login._registerForm.activeSelf);
    }

    [Fact]
    public void LoadingTimeout_ShowsNoInternetPopup_OkReloadsLoginScene()
    {
        LoginController login = Boot();
        login.ShowLoading(true);
        Assert.True(login.panelLoading.activeSelf);
        // Advances time one past the loading panel's own timeout so that the timeout has fired.
        Run(login.panelLoading.GetComponent<LoadingController>().timeout + 1);

        PopupErrorScript popup = login.transformLogin.GetComponentInChildren<PopupErrorScript>();
        Assert.Equal("ERROR", popup.textTitle.text);
        Assert.Equal("There is no Internet connection", popup.textMessage.text);
        Assert.False(login.panelLoading.activeSelf);
        // While the error popup is up, a further ShowLoading(true) leaves the panel hidden.
        login.ShowLoading(true);
        Assert.False(login.panelLoading.activeSelf);

        // OK reloads the login scene. After two frames a new controller instance exists and no
        // popup remains.
        popup.buttonOk.onClick.Invoke();
        Frames(2);
        Assert.Equal("LoginScene", ActiveScene);
        Assert.NotSame(login, Find<LoginController>());
        Assert.Null(Find<PopupErrorScript>());
    }

    [Fact]
    public void UserBanned_ShowsNoticePopup_OkRemovesIt()
    {
        Boot();
        // The ban notice arrives through the GUI event manager with no payload. One frame lets the
        // popup be built.
        GUIManager.Instance.NotifyGUIEvent(GUIEvent.GUI_NOTIFY_USER_BANNED, null);
        Frames();
        PopupErrorScript popup = Find<PopupErrorScript>();
        Assert.Equal("Notice", popup.textTitle.text);
        Assert.Equal("You have been banned!!!!. Please contact admin Facebook Fanpage!!!", popup.textMessage.text);

        popup.buttonOk.onClick.Invoke();
        Frames();
        Assert.Null(Find<PopupErrorScript>());
        // The player loop must have logged no exception during the whole sequence.
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
