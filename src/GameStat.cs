using UnityEngine;

/// <summary>
/// The player's money, level and exp, kept in PlayerPrefs, and the counters of the game in play.
/// Reset clears the counters of one game; Load and LoadLevel read what persists.
/// </summary>
public class GameStat
{
	public static int Money;
	public static int Levels = 1;
	public static int Exp;

	public static int Scores;
	public static int PowerupScores;
	public static int Turns;
	public static int NumberOfMatches;
	public static int MadeLevel2Match;
	public static int MadeLevel3Match;
	public static int MadeLevel4Match;
	public static int MadeLevel5Match;
	public static int ParkingUsed;
	// -1 until the parking slot is first used in this game.
	public static int ParkingFirstUsed = -1;
	public static int UndoUsed;
	public static int BuyPowerupUsingCoinCounter;
	public static int CoinsEarnedDuringSingleGame;
	public static int UsePowerUpChance;
	public static int NumberOfGamesStarted;

	public static bool GameOver;
	public static bool GameCompleted;
	public static bool ActiveGame;

	/// <summary>
	/// Seconds left on the Blitz and Quick Tap clock; Reset sets it to BLITZ_TIME.
	/// </summary>
	public static float BlitzTimeRemaining;
	public const float BLITZ_TIME = 120f;

	static string keyMoney = "_game_stat_money_";
	static string keyLevels = "_game_stat_levels_";
	static string keyExp = "_game_stat_exp_";

	public static void Load()
	{
		Money = PlayerPrefs.GetInt(keyMoney, 0);
		LoadLevel();
	}

	public static int LoadLevel()
	{
		Levels = PlayerPrefs.GetInt(keyLevels, 1);
		Exp = PlayerPrefs.GetInt(keyExp, 0);
		return Levels;
	}

	public static void SaveLevel()
	{
		PlayerPrefs.SetInt(keyLevels, Levels);
		PlayerPrefs.SetInt(keyExp, Exp);
	}

	public static void Reset()
	{
		Scores = 0;
		PowerupScores = 0;
		Turns = 0;
		NumberOfMatches = 0;
		MadeLevel2Match = 0;
		MadeLevel3Match = 0;
		MadeLevel4Match = 0;
		MadeLevel5Match = 0;
		ParkingUsed = 0;
		ParkingFirstUsed = -1;
		UndoUsed = 0;
		BuyPowerupUsingCoinCounter = 0;
		CoinsEarnedDuringSingleGame = 0;
		GameOver = false;
		GameCompleted = false;
		ActiveGame = true;
		BlitzTimeRemaining = BLITZ_TIME;
	}

	/// <summary>
	/// A negative amount spends. Coins bought with money count as earned for analytics but not as
	/// coins earned in this game.
	/// </summary>
	public static void AddMoney(int amount, bool purchased = false)
	{
		Money += amount;
		PlayerPrefs.SetInt(keyMoney, Money);

		if(amount > 0)
		{
			MixPanelHelper.GetTotalCoinsEarned(amount);
			if(!purchased)
				CoinsEarnedDuringSingleGame += amount;
		}
		else if(amount < 0)
		{
			MixPanelHelper.GetTotalCoinsSpent(-amount);
		}
	}

	/// <summary>
	/// Exp needed to reach the level: 200 for level 2, so 50 exp at level 1 fills a quarter of the bar.
	/// </summary>
	public static int CalculateRequireExpForLevel(int level)
	{
		return 100 * level;
	}

	/// <summary>
	/// Keeps the best score of the mode, raised to this game's score when that is higher.
	/// </summary>
	public static int GetHigestScoreMode(GameModes mode)
	{
		string key = "_game_stat_best_" + mode;
		int best = Mathf.Max(PlayerPrefs.GetInt(key, 0), Scores);
		PlayerPrefs.SetInt(key, best);
		return best;
	}

	public static int GetGamePlayedTotal(int change = 0)
	{
		return AddCount("_game_stat_played_", change);
	}

	public static int GetGamePlayedMode(GameModes mode, int change = 0)
	{
		return AddCount("_game_stat_played_" + mode, change);
	}

	static int AddCount(string key, int change)
	{
		int count = PlayerPrefs.GetInt(key, 0) + change;
		PlayerPrefs.SetInt(key, count);
		return count;
	}
}
