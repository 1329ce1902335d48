/*
 * The static fields are read once, when the class is first used, through Setting; a variable that
 * is unset or empty yields the default.
 */
using System;

/// <summary>
/// Sign-in settings. Each is read from an environment variable, else the default.
/// </summary>
public static class LoginConfig
{
    public static string SERVER_HOST = Setting("GAME_SERVER_HOST", "sfs.server.example");
    /// <summary>
    /// A GAME_SERVER_PORT value that is not a whole number makes int.Parse throw during static
    /// initialization, and the type then cannot be used.
    /// </summary>
    public static int SERVER_PORT = int.Parse(Setting("GAME_SERVER_PORT", "9933"));
    public static string SERVER_ZONE = Setting("GAME_SERVER_ZONE", "CardGame");
    public static string LOGOUT_URL = Setting("GAME_LOGOUT_URL", "http://sdk.server.example/logout");
    public static string REGISTER_URL = Setting("GAME_REGISTER_URL", "http://sdk.server.example/register");
    private static string KEY_HASH = Setting("GAME_KEY_HASH", string.Empty);
    public static string LOG_SERVER_URL = Setting("GAME_LOG_SERVER_URL", "http://api.logserver.example");

    public static string GetLogoutUrl()
    {
        return LOGOUT_URL;
    }

    public static string getKeyHash()
    {
        return KEY_HASH;
    }

    private static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
