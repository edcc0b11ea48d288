// Stand-in for the OneSignal push notification SDK, which cannot be had here. Written from the game's calls.
// There is no push service: settings are kept, the user id is local and there is no push token.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static bool SoundEnabled;
	public static bool VibrateEnabled;
	public static bool NotificationsWhenActiveEnabled;
	public static bool InAppAlertNotificationEnabled;

	private static NotificationReceived handler;
	private static string userId;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler, bool autoRegister)
	{
		handler = notificationHandler;
		Debug.Log("OneSignal: init app " + appId + ", project " + googleProjectNumber);
		if (autoRegister)
		{
			RegisterForPushNotifications();
		}
	}

	public static void EnableSound(bool enable)
	{
		SoundEnabled = enable;
	}

	public static void EnableVibrate(bool enable)
	{
		VibrateEnabled = enable;
	}

	public static void EnableNotificationsWhenActive(bool enable)
	{
		NotificationsWhenActiveEnabled = enable;
	}

	public static void EnableInAppAlertNotification(bool enable)
	{
		InAppAlertNotificationEnabled = enable;
	}

	// Calls back with a local user id and no push token.
	public static void GetIdsAvailable(Action<string, string> callback)
	{
		if (userId == null)
		{
			userId = "local-" + Guid.NewGuid().ToString("N");
		}
		callback(userId, null);
	}

	public static void RegisterForPushNotifications()
	{
		Debug.Log("OneSignal: register for push notifications (no push service here)");
	}
}
