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

	public static bool GetCompletedTutorial()
	{
		return PlayerPrefs.GetInt(keyTutorialCompleted, 0) == 1;
	}
}
