/*
 * Drives the login screen through each sign-in path and checks three things: what reaches the fake
 * SmartFox server, which scene ends up active, and what is stored in PlayerPrefs. Each test opens
 * the screen through OpenLogin and prepares the server fake or the form fields before clicking. It
 * then advances frames so the controller's delayed steps can run. SentLogin reads the login
 * request the fake recorded, and Loading reports whether the loading panel is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Requests.Buddylist;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The sign-in from the login screen to the lobby.</summary>
public class SignInTests : GameTest
{
    /// <summary>
    /// Starts the player loop at the boot scene and runs three frames, the same count StartTests
    /// needs to reach the login scene, before looking up the controller.
    /// </summary>
    private LoginController OpenLogin()
    {
        PlayerLoop.Start("AwakeScene");
        Frames(3);
        return Find<LoginController>();
    }

    /// <summary>
    /// SingleOrDefault gives null when no login was sent and throws when more than one was, so any
    /// test calling it also fails on a duplicate login.
    /// </summary>
    private static LoginRequest SentLogin() { return SmartFoxServer.Requests.OfType<LoginRequest>().SingleOrDefault(); }

    private static bool Loading(LoginController login) { return login.panelLoading.activeSelf; }

    [Fact]
    public void PlayNow_SignsInWithDeviceIdAndLoadsLobby()
    {
        // The fake server answers the login with this object. userConfig is a JSON string whose
        // two keys are expected on LobbyManager's UserConfig, and fp_url, absent here, is expected
        // to come out as an empty string.
        SFSObject data = new SFSObject();
        data.PutUtfString("session", "S1");
        data.PutUtfString("userConfig", "{\"auto_level\":3,\"vipUrl\":\"v\"}");
        SmartFoxServer.LoginData = data;
        LoginController login = OpenLogin();
        Assert.False(Loading(login));

        login.OnClickPlayNow();
        // The loading panel shows at once, before any frame runs; the five frames after it let
        // connecting, logging in and the lobby load complete.
        Assert.True(Loading(login));
        Frames(5);

        Assert.Equal(SystemInfo.deviceUniqueIdentifier, SentLogin().UserName);
        Assert.Equal("LobbyScene", ActiveScene);
        Assert.Same(SmartFoxConnection.Connection, ServerConnection.Instance.sfs);
        Assert.True(SmartFoxConnection.Connection.IsConnected);
        // Both the device id and the session from the server reply are persisted under prefixed
        // PlayerPrefs keys.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("SELRILIA.DeviceId"));
        Assert.Equal("S1", PlayerPrefs.GetString("SELRILIA.LoginSession"));
        Assert.Equal(3, LobbyManager.Instance.UserConfig.auto_level);
        Assert.Equal("v", LobbyManager.Instance.UserConfig.vipUrl);
        Assert.Equal("", LobbyManager.Instance.UserConfig.fp_url);
        Assert.True(LobbyManager.Instance.IsGameHighlight(LobbyManager.GAME_9K));
        // Reaching the lobby also sends a buddy list init request to the server.
        Assert.Contains(SmartFoxServer.Requests, r => r is InitBuddyListRequest);
    }

    [Fact]
    public void EmailLogin_SendsTheFormsAddressAndPassword()
    {
        LoginController login = OpenLogin();
        login.inputEmailLoginForm.text = "a@b.com";
        login.inputPasswordLoginForm.text = "pw";

        login.OnClickLoginEmail();
        Frames(5);

        Assert.Equal("a@b.com", SentLogin().UserName);
        Assert.Equal("pw", SentLogin().Password);
        // The login source travels as an int parameter under USER_SOURCE, compared here against
        // the cast enum value.
        Assert.Equal((int)SourceLogin.Email, SentLogin().Params.GetInt(UserDef.USER_SOURCE));
        Assert.Equal("LobbyScene", ActiveScene);
    }

    /// <summary>
    /// Each case is a bad form: an empty email, an empty password, or an address without the email
    /// shape.
    /// </summary>
    [Theory]
    [InlineData("", "pw")]
    [InlineData("a@b.com", "")]
    [InlineData("not-an-email", "pw")]
    public void EmailLogin_BadForm_ShowsErrorSendsNothing_ClearedAfter5s(string email, string password)
    {
        LoginController login = OpenLogin();
        login.inputEmailLoginForm.text = email;
        login.inputPasswordLoginForm.text = password;

        login.OnClickLoginEmail();
        Frames(2);

        Assert.NotEqual("", login.errorText.text);
        // The fake server records no request of any kind, so the form is rejected before
        // connecting.
        Assert.Empty(SmartFoxServer.Requests);
        // Running 5.1 seconds of game time goes just past the five-second window the test name
        // gives for clearing the error.
        Run(5.1f);
        Assert.Equal("", login.errorText.text);
    }

    [Fact]
    public void Register_ShowsServersAnswerInPopup_OkReloadsLogin()
    {
        // The local server returns a fixed body, and REGISTER_URL is pointed at it so the register
        // call lands there.
        using (LocalServer server = new LocalServer(body: Encoding.UTF8.GetBytes("Registered!")))
        {
            LoginConfig.REGISTER_URL = server.Url + "/register";
            LoginController login = OpenLogin();
            login.inputEmailRegisterForm.text = "new@b.com";
            login.inputPasswordRegisterForm.text = "pw";

            login.OnClickRegister();
            // The HTTP reply arrives after an unknown number of frames, so RunUntil loops until
            // the popup exists; one more frame runs before its texts are read.
            LocalServer.RunUntil(() => Find<PopupErrorScript>() != null);
            Frames(1);

            // The email is URL-encoded in the query, so the @ appears as %40.
            Assert.Contains("email=new%40b.com", server.Requests.Single().Query);
            PopupErrorScript popup = Find<PopupErrorScript>();
            Assert.Equal("Register", popup.textTitle.text);
            Assert.Equal("Registered!", popup.textMessage.text);
            Assert.False(Loading(login));

            popup.buttonOk.onClick.Invoke();
            Frames(3);
            // A different LoginController instance shows that the login scene was loaded again,
            // not that the popup merely closed.
            Assert.NotSame(login, Find<LoginController>());
            Assert.Equal("LoginScene", ActiveScene);
        }
    }

    [Fact]
    public void Facebook_NoToken_StaysOnLoginAndHidesLoading()
    {
        LoginController login = OpenLogin();

        login.OnClickLoginFacebook();
        Frames(3);

        // With no token queued through FB.SetNextLoginToken, the click sends nothing and the
        // button keeps its login label.
        Assert.Equal("LoginScene", ActiveScene);
        Assert.False(Loading(login));
        Assert.Empty(SmartFoxServer.Requests);
        Assert.Equal(TextDefined.TEXT_BTN_LABEL_LOGIN_FACEBOOK, login.buttonFacebook.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void Facebook_WithToken_SignsInWithSourceFacebook()
    {
        LoginController login = OpenLogin();
        // The token is queued before the click. The label changes to continue right away, and the
        // user id, not the token, becomes the UserName.
        FB.SetNextLoginToken("TOKEN", "fb42");

        login.OnClickLoginFacebook();
        Assert.Equal(TextDefined.TEXT_BTN_LABEL_CONTINUE_FACEBOOK, login.buttonFacebook.transform.GetChild(0).GetComponent<Text>().text);
        Frames(5);

        Assert.Equal("fb42", SentLogin().UserName);
        Assert.Equal((int)SourceLogin.Facebook, SentLogin().Params.GetInt(UserDef.USER_SOURCE));
        Assert.Equal("LobbyScene", ActiveScene);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RefusedLoginOrFailedConnect_ShowsErrorSavesNothing(bool refuseLogin)
    {
        // True refuses at the login step, and its message is shown unchanged; false refuses the
        // connection itself, which shows a fixed message.
        if (refuseLogin) SmartFoxServer.RefuseNextLogin("Wrong password");
        else SmartFoxServer.RefuseNextConnect();
        LoginController login = OpenLogin();

        login.OnClickPlayNow();
        Frames(5);

        Assert.Equal(refuseLogin ? "Wrong password" : "Can't connect to the server", login.errorText.text);
        Assert.False(Loading(login));
        Assert.Equal("LoginScene", ActiveScene);
        // After either failure no session is saved and ServerConnection keeps no connection.
        Assert.Equal("", PlayerPrefs.GetString("SELRILIA.LoginSession"));
        Assert.Null(ServerConnection.Instance.sfs);
    }
}
