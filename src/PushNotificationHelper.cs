/*
 * Sets up OneSignal push at Start and keeps the returned user ID and push token in static fields.
 * Each time the app pauses or resumes, it cancels all scheduled local notifications. On pause it
 * then schedules free-gift and daily-challenge reminders, so only the latest pause's reminders
 * stay pending, and resuming clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PushNotificationHelper : MonoBehaviour
{
    static string UserID = null;
    static string PushToken = null;
	// Use this for initialization
	void Start ()
    {
        OneSignal.Init(
            "YOUR_ONESIGNAL_APP_ID",
            "YOUR_GOOGLE_PROJECT_NUMBER",
            HandleNotification,
            true);
        OneSignal.EnableSound(true);
        OneSignal.EnableVibrate(true);
        OneSignal.EnableNotificationsWhenActive(true);
        OneSignal.EnableInAppAlertNotification(true);

        OneSignal.GetIdsAvailable(IdsAvailable);

	}
    static void IdsAvailable(string userID, string pushToken)
    {
        UserID = userID;
        PushToken = pushToken;
        Debug.Log("UserID:" + userID);
        Debug.Log("pushToken:" + pushToken);
    }
    static void OnNotificationSuccessful(Dictionary<string, object> info)
    {
        var keys = new List<string>(info.Keys);
        Debug.Log(keys.Count);
        for (int i = 0; i < keys.Count; i++) Debug.Log(keys[i]);
    }
    void OnApplicationPause(bool pause)
    {
        NativeNotification.CancelAllScheduledNotifications();
        if(pause)
        {
            // Gift reminders need the player outside the tutorial, a positive GIFT_COUNTER and a
            // saved level of 3 or more. The gift time defaults to five seconds ago, and every
            // delay is at least 5 seconds. With the gift due in 2 hours, the reminders fire after
            // 7200 s, 266400 s and 612000 s. With the gift already due, they fire after 5 s, 3
            // days and 7 days, the last two each plus 5 s.
            if(!MatchCitySettings.IsTutorial && PlayerPrefs.GetInt("GIFT_COUNTER", 0) > 0 && GameStat.LoadLevel() >= 3)
            {
                DateTime now = UnbiasedTime.Instance.Now();
                DateTime when = UnbiasedTime.ReadTimestamp("_free_gift_time_new_", UnbiasedTime.Instance.Now().AddSeconds(-5));
                float spanSeconds = Mathf.Max((float)(when - now).TotalSeconds, 5);

                // Resetting when from the clamped span keeps the later reminders measured from a
                // time no earlier than now.
                when = now.AddSeconds(spanSeconds);
                NativeNotification.CreateNotification(1, null, null, "Puzzle Mayor", "Hey! Your free gift is ready.  Click to redeem now.", null, true, new Color(1f,1f,1f,1f), false, null, true, spanSeconds);

                when = when.AddDays(3);
                spanSeconds = Mathf.Max((float)(when - now).TotalSeconds, 5);
                NativeNotification.CreateNotification(2, null, null, "Puzzle Mayor", "You don't want your free gift?  =*(", null, true, new Color(1f,1f,1f,1f), false, null, true, spanSeconds);

                when = when.AddDays(4);
                spanSeconds = Mathf.Max((float)(when - now).TotalSeconds, 5);
                NativeNotification.CreateNotification(3, null, null, "Puzzle Mayor", "You don't want your free gift?  =*(", null, true, new Color(1f,1f,1f,1f), false, null, true, spanSeconds);
            }

            // Schedules one reminder at 17:00 local device time on each of the next 30 days, with
            // IDs 6 to 35. Today's reminder is skipped once 17:00 has passed, which leaves 29.
            if(!MatchCitySettings.IsTutorial && GameStat.LoadLevel() >= MainMenu.CHALLENGE_UNLOCK_LEVEL)
            {
                DateTime now = DateTime.Now;
                DateTime when = new DateTime(now.Year, now.Month, now.Day, 17, 0, 0);
                for(int i = 0; i < 30; i++)
                {
                    if(when.Ticks > now.Ticks)
                    {
                        float spanSeconds = Mathf.Max((float)(when - now).TotalSeconds, 5);
                        NativeNotification.CreateNotification(6 + i, null, null, "Puzzle Mayor", "Today's daily challenge is available.  Can you beat it?", null, true, new Color(1f,1f,1f,1f), false, null, true, spanSeconds);
                    }
                    when = when.AddDays(1);
                }
            }
        }

    }
    public static void TryRequestPremission()
    {
        OneSignal.RegisterForPushNotifications();
    }
    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }
}
