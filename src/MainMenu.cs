using UnityEngine;

/// <summary>
/// What the menu hands to the game scene: the chosen mode, whether it is the daily challenge, and
/// whether the tutorial was ever completed.
/// </summary>
public class MainMenu
{
	/// <summary>
	/// Empty means no choice; the game then plays Normal.
	/// </summary>
	public static string SelectedMode = string.Empty;
	public static bool IsChallenge = false;
	public static bool AutoSelectModeOnce = false;

	public const int CHALLENGE_UNLOCK_LEVEL = 5;

	static string keyTutorialCompleted = "_main_menu_tutorial_completed_";

	public static void CompleteTutorial()
	{
		PlayerPrefs.SetInt(keyTutorialCompleted, 1);
		LevelUnlocksManager.OnTutorialCompleted();
		MixPanelHelper.TrackTutorialCompleted();
	}

	/// <summary>
	/// The menu's play buttons: "challenge" starts today's daily challenge in its mode, any other
	/// name is the mode. A mode or the challenge that the player's level still locks does not
	/// start: the locked markers' message is returned. Null when the game scene may be loaded.
	/// </summary>
	public static string StartGame(string mode)
	{
		int level = GameStat.LoadLevel();
		bool challenge = mode.ToLowerInvariant() == "challenge";
		if(challenge && level < CHALLENGE_UNLOCK_LEVEL)
			return "Reach level " + CHALLENGE_UNLOCK_LEVEL + " to unlock!";
		foreach(UNLOCK_FEATURES feature in new[] { UNLOCK_FEATURES.Mode_Blitz, UNLOCK_FEATURES.Mode_Zen, UNLOCK_FEATURES.Mode_Arcade })
		{
			if(feature.ToString() == "Mode_" + mode && !LevelUnlocksManager.IsUnlocked(feature))
				return "Reach level " + LevelUnlocksManager.GetUnlockLevel(feature) + " to unlock!";
		}

		IsChallenge = challenge;
		if(challenge)
		{
			ChallengeMenu.StartChallenge();
			// ChallengeModeIndex: 0 is Arcade, 1 is Quick Tap, 2 is Zen.
			mode = new[] { "Arcade", "QuickTap", "Zen" }[ChallengeMenu.ChallengeModeIndex];
		}
		SelectedMode = mode;
		// Leaving a game for the menu clears its deck, power-up selection and undo history.
		GameManager.Clear();
		return null;
	}

	public static bool GetCompletedTutorial()
	{
		return PlayerPrefs.GetInt(keyTutorialCompleted, 0) == 1;
	}
}
