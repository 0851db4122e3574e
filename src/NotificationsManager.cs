/*
 * Configures OneSignal push notifications at Start: info-level logging, initialisation with
 * HandleNotification as the callback, registration, and vibrate, sound and alert options that
 * apply while the app is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationsManager : MonoBehaviour
{
    #region Methods

    private void Start()
    {
        OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.INFO, OneSignal.LOG_LEVEL.INFO);

        OneSignal.Init("YOUR_ONESIGNAL_APP_ID",
                        "YOUR_PROJECT_NUMBER",
                        HandleNotification);

        OneSignal.RegisterForPushNotifications();
        OneSignal.EnableVibrate(true);
        OneSignal.EnableSound(true);
        OneSignal.EnableNotificationsWhenActive(true);
        OneSignal.EnableInAppAlertNotification(true);
    }

    /// <summary>
    /// Only logs the message; additionalData and isActive are not used.
    /// </summary>
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        Debug.Log("!!!!!!!!message: " + message);
    }

    #endregion
}
