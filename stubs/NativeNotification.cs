// Stand-in for the native local-notification SDK, which cannot be had here. Written from the game's calls.
// Nothing reaches the device: scheduled notifications are kept in a list, and the host reports clicks.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeNotification
{
	public class Notification
	{
		public int Id;
		public string Title;
		public string Text;
		public float DelaySeconds;
	}

	// Currently scheduled notifications; one per id.
	public static List<Notification> Scheduled = new List<Notification>();

	public static void CreateNotification(int id, string smallIcon, string largeIcon, string title, string text, string sound, bool vibrate, Color color, bool lights, string group, bool autoCancel, float delaySeconds)
	{
		Scheduled.RemoveAll(n => n.Id == id);
		Scheduled.Add(new Notification { Id = id, Title = title, Text = text, DelaySeconds = delaySeconds });
		Debug.Log("NativeNotification: #" + id + " \"" + title + "\" in " + delaySeconds + " s");
	}

	public static void CancelAllScheduledNotifications()
	{
		Scheduled.Clear();
	}
}

public static class NativeNotificationAgent
{
	public static event Action<Dictionary<string, string>> OnNotificationClicked;

	// Keeps the first object across scenes; a later one, once instanceFound is set, is a duplicate and is destroyed.
	public static void RetainGameObject(ref bool instanceFound, GameObject go)
	{
		if (instanceFound)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}

	// Host entry: a notification with these fields was clicked.
	public static void FireClick(Dictionary<string, string> fields)
	{
		Action<Dictionary<string, string>> clicked = OnNotificationClicked;
		if (clicked != null)
		{
			clicked(fields ?? new Dictionary<string, string>());
		}
	}
}
