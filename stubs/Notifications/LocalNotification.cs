// Stand-in for the device's local notification service: it keeps each scheduled notification by id (a new one
// replaces the old) until it is cancelled, and whether the player allows them (off until the settings page turns
// them on). No notification is shown, so none is clicked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    private static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

    // Whether the player allows the app's notifications; off until turned on in the settings.
    public static bool IsEnabled { get; private set; }

    // The device's notification settings of the app, where the player turns them on.
    public static void OpenSettings()
    {
        IsEnabled = true;
        Debug.Log("[LocalNotification] settings opened: notifications on");
    }

    // Set by the game; the device calls it with the id of a notification the player tapped.
    public static Action<int> OnNotificationClick;

    public static void SendNotification(int id, int delaySeconds, string title, string content)
    {
        string text = $"in {delaySeconds}s: {title} / {content}";
        scheduled[id] = text;
        Debug.Log($"[LocalNotification] #{id} {text}");
    }

    public static void CancelNotification(int id)
    {
        if (scheduled.Remove(id))
        {
            Debug.Log($"[LocalNotification] #{id} cancelled");
        }
    }

    // The system's test notification, id 0, a few seconds from now.
    public static void SendTestNotification()
    {
        SendNotification(0, 5, "Test", "Test notification");
    }
}
