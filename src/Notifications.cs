/*
 * Schedules three Android notifications spaced delay seconds apart, each with random text, and
 * stores the time of scheduling in PlayerPrefs so that a restart within delay seconds schedules
 * nothing.
 */
using System;
using UnityEngine;

public class Notifications : MonoBehaviour {

    public int delay;

    public string title;

    public string[] strings;

    private void SetDate(DateTime dateTime)
    {
        // ToString() and DateTime.Parse both use the current culture's date format.
        PlayerPrefs.SetString("platform_notification_datetime", dateTime.ToString());
    }

    private DateTime GetDate()
    {
        return DateTime.Parse(PlayerPrefs.GetString("platform_notification_datetime", "01/01/0001 00:00:00"));
    }

    void Start()
    {

        var r = GetDate();

        // With delay 3600, a restart 1800 seconds later returns here, and the stored time stays at
        // the last scheduling.
        if ((DateTime.Now - r).TotalSeconds <= delay)
        {
            Debug.Log("timeout system notification");
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Notification ids 1 to 3 fire at delay, 2×delay and 3×delay.
            LocalNotification.SendNotification(1, TimeSpan.FromSeconds(delay), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(2, TimeSpan.FromSeconds(delay * 2), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(3, TimeSpan.FromSeconds(delay * 3), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);



        }

        SetDate(DateTime.Now);
    }
}
