using System;
using UnityEngine;

/// <summary>
/// The free gift panel. RequestShow, set by a notification click, opens it on the next frame. A
/// gift is ready once the time saved under "_free_gift_time_new_" has passed (no time saved yet
/// means ready); redeeming it grants GIFT_COINS, counts GIFT_COUNTER up and times the next gift a
/// day later, which is what PushNotificationHelper's reminders read.
/// </summary>
public class PanelFreeGift : MonoBehaviour
{
	public static bool RequestShow = false;

	public const int GIFT_COINS = 50;

	const string keyGiftTime = "_free_gift_time_new_";
	const string keyGiftCounter = "GIFT_COUNTER";

	public GameObject Root;

	public bool IsVisible()
	{
		return Root.activeSelf;
	}

	static bool IsGiftReady()
	{
		return UnbiasedTime.Instance.Now() >= UnbiasedTime.ReadTimestamp(keyGiftTime, DateTime.MinValue);
	}

	void Update()
	{
		if(RequestShow)
		{
			RequestShow = false;
			Root.SetActive(true);
			PopUps.Instance.FreeGiftCoinCountText.text = IsGiftReady() ? string.Empty + GIFT_COINS : string.Empty;
			SoundManager.Play(SoundManager.Instance.ClipClickAppear);
		}
	}

	public void OnButtonPressed(string type)
	{
		if(type.Equals("Redeem") && IsGiftReady())
		{
			GameStat.AddMoney(GIFT_COINS);
			PlayerPrefs.SetInt(keyGiftCounter, PlayerPrefs.GetInt(keyGiftCounter, 0) + 1);
			UnbiasedTime.WriteTimestamp(keyGiftTime, UnbiasedTime.Instance.Now().AddDays(1));
			PopUps.Instance.FreeGiftCoinCountText.text = string.Empty;
			SoundManager.Play(SoundManager.Instance.ClipCityComplete);
		}
		if(type.Equals("Close"))
		{
			Root.SetActive(false);
			SoundManager.Play(SoundManager.Instance.ClipButtonClick);
		}
	}

	void Awake()
	{
		Root.SetActive(false);
	}
}
