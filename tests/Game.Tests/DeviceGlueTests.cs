/*
 * Tests the glue between the game and the device side: Android bridge calls, native callbacks,
 * push and attribution start-up, HTTP logs, language bundle downloads and the version label. Each
 * test drives real scenes frame by frame through PlayerLoop. Server replies are injected with
 * SmartFoxServer.SendExtension. The test then checks recorded bridge calls, sent extensions, local
 * HTTP requests or popup text. Glue holds shared steps: signing in to the lobby with a chosen
 * userConfig, spawning a component the way a prefab instance wakes, and reading the current popup
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Helpers of the device-glue tests and OtherScriptsTests.</summary>
internal static class Glue
{
    /// <summary>Boots AwakeScene, signs in as a guest with the server's user config, and lets the lobby ask for the profile.</summary>
    public static void SignIn(string userConfigJson = "{}", int userId = 123)
    {
        // The userConfig JSON is how the tests switch features on or off, for example
        // enable_shareScreenshot, adminFbId or fbShareHashTag.
        SFSObject login = new SFSObject();
        login.PutUtfString("userConfig", userConfigJson);
        SmartFoxServer.LoginData = login;
        // AddRange appends these variables to any already on the list: name, 5000 chips, an empty
        // avatar and vip 2.
        SmartFoxServer.LoginVariables.AddRange(new UserVariable[] {
            new SFSUserVariable("fullName", "Me"), new SFSUserVariable("money", 5000d), new SFSUserVariable("avatar", ""),
            new SFSUserVariable("avatarType", 0), new SFSUserVariable("vip", 2) });
        PlayerLoop.Start("AwakeScene");
        // Three frames let AwakeScene hand over to the login scene before LoginController is
        // looked up.
        for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();
        UnityEngine.Object.FindObjectOfType<LoginController>().OnClickPlayNow();
        // Five frames cover the guest login reply and the lobby load, after which the lobby has
        // sent its profile request.
        for (int i = 0; i < 5; i++) PlayerLoop.RunFrame();
        SFSObject data = new SFSObject();
        // User id 123 shows up later in derived values, such as the gift hashtag "#gift_9123" and
        // the login log's userID=123.
        data.PutInt(UserDef.USER_ID_VARIABLE, userId);
        data.PutLong(UserDef.USER_MONEY_VARIABLE, 5000);
        data.PutInt(UserDef.USER_VIP_VARIABLE, 2);
        SFSObject reply = new SFSObject();
        // Error code 0 marks the profile reply as a success.
        reply.PutInt(ConstantData.EXT_ERROR_CODE, 0);
        reply.PutSFSObject("data", data);
        SmartFoxServer.SendExtension(ConstantData.GET_PROFILE_CMD, reply);
        // The frames let the lobby's profile handler run, which fills push tags and enables lobby
        // buttons.
        for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();
    }

    /// <summary>
    /// The component on a new object, as a prefab instance carries it: the instance gets its references
    /// filled, configure runs on it, then it wakes.
    /// </summary>
    public static T Spawn<T>(Action<T> configure = null, params Type[] more) where T : Component
    {
        GameObject prefab = new GameObject(typeof(T).Name);
        // The template stays inactive so that adding components does not run their Awake.
        prefab.SetActive(false);
        prefab.AddComponent<T>();
        foreach (Type t in more) prefab.AddComponent(t);
        // The copy is still inactive, so nothing on it has woken yet.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        UnityEngine.Object.Destroy(prefab);
        // The name is reset because Instantiate appends "(Clone)" to the copy's name.
        go.name = typeof(T).Name;
        T comp = go.GetComponent<T>();
        // configure runs before activation, so fields it sets are already in place when Awake and
        // OnEnable run.
        if (configure != null) configure(comp);
        go.SetActive(true);
        return comp;
    }

    /// <summary>
    /// Returns the text of the last PopupErrorScript that FindObjectsOfType gives back, or null
    /// when no such popup exists.
    /// </summary>
    public static string PopupMessage()
    {
        PopupErrorScript popup = UnityEngine.Object.FindObjectsOfType<PopupErrorScript>().LastOrDefault();
        return popup == null ? null : popup.textMessage.text;
    }
}

public class DeviceGlueTests : GameTest
{
    /// <summary>
    /// The class name that every bridge call checked here must be made on.
    /// </summary>
    private const string Activity = "com.example.cardgame.UnityPlayerActivity";

    /// <summary>
    /// xUnit builds a new instance for each test, so clearing here means LastCall only sees this
    /// test's bridge calls, push state and attribution state.
    /// </summary>
    public DeviceGlueTests()
    {
        AndroidJavaObject.Calls.Clear();
        OneSignal.Reset();
        AppsFlyer.Reset();
    }

    /// <summary>
    /// Last throws when the method was never called, so a missing bridge call fails the test at
    /// this point.
    /// </summary>
    private static (string cls, string method, object[] args) LastCall(string method)
    {
        return AndroidJavaObject.Calls.Last(c => c.method == method);
    }

    [Fact]
    public void ShareScreenshot_GoesToBridgeWithHashtag_SharedAnswerGetsChipsAndShowsReceived()
    {
        Glue.SignIn("{\"enable_shareScreenshot\":true,\"fbShareHashTag\":\"#mytable\"}");
        NativeHandleManager native = Find<NativeHandleManager>();
        ShareFBScript share = Find<ShareFBScript>();
        Assert.True(share.btnShareObj.activeSelf);

        share.btnShareObj.GetComponent<Button>().onClick.Invoke();
        // Waits up to three frames for the call, because the screenshot file is written before it
        // is handed to the bridge.
        for (int i = 0; i < 3 && !AndroidJavaObject.Calls.Any(c => c.method == "shareImageFacebook"); i++) Frames(1);
        var call = LastCall("shareImageFacebook");
        Assert.Equal(Activity, call.cls);
        // The image path is persistentDataPath combined with a fixed file name.
        Assert.Equal(System.IO.Path.Combine(Application.persistentDataPath, "crownskm.png"), call.args[0]);
        Assert.True(System.IO.File.Exists((string)call.args[0])); // handed over only once written
        Assert.Equal("#mytable", call.args[1]);

        // Answer "1" counts as a successful share. Only then does the client ask the server for
        // chips.
        native.ShareImageFacebookCallBack("1");
        Assert.NotNull(SmartFoxServer.LastExtension("receiveChipByShareFB"));
        ShareReply();
        // The reply's 500 chips appear in the popup text.
        Assert.Contains("500", Glue.PopupMessage());
    }

    /// <summary>The server's answer to a share: 500 chips received.</summary>
    private static void ShareReply()
    {
        // Sends the server's receiveChipByShareFB answer with data.money 500, then runs two frames
        // for the handler.
        SFSObject data = new SFSObject();
        data.PutLong("money", 500);
        SFSObject reply = new SFSObject();
        reply.PutSFSObject("data", data);
        SmartFoxServer.SendExtension("receiveChipByShareFB", reply);
        Frames(2);
    }

    /// <summary>
    /// Neither a config with sharing off nor an empty config shows the button. The answers "0" and
    /// "-1" are both not success, so neither sends a chip request.
    /// </summary>
    [Theory]
    [InlineData("{\"enable_shareScreenshot\":false}", "0", false)]
    [InlineData("{}", "-1", false)]
    public void ShareScreenshot_ButtonHiddenByConfig_AndOnlyShareSuccessAsksForChips(string config, string answer, bool shown)
    {
        Glue.SignIn(config);
        Assert.Equal(shown, Find<ShareFBScript>().btnShareObj.activeSelf);
        Find<NativeHandleManager>().ShareImageFacebookCallBack(answer);
        Assert.Null(SmartFoxServer.LastExtension("receiveChipByShareFB"));
    }

    /// <summary>
    /// A share that succeeds just before the player leaves the lobby must not show a popup in the
    /// next scene.
    /// </summary>
    [Fact]
    public void ShareScreenshot_ReplyAfterTheLobbyIsLeftNoLongerReachesIt()
    {
        Glue.SignIn("{\"enable_shareScreenshot\":true}");
        Find<ShareFBScript>().btnShareObj.GetComponent<Button>().onClick.Invoke();
        Find<NativeHandleManager>().ShareImageFacebookCallBack("1");
        LobbySceneController lobby = Find<LobbySceneController>();
        // The group subscribe gets no reply, so the loading panel runs into its timeout.
        lobby.OnClickSubcribeRoomGroup("9k");
        // Runs one second past the loading panel's timeout so its error popup is shown.
        Run(lobby.panelLoading.GetComponent<LoadingController>().timeout + 1);
        Find<PopupErrorScript>().buttonOk.onClick.Invoke();
        Frames(2);
        // Pressing OK on the timeout popup returns the client to LoginScene.
        Assert.Equal("LoginScene", ActiveScene);
        ShareReply();
        Assert.Null(Glue.PopupMessage());
    }

    [Fact]
    public void Messenger_CheckShowsChatButton_OpensAdminChat_SharesGiftCodeLink_FailedShareShowsPopup()
    {
        // adminFbId is the chat target. The link, hashtag prefix and userIdPre build the gift-code
        // share.
        Glue.SignIn("{\"adminFbId\":\"777\",\"fbShareCodeLink\":\"https://fb.example/code\",\"fbShareCodeHashtag\":\"#gift_\",\"userIdPre\":\"9\"}");
        NativeHandleManager native = Find<NativeHandleManager>();
        AddFacebookMessage messenger = Find<AddFacebookMessage>();
        // Signing in already asked the bridge whether the messenger app is installed.
        Assert.Equal(Activity, LastCall("checkFacebookMessageInstall").cls);

        // "0" keeps the chat panel hidden and "1" shows it.
        native.CheckInstallFacebookMessageCallBack("0");
        Assert.False(messenger.panel.activeSelf);
        native.CheckInstallFacebookMessageCallBack("1");
        Assert.True(messenger.panel.activeSelf);

        Find<LobbySceneController>().btn_Messenger.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new object[] { "777" }, LastCall("openFacebookMessage").args);

        native.ShareFBLinkContent();
        // The hashtag is fbShareCodeHashtag + userIdPre + user id: "#gift_" + "9" + "123" gives
        // "#gift_9123".
        Assert.Equal(new object[] { "https://fb.example/code", "#gift_9123" }, LastCall("shareFbLinkContent").args);

        // "-1" is a failed share. The popup shows the localized text, or the given fallback when
        // no translation exists.
        native.ShareFacebookCodeCallback("-1");
        Frames(1);
        Assert.Equal(LanguageHelper.GetText(LanguageHelper.SHARE_CODE_FB_FAILED, "Canot share this code to Facebook"), Glue.PopupMessage());
    }

    [Fact]
    public void OpenAppLog_GetsLogAddressWithFieldsAndSig()
    {
        using (LocalServer server = new LocalServer())
        {
            LoginConfig.LOG_SERVER_URL = server.Url;
            PlayerLoop.Start("AwakeScene");
            // The request is asynchronous, so frames run until the local server has recorded it.
            LocalServer.RunUntil(() => server.Requests.Count > 0);
            // Single also proves the start-up sends exactly one request.
            Uri uri = server.Requests.Single();
            Assert.Equal("/loa", uri.AbsolutePath);
            var q = System.Web.HttpUtility.ParseQueryString(uri.Query);
            Assert.Equal(Application.version, q["game_version"]);
            Assert.Equal(Application.identifier, q["package_name"]);
            Assert.Equal("android", q["device_os"]);
            Assert.Equal(SystemInfo.deviceName, q["device"]);
            // The signature is the MD5 of identifier + version + updatetime + key. updatetime is
            // read back from the query, so the check does not depend on the clock.
            Assert.Equal(EncodeUtils.MD5Hash(Application.identifier + Application.version + q["updatetime"] + "YOUR_PRIVATE_KEY"), q["sig"]);
        }
    }

    [Fact]
    public void PushAndAttribution_StartUp_AndTheProfileSendsPushTagsAndLoginLog()
    {
        using (LocalServer server = new LocalServer())
        {
            // The log address is put back in finally, even when an assertion fails.
            string saved = LoginConfig.LOG_SERVER_URL;
            LoginConfig.LOG_SERVER_URL = server.Url;
            try
            {
                Glue.SignIn();

                Assert.Equal("YOUR_ONESIGNAL_APP_ID", OneSignal.Initialized.appID);
                Assert.NotNull(OneSignal.Initialized.notificationOpenedDelegate);
                Assert.Equal(OneSignal.OSInFocusDisplayOption.Notification, OneSignal.inFocusDisplayType);
                Assert.True(AppsFlyer.IsInitialized);
                Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.DevKey);
                Assert.Equal(Application.identifier, AppsFlyer.AppId);
                Assert.Equal("installation", AppsFlyer.Events.Single().Key);
                // Start-up stores a non-empty instance id under this PlayerPrefs key.
                Assert.NotEqual(string.Empty, PlayerPrefs.GetString("SELRILIA.InstanceIDGG", string.Empty));

                // Push tags come from the profile reply built in Glue.SignIn: user 123, 5000
                // chips, vip 2, all as strings.
                Assert.Equal("123", OneSignal.LastTags["userid"]);
                Assert.Equal("5000", OneSignal.LastTags["chip"]);
                Assert.Equal("2", OneSignal.LastTags["vip"]);
                Assert.Equal(Application.version, OneSignal.LastTags["version"]);
                // Waits for a second request, the login log, which follows the open-app log.
                LocalServer.RunUntil(() => server.Requests.Count > 1);
            }
            finally { LoginConfig.LOG_SERVER_URL = saved; }
            // The ampersands on both sides show that userID is neither the first nor the last
            // query field.
            Assert.Contains(server.Requests, u => u.AbsolutePath == "/llg" && u.Query.Contains("&userID=123&"));
        }
    }

    [Theory]
    [InlineData(200, true)]
    [InlineData(404, false)]
    public void LanguageBundle_DownloadsFromBundleAddressWithClientVersion(int status, bool loaded)
    {
        // Every GET is answered with the case's status and a three-byte body.
        using (LocalServer server = new LocalServer(status, new byte[] { 1, 2, 3 }))
        {
            string saved = BundleUtils.URL_ASSET_BUNDLE;
            // The status is part of the base address, so each case requests a different path.
            BundleUtils.URL_ASSET_BUNDLE = server.Url + "/bundles/v" + status + "/";
            ConfigClientManager.ClientConfig.versionAssets = 3;
            try
            {
                PlayerLoop.Start("AwakeScene");
                LoadAssetBundle bundles = LoadAssetBundle.Instance;
                // The language bundle path is the base address followed by "lang_" and the
                // language code, here "lang_my".
                bundles.onDownLoadAssetLang("my");
                LocalServer.RunUntil(() => server.Requests.Count > 0);
                Assert.Equal("/bundles/v" + status + "/lang_my", server.Requests.Single().AbsolutePath);
                Assert.Equal(server.Url + "/bundles/v" + status + "/lang_my", bundles.UrlAssetBundleSelect);
                // With status 200 the bundle counts as loaded and is kept; with 404 neither holds.
                Assert.Equal(loaded, bundles.IsDownloadAssetBundleLang);
                Assert.Equal(loaded, bundles.AssetBundleLang != null);
            }
            finally { BundleUtils.URL_ASSET_BUNDLE = saved; }
        }
    }

    [Fact]
    public void VersionLabel_ShowsApplicationVersion()
    {
        PlayerLoop.Start("AwakeScene");
        Frames(3);
        // After three frames the label shows Application.version.
        Assert.Equal(Application.version, Find<BuildViewVersion>().tx_view_build.text);
    }
}
