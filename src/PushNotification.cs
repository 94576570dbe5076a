/*
 * Calls an Android Java push-notification plugin through Unity's JNI wrapper classes. Each method
 * reads the current activity from the Unity player class, gets the plugin's singleton from its
 * static instance method, and passes it that activity with setContext before making its real call.
 * The constructor does this only when running on Android, and it schedules a notification. getSend
 * returns the plugin's flag and currentMessage returns its message. Both private fields are
 * fetched again on every call rather than reused.
 */
using UnityEngine;

public class PushNotification
{
	public string[] strings;
	private AndroidJavaObject playerActivityContext;
	private AndroidJavaObject notificationObject;
	 
	public PushNotification (string[] notstrings, int timeIntervalSeconds)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			
			using (AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		           
			}

			using (AndroidJavaClass pushClass = new AndroidJavaClass ("com.itworks.pushnotifications.PushNotifications"))
			{
				if (pushClass != null)
				{
					notificationObject = pushClass.CallStatic<AndroidJavaObject> ("instance");
					notificationObject.Call ("setContext", playerActivityContext);
					// The string array and interval go to the Java SendNotification method
					// unchanged; how they are used is decided there.
					notificationObject.Call ("SendNotification", notstrings, timeIntervalSeconds);
				}
			}
		}
	
	}

	public bool getSend()
	{
		// Stays false if the plugin block does not run.
		bool send=false;
		using (AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		           
		}			
		using (AndroidJavaClass pushClass = new AndroidJavaClass ("com.itworks.pushnotifications.PushNotifications"))
		{
			if (pushClass != null)
			{
				notificationObject = pushClass.CallStatic<AndroidJavaObject> ("instance");
				notificationObject.Call ("setContext", playerActivityContext);
				send = notificationObject.Call<bool> ("getSend");
			}
		}
		return send;
	}

	public string currentMessage()
	{
		string message = string.Empty;
		using (AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
		           
		}			
		using (AndroidJavaClass pushClass = new AndroidJavaClass ("com.itworks.pushnotifications.PushNotifications"))
		{
			if (pushClass != null)
			{
				notificationObject = pushClass.CallStatic<AndroidJavaObject> ("instance");
				notificationObject.Call ("setContext", playerActivityContext);
				message = notificationObject.Call<string> ("currentMessage");
			}
		}
		return message;
	}
}
