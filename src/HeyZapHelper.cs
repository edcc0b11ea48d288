/*
 * Static wrapper over the Heyzap ads SDK that uses the "default" tag for interstitials and
 * rewarded videos. Each Show method shows an ad only when one is already available. Otherwise it
 * starts a fetch and shows nothing, so a later call can succeed.
 */
using UnityEngine;
public class HeyZapHelper
{
	public static void Init()
	{
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
	}
	public static void ShowTestHUD()
	{
		HeyzapAds.showMediationTestSuite();
	}
	public static void LoadInterstitial()
	{
		if (!HeyZapHelper.HasInterstitial())
		{
			HZInterstitialAd.fetch("default");
		}
	}
	public static bool HasInterstitial()
	{
		return HZInterstitialAd.isAvailable("default");
	}
	public static void ShowInterstitial()
	{
		if (HeyZapHelper.HasInterstitial())
		{
			HZInterstitialAd.show("default");
		}
		else
		{
			HeyZapHelper.LoadInterstitial();
		}
	}
	public static void LoadVideo()
	{
		if (!HeyZapHelper.HasVideo())
		{
			HZIncentivizedAd.fetch("default");
		}
	}
	public static bool HasVideo()
	{
		return HZIncentivizedAd.isAvailable("default");
	}
	public static void ShowVideo()
	{
		if (HeyZapHelper.HasVideo())
		{
			HZIncentivizedAd.show("default");
		}
		else
		{
			HeyZapHelper.LoadVideo();
		}
	}
	public static void ShowBanner()
	{
		HZBannerAd.hide();
		HZBannerAd.show(HZBannerAd.POSITION_TOP);
	}
}
