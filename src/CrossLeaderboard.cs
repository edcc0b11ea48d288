/*
 * Static wrapper over GoogleGPGS leaderboards. Init starts a sign-in when no user is signed in,
 * ReportScore submits GameStat.Scores to the leaderboard for the current game mode, and ShowScores
 * signs in if needed before opening the leaderboard list.
 */
using UnityEngine;
public class CrossLeaderboard : MonoBehaviour
{
	public static bool LoggedOn = false;
	public static void Init()
	{
		if (!GoogleGPGS.Instance().IsUserLoggedIn())
		{
			GoogleGPGS.Instance().Login();
		}
	}
	public static void ReportScore()
	{
		long scores = GameStat.Scores;
		// Without a signed-in user the score is dropped, because this method never starts a
		// sign-in itself.
		if (GoogleGPGS.Instance().IsUserLoggedIn())
		{
			if (GameLogic.currentGameMode == GameModes.NORMAL)
			{
				GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_NORMAL", scores);
			}
			if (GameLogic.currentGameMode == GameModes.ARCADE)
			{
				GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_ARCADE", scores);
			}
			if (GameLogic.currentGameMode == GameModes.ZEN)
			{
				GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_ZEN", scores);
			}
			if (GameLogic.currentGameMode == GameModes.BLITZ)
			{
				GoogleGPGS.Instance().SubmitScore("YOUR_LEADERBOARD_ID_BLITZ", scores);
			}
		}
	}
	public static void ShowScores()
	{
		CrossLeaderboard.Init();
		GoogleGPGS.Instance().ShowAllLeaderboards();
	}
}
