using System.Collections.Generic;

/// <summary>
/// The language texts by key. Nothing loads it yet, so it stays empty and texts fall back to
/// their defaults.
/// </summary>
public static class TextLanguageManager
{
    public static bool IsInitialized;

    public static Dictionary<string, string> MapText = new Dictionary<string, string>();
}
