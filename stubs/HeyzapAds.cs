// Stand-in for the Heyzap ads SDK, which cannot be had here. Written from the game's calls.
// There is no ad network: fetch makes an ad of a tag available, show "plays" it (logs) and uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int flags)
	{
		Debug.Log("HeyzapAds: started for publisher " + publisherId + " with flags " + flags);
	}

	public static void showMediationTestSuite()
	{
		Debug.Log("HeyzapAds: mediation test suite");
	}
}

// The ads fetched and not yet shown, by tag, for one kind of ad.
class HZAdCache
{
	public bool FetchFails;

	private readonly HashSet<string> available = new HashSet<string>();

	public void Fetch(string tag)
	{
		if (!FetchFails)
		{
			available.Add(tag);
		}
	}

	public bool IsAvailable(string tag)
	{
		return available.Contains(tag);
	}

	// Uses the ad up; false when none was fetched.
	public bool Take(string tag)
	{
		return available.Remove(tag);
	}
}

public static class HZInterstitialAd
{
	private static readonly HZAdCache cache = new HZAdCache();

	// When true, fetch makes nothing available.
	public static bool FetchFails
	{
		get { return cache.FetchFails; }
		set { cache.FetchFails = value; }
	}

	public static void fetch(string tag)
	{
		cache.Fetch(tag);
	}

	public static bool isAvailable(string tag)
	{
		return cache.IsAvailable(tag);
	}

	public static void show(string tag)
	{
		if (cache.Take(tag))
		{
			Debug.Log("HZInterstitialAd: showing interstitial '" + tag + "'");
		}
	}
}

public static class HZIncentivizedAd
{
	// When true, fetch makes nothing available.
	public static bool FetchFails
	{
		get { return cache.FetchFails; }
		set { cache.FetchFails = value; }
	}

	// Told (state, tag) when a video is played: "show", then "incentivized_result_complete".
	public static Action<string, string> AdDisplayListener;

	private static readonly HZAdCache cache = new HZAdCache();

	public static void fetch(string tag)
	{
		cache.Fetch(tag);
	}

	public static bool isAvailable(string tag)
	{
		return cache.IsAvailable(tag);
	}

	public static void show(string tag)
	{
		if (!cache.Take(tag))
		{
			return;
		}
		Debug.Log("HZIncentivizedAd: playing video '" + tag + "'");
		if (AdDisplayListener != null)
		{
			AdDisplayListener("show", tag);
			AdDisplayListener("incentivized_result_complete", tag);
		}
	}
}

public static class HZBannerAd
{
	public const string POSITION_TOP = "top";

	public static bool Showing;

	public static void show(string position)
	{
		Showing = true;
		Debug.Log("HZBannerAd: banner shown at " + position);
	}

	public static void hide()
	{
		if (Showing)
		{
			Debug.Log("HZBannerAd: banner hidden");
		}
		Showing = false;
	}
}
