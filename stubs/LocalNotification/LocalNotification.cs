// Stand-in for the Android local notification plugin (LocalNotification): schedules nothing on a device, it
// prints each notification it is asked to schedule ("notification: <title> | <message> in <delay>s").
using System;
using System.Globalization;
using UnityEngine;

public static class LocalNotification
{
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        EngineLoop.Log("notification: " + title + " | " + message + " in "
            + delay.TotalSeconds.ToString(CultureInfo.InvariantCulture) + "s");
    }
}
