using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's ads through HeyZapHelper: an interstitial after a game, and the rewarded video that,
/// when RequestDestroySomeTiles is set, clears some tiles from a full board so play goes on, and
/// otherwise grants the more-power-ups dialog's power-up.
/// </summary>
public class ADS : MonoBehaviour
{
	public static ADS Instance;

	public bool RequestDestroySomeTiles = false;
	public int AlreadyWatchedVideoAds = 0;

	public void LoadInterstitials()
	{
		HeyZapHelper.LoadInterstitial();
	}

	public void LoadRewardedVideos()
	{
		HeyZapHelper.LoadVideo();
	}

	public void ShowInterstitial()
	{
		HeyZapHelper.ShowInterstitial();
	}

	/// <summary>
	/// With no video ready nothing is granted; for the full-board offer the ad error popup shows,
	/// and closing it ends the game.
	/// </summary>
	public void PlayRewardVideoAd()
	{
		if(!HeyZapHelper.HasVideo())
		{
			HeyZapHelper.LoadVideo();
			if(RequestDestroySomeTiles)
			{
				RequestDestroySomeTiles = false;
				PopUps.ShowAdErrorPopup();
			}
			return;
		}

		HZIncentivizedAd.AdDisplayListener = OnAdState;
		HeyZapHelper.ShowVideo();
	}

	void OnAdState(string state, string tag)
	{
		if(!state.Equals("incentivized_result_complete"))
			return;

		AlreadyWatchedVideoAds++;
		MixPanelHelper.TrackVideoAdWatched();

		if(RequestDestroySomeTiles)
		{
			RequestDestroySomeTiles = false;
			DestroySomeTiles();

			DeckSlot.DeckSlotNormal.gameObject.SetActive(true);
			InputManager.SetEnabledAllInput(true, true);
			EveryplayHelper.ResumeRecording();

			// The cleared board is the new start of the undo history.
			GameStateManager.ClearPreviousStates();
			GameStateManager.AddState();
		}
		else
		{
			// A video from the more-power-ups dialog grants its power-up.
			MorePowerupUI.Instance.EarnPowerUp();
		}

		LoadRewardedVideos();
	}

	/// <summary>
	/// Clears a third of the building tiles (at least one), the lowest levels first.
	/// </summary>
	void DestroySomeTiles()
	{
		List<BoardSlot> buildings = PowerUpSlot.GetBuildingSlots();
		buildings.Sort((a, b) => a.TileLevel.CompareTo(b.TileLevel));

		int count = Mathf.Max(1, buildings.Count / 3);
		for(int i = 0; i < count && i < buildings.Count; i++)
		{
			buildings[i].Reset();
		}
		SoundManager.Play(SoundManager.Instance.ClipTrash);
		TileManager.UpdateRenderer();
	}

	void Awake()
	{
		Instance = this;
		HeyZapHelper.Init();
	}
}
