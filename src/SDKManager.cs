/*
 * Runs the sign-in flow and a separate email registration over HTTP. Each login first stores the
 * screen, name, password and source, then builds a new SmartFox client whose CONNECTION handler
 * sends the login request with extra device data, while Update pumps that client's events. A
 * failed connect or LOGIN_ERROR goes through Fail, which drops the client and shows the message.
 * On LOGIN the session and server switches are saved to PlayerPrefs and the lobby configs are
 * parsed from JSON strings before the scene changes.
 */
using System;
using System.Collections;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Signs the player in: creates the one SmartFox client, connects it to the server named by
/// LoginConfig and logs in (as a guest with the device id, by email or with Facebook). On LOGIN the
/// client is handed to SmartFoxConnection and ServerConnection and the lobby loads.
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so it points at the most recently awoken SDKManager.
    /// </summary>
    private static SDKManager s_Instance;

    /// <summary>
    /// Held only during a login attempt: Fail and OnLogin both set it to null, which stops Update
    /// from pumping it.
    /// </summary>
    private SmartFox sfs;
    private LoginController loginScreen;
    /// <summary>
    /// Login stores these because OnConnection runs later from an event callback and needs them for
    /// the LoginRequest.
    /// </summary>
    private string loginName;
    private string loginPassword;
    private SourceLogin loginSource;

    public UserProfileEntity ProfileSDK { get; set; }

    public static SDKManager Instance
    {
        get
        {
            // AddComponent runs the new component's Awake straight away, and Awake sets
            // s_Instance, so the return below gets the new manager.
            if (s_Instance == null)
            {
                new GameObject("SDKManager").AddComponent<SDKManager>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        // Keeps this manager, and any client it still holds, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        s_Instance = this;
    }

    void Update()
    {
        // Until LOGIN hands the client on, its events are pumped here.
        if (sfs != null)
            sfs.ProcessEvents();
    }

    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public void LoginPlayNow(LoginController screen)
    {
        // A guest logs in with the device id as user name and an empty password.
        Login(screen, GetDeviceId(), string.Empty, SourceLogin.PlayNow);
    }

    public void LoginEmail(LoginController screen, string email, string password)
    {
        Login(screen, email, password, SourceLogin.Email);
    }

    public void LoginFacebook(LoginController screen)
    {
        screen.ShowLoading(true);
        FB.Init(delegate
        {
            // Facebook login is asked for only once FB.Init has finished, so it runs inside Init's
            // callback.
            FB.LogInWithReadPermissions(new[] { "public_profile", "email" }, delegate (ILoginResult result)
            {
                screen.SetTextFBButton(FB.IsLoggedIn);
                // A null token means no Facebook login happened, so only the loading state is
                // undone and no server login starts.
                if (result.AccessToken == null)
                {
                    screen.ShowLoading(false);
                    return;
                }
                // The Facebook user id is the login name and the access token string is the
                // password.
                Login(screen, result.AccessToken.UserId, result.AccessToken.TokenString, SourceLogin.Facebook);
            });
        });
    }

    /// <summary>
    /// Sends the register form to the sign-in server; its answer shows in the "Register" popup.
    /// </summary>
    public void Register(LoginController screen, string email, string password)
    {
        screen.ShowLoading(true);
        StartCoroutine(RegisterRequest(screen, email, password));
    }

    private IEnumerator RegisterRequest(LoginController screen, string email, string password)
    {
        string deviceId = GetDeviceId();
        string timeFirst = CommonUtils.GetFirstTimeStamp();
        // The signature is an MD5 of device id, email, password, first-login timestamp and a fixed
        // salt, concatenated in that order.
        string sig = EncodeUtils.MD5Hash(deviceId + email + password + timeFirst + "<REGISTER_SALT>");
        // Email, password and device id are escaped so characters such as & or + cannot split the
        // query; the timestamp and hash go in as they are.
        string url = LoginConfig.REGISTER_URL + "?email=" + Uri.EscapeDataString(email) + "&password=" + Uri.EscapeDataString(password)
            + "&deviceId=" + Uri.EscapeDataString(deviceId) + "&timeFirstLogin=" + timeFirst + "&sig=" + sig;
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        // A network or HTTP error shows its error text; otherwise the response body is shown
        // unchanged.
        screen.ShowNoticePopup(www.isNetworkError || www.isHttpError ? www.error : www.downloadHandler.text);
    }

    private void Login(LoginController screen, string userName, string password, SourceLogin source)
    {
        loginScreen = screen;
        loginName = userName;
        loginPassword = password;
        loginSource = source;
        screen.ShowLoading(true);

        // Each attempt gets a fresh client, and its three listeners carry the rest of the flow.
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.Connect(LoginConfig.SERVER_HOST, LoginConfig.SERVER_PORT);
    }

    private void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            ISFSObject data = new SFSObject();
            // The source is sent as the SourceLogin enum's int value, and the IP is whatever
            // PlayerPrefs holds, or empty.
            data.PutInt(UserDef.USER_SOURCE, (int)loginSource);
            data.PutUtfString("deviceId", GetDeviceId());
            data.PutUtfString("ipAddress", PlayerPrefs.GetString("SELRILIA.UserIP", string.Empty));
            sfs.Send(new LoginRequest(loginName, loginPassword, LoginConfig.SERVER_ZONE, data));
        }
        else
        {
            Fail("Can't connect to the server");
        }
    }

    private void OnLoginError(BaseEvent evt)
    {
        Fail((string)evt.Params["errorMessage"]);
    }

    private void Fail(string message)
    {
        // Listeners go first so that disconnecting raises nothing more for this manager. Clearing
        // sfs then stops Update from pumping the client.
        sfs.RemoveAllEventListeners();
        if (sfs.IsConnected)
            sfs.Disconnect();
        sfs = null;
        // The stored screen may already be gone after a scene change, hence the null check.
        if (loginScreen != null)
        {
            loginScreen.ShowErrorMsg(message);
            loginScreen.ShowLoading(false);
        }
    }

    private void OnLogin(BaseEvent evt)
    {
        // The client is moved into a local and sfs cleared, so this manager no longer pumps it and
        // Fail can no longer reach it.
        SmartFox client = sfs;
        sfs = null;
        client.RemoveAllEventListeners();
        ISFSObject data = (ISFSObject)evt.Params["data"];

        SmartFoxConnection.Connection = client;
        ServerConnection.Instance.sfs = client;
        ServerConnection.Instance.AddConnectionListener();

        PlayerPrefs.SetString("SELRILIA.DeviceId", GetDeviceId());
        // A login reply without a session stores an empty string instead of null.
        PlayerPrefs.SetString("SELRILIA.LoginSession", data.GetUtfString("session") ?? string.Empty);
        PlayerPrefs.SetString("SELRILIA.LoginName", loginName);
        // The server's switches, under ConstantData's names: the register forms, the promo banner
        // (saved for the screens that read them), and resuming the last room.
        foreach (string key in new[] { ConstantData.KEY_ENABLE_REGISTER, ConstantData.KEY_NEED_RQ_BN })
            if (data.ContainsKey(key))
                PlayerPrefs.SetInt(key, data.GetInt(key));
        // True only when the key is present and its bool is true; a missing key means false.
        ServerConnection.Instance.IsLastJoinedRoom = data.ContainsKey(ConstantData.EXT_ROOM_AUTO_JOIN_LAST_ROOM) && data.GetBool(ConstantData.EXT_ROOM_AUTO_JOIN_LAST_ROOM);

        // A missing key parses "{}", so UserConfig and GameAutoJrConfig come back as objects with
        // default fields, not null.
        LobbyManager.Instance.UserConfig = FromJson<UserConfigEntity>(data, "userConfig");
        // Without one it stays null: every game is highlighted (LobbyManager.IsGameHighlight).
        LobbyManager.Instance.GameHighlightConfig = data.ContainsKey("gameHighlightConfig") ? FromJson<GameHighlightConfigEntity>(data, "gameHighlightConfig") : null;
        LobbyManager.Instance.GameAutoJrConfig = FromJson<GameAutoJRConfigEntity>(data, "gameAutoJrConfig");

        client.EnableLagMonitor(true);
        // The lobby loads once the buddy list is in: its Start removes every listener of the client.
        ServerConnection.Instance.SendInitBuddyListRequest();
        client.AddEventListener(SFSBuddyEvent.BUDDY_LIST_INIT, evt => SceneManager.LoadScene(LobbyManager.SCENE_LOBBY));
    }

    private static T FromJson<T>(ISFSObject data, string key)
    {
        // JsonUtility builds a new T from the string, so a missing key yields T with default field
        // values.
        return JsonUtility.FromJson<T>(data.ContainsKey(key) ? data.GetUtfString(key) : "{}");
    }
}
