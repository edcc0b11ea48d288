// Stand-in for the post-install event tracking SDK, which cannot be had here. Written from the game's calls.
using System.Collections;
using UnityEngine;

public static class PostInstallEvent
{
	// Sum of every amount passed to LogIAPSpent.
	public static int TotalIAPSpent;

	public static IEnumerator LogLogin()
	{
		Debug.Log("PostInstallEvent: login");
		yield return null;
	}

	public static void LogIAPSpent(int amount)
	{
		TotalIAPSpent += amount;
		Debug.Log("PostInstallEvent: IAP spent " + amount + " (total " + TotalIAPSpent + ")");
	}
}
