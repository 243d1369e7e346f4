/*
 * Starts OneSignal push notifications when the object starts, giving the plugin a static handler
 * that receives each notification's message, additional data and an active flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class oneSignal : MonoBehaviour {

    // Use this for initialization
    void Start () {

        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
    }

    // Gets called when the player opens the notification.
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }
}
