// Stand-ins for the Facebook SDK (FB) and OneSignal push notifications, which can't be had here:
// no network; they start at once and log that they did.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    public static bool IsInitialized { get; private set; }

    public static void Init(Action onInitComplete)
    {
        IsInitialized = true;
        onInitComplete();
    }

    public static void ActivateApp() { Debug.Log("FB: app activated"); }
}

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate)
    {
        Debug.Log("OneSignal: started");
    }
}
