// Stand-in for the OneSignal push SDK: there is no push service here; it accepts the game's set-up and registration, and nothing is received.
using System.Collections.Generic;

public static class OneSignal
{
    public enum LOG_LEVEL { INFO }

    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) { }
    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate) { UnityEngine.Debug.Log("OneSignal: started for " + appId); }
    public static void RegisterForPushNotifications() { }
    public static void EnableVibrate(bool enable) { }
    public static void EnableSound(bool enable) { }
    public static void EnableNotificationsWhenActive(bool enable) { }
    public static void EnableInAppAlertNotification(bool enable) { }
}
