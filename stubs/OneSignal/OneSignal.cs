// Stand-in for the OneSignal push SDK for Unity (class OneSignal): there is no push service here,
// so no notification arrives; it keeps the app id, the opened-notification handler and the tags sent.
using System.Collections.Generic;

public class OSNotificationOpenedResult
{
}

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public class UnityBuilder
    {
        public string appID;
        public NotificationOpened notificationOpenedDelegate;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit()
        {
            Initialized = this;
        }
    }

    public static OSInFocusDisplayOption inFocusDisplayType { get; set; } = OSInFocusDisplayOption.InAppAlert;

    /// <summary>The builder whose EndInit ran last (null before that).</summary>
    public static UnityBuilder Initialized { get; private set; }

    /// <summary>The tags of the last SendTags call (null before that).</summary>
    public static Dictionary<string, string> LastTags { get; private set; }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID };
    }

    public static void SendTags(Dictionary<string, string> tags)
    {
        LastTags = new Dictionary<string, string>(tags);
    }

    /// <summary>Test hook: forgets the init, display option and tags.</summary>
    public static void Reset()
    {
        Initialized = null;
        LastTags = null;
        inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;
    }
}
