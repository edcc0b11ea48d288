using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts games through the example's scene, as a player would from the menu, with a fresh
	/// player's PlayerPrefs unless a test sets some first.
	/// </summary>
	static class G
	{
		static G()
		{
			PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".prefs");
			Debug.Output = line => { };
		}

		/// <summary>A new player; the Normal-mode tutorial and the power-up tips count as seen.</summary>
		public static void NewPlayer(int level = 1, int money = 0)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr0, 1);
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr1, 1);
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr2, 1);
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr3, 1);
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr4, 1);
			foreach(string type in System.Enum.GetNames(typeof(POWER_UP_TYPE)))
				PlayerPrefs.SetInt("_ShouldShowPowerupTip_" + type, 0);
			PlayerPrefs.SetInt("_game_stat_levels_", level);
			PlayerPrefs.SetInt("_game_stat_money_", money);
		}

		public static void Start(string mode, bool full = false)
		{
			Mixpanel.Sent.Clear();
			HZIncentivizedAd.FetchFails = false;
			HZInterstitialAd.FetchFails = false;
			Random.seed = 7;
			Scene.Start(mode, full);
			Scene.Settle();
		}

		public static void Play(string mode, bool full = false, int level = 1, int money = 0)
		{
			NewPlayer(level, money);
			Start(mode, full);
		}

		public static BoardSlot Slot(int x, int y)
		{
			return Board.Instance.GetBoardSlot(new Point(x, y));
		}

		public static void Set(int x, int y, TILE_TYPE type, int level = 0)
		{
			Slot(x, y).TileType = type;
			Slot(x, y).TileLevel = level;
		}

		/// <summary>An empty board that undo starts from.</summary>
		public static void ClearBoard()
		{
			Board.Instance.Reset();
			Baseline();
		}

		/// <summary>Makes the board and cards as they are now the start of the undo history.</summary>
		public static void Baseline()
		{
			GameStateManager.Reset();
			GameStateManager.AddState();
		}

		/// <summary>Puts a card in the player's hand.</summary>
		public static void Card(TILE_TYPE type, int level = 0)
		{
			DeckSlot.DeckSlotNormal.TileType = type;
			DeckSlot.DeckSlotNormal.TileLevel = level;
		}

		public static void Send(string target, string method, string arg = null)
		{
			Program.Send(target, method, arg);
			Scene.Settle();
		}

		public static void Key(KeyCode key)
		{
			Input.PressKey(key);
			Scene.Settle();
		}

		public static bool Open(string path)
		{
			GameObject go = GameObject.Find(path);
			return go != null && go.activeInHierarchy;
		}

		public static string Text(string path)
		{
			return GameObject.Find(path).GetComponent<Text>().text;
		}

		public static bool Sent(string eventName)
		{
			return Mixpanel.Sent.Any(e => e.Name == eventName);
		}

		/// <summary>Fills every empty slot with tiles that can not match (a checkerboard of levels).</summary>
		public static void FillBoardWithoutMatches()
		{
			Board board = Board.Instance;
			for(int x = 0; x < board.Cols; x++)
			{
				for(int y = 0; y < board.Rows; y++)
				{
					if(Slot(x, y).TileType == TILE_TYPE.empty)
						Set(x, y, (TILE_TYPE)(1 + (x + 2 * y) % 3), 4 + (x + y) % 2);
				}
			}
		}
	}
}
