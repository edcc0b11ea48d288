// Stand-in for the UnbiasedTime SDK (a clock the user cannot cheat by changing the device time),
// which cannot be had here. Written from the game's calls. Here the clock is the device clock.
using System;
using System.Globalization;
using UnityEngine;

public class UnbiasedTime
{
	private static UnbiasedTime instance;

	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UnbiasedTime();
			}
			return instance;
		}
	}

	public DateTime Now()
	{
		return DateTime.Now;
	}

	// Reads a timestamp stored in PlayerPrefs as a string of ticks; defaultValue when absent or unparsable.
	public static DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		string stored = PlayerPrefs.GetString(key, "");
		long ticks;
		if (long.TryParse(stored, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
			&& ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
		{
			return new DateTime(ticks, DateTimeKind.Local);
		}
		return defaultValue;
	}

	// Stores a timestamp in the form ReadTimestamp reads.
	public static void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.Ticks.ToString(CultureInfo.InvariantCulture));
	}
}
