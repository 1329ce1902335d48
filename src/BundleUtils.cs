using System;

/// <summary>
/// Asset bundle addresses; the base URL is read from an environment variable, else the default.
/// </summary>
public static class BundleUtils
{
    public static string URL_ASSET_BUNDLE = Environment.GetEnvironmentVariable("GAME_ASSET_BUNDLE_URL") ?? "http://assets.server.example/bundles/";

    public static string getURLAssetBundleLang(string lang)
    {
        return URL_ASSET_BUNDLE + "lang_" + lang;
    }
}
