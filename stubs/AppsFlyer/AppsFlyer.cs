// Stand-in for the AppsFlyer attribution SDK for Unity (class AppsFlyer): there is no attribution
// service here, so no conversion data ever comes back; it keeps the settings and the events tracked.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static bool IsInitialized { get; private set; }
    /// <summary>Every trackRichEvent call in order: event name and a copy of its values.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void setAppID(string appID)
    {
        AppId = appID;
    }

    public static void init(string devKey, string callbackObject)
    {
        DevKey = devKey;
        IsInitialized = true;
    }

    public static void loadConversionData(string callbackObject)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName,
            new Dictionary<string, string>(eventValues)));
    }

    /// <summary>Test hook: forgets the settings and events.</summary>
    public static void Reset()
    {
        DevKey = null;
        AppId = null;
        IsInitialized = false;
        Events.Clear();
    }
}
