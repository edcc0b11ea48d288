// Stand-in for the AppsFlyer attribution SDK, which cannot be had here. Written from the game's calls.
// Nothing is reported anywhere: calls are logged and tracked event names are kept for the host and tests.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	// Names passed to trackEvent, in order.
	public static List<string> TrackedEvents = new List<string>();

	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer: dev key " + key);
	}

	public static void setAppID(string appId)
	{
		Debug.Log("AppsFlyer: app id " + appId);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer: app launch");
	}

	public static void trackEvent(string eventName, string eventValue)
	{
		Debug.Log("AppsFlyer: event " + eventName + " value " + eventValue);
		TrackedEvents.Add(eventName);
	}
}
