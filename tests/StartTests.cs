/*
 * Starts games through the helper G and checks what each start sets up: board size and tiles, deck
 * cards, game mode, draw type, undo history, music and the "game started" analytics event. It also
 * checks how the stored level and tutorial flags in PlayerPrefs decide which mode the menu really
 * starts and which features are locked. Each test rewrites PlayerPrefs, through G.NewPlayer,
 * G.Play or DeleteAll, before it starts a game, because a start reads those values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A game starts in each mode; level unlocks and the auto-tutorial.</summary>
	public class StartTests
	{
		static int Count(TILE_TYPE type)
		{
			// Cast lets LINQ enumerate boardSlots as BoardSlot so the whole board can be counted.
			return Board.boardInfo.boardSlots.Cast<BoardSlot>().Count(s => s.TileType == type);
		}

		/// <summary>
		/// Each row gives the mode name, the expected board side, the game mode and the draw type.
		/// QuickTap runs as BLITZ with a random draw, while Blitz draws HARD.
		/// </summary>
		[Theory]
		[InlineData("Normal", 5, GameModes.NORMAL, DeckSlot.DRAW_TYPE.RANDOM)]
		[InlineData("Blitz", 5, GameModes.BLITZ, DeckSlot.DRAW_TYPE.HARD)]
		[InlineData("QuickTap", 5, GameModes.BLITZ, DeckSlot.DRAW_TYPE.RANDOM)]
		[InlineData("Zen", 6, GameModes.ZEN, DeckSlot.DRAW_TYPE.RANDOM)]
		[InlineData("Arcade", 6, GameModes.ARCADE, DeckSlot.DRAW_TYPE.RANDOM)]
		[InlineData("PocketGamer", 5, GameModes.POCKETGAMER, DeckSlot.DRAW_TYPE.POCKET_GAMER)]
		[InlineData("TutorialOld", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("Tutorial", 6, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("TutorialA1", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("TutorialB1", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("TutorialB2", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("TutorialB3", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		[InlineData("TutorialB4", 5, GameModes.TUTORIAL, DeckSlot.DRAW_TYPE.EASY)]
		public void EachModeStartsAGame(string mode, int size, GameModes gameMode, DeckSlot.DRAW_TYPE draw)
		{
			// G.Play makes a level 1 player with every tutorial marked seen, so Normal is not
			// redirected to a lesson.
			G.Play(mode);

			Assert.Equal(mode, MainMenu.SelectedMode);
			Assert.Equal(size, Board.Instance.Cols);
			Assert.Equal(size, Board.Instance.Rows);
			Assert.Equal(gameMode, GameLogic.currentGameMode);
			Assert.Equal(draw, DeckSlot.DrawType);
			Assert.Equal(gameMode == GameModes.TUTORIAL, MatchCitySettings.IsTutorial);
			// The number of tiles is the number of slots minus the empty ones. For example, a 5x5
			// board with 18 empty slots holds 7 tiles and passes the check of at least 6.
			int tiles = size * size - Count(TILE_TYPE.empty);
			if(mode == "Zen")
				Assert.Equal(0, tiles);
			else
				Assert.True(tiles >= 6, mode + " starts with its tiles");
			Assert.NotEqual(TILE_TYPE.none, DeckSlot.DeckSlotNormal.TileType);
			Assert.NotEqual(TILE_TYPE.none, DeckSlot.DeckSlotNext.TileType);
			Assert.NotNull(GameStateManager.currentState);
			// At start there is a current state but no undo history behind it.
			Assert.Empty(GameStateManager.previousStates);
			Assert.True(SoundManager.Instance.BGMSourceMain.isPlaying);
			// G.Start clears Mixpanel.Sent first, so only the events from this start are searched.
			Assert.Contains(Mixpanel.Sent, e => e.Name == "game started" && (string)e.Properties["game mode"] == mode);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ArcadeHasMountainsAndNormalHasNone()
		{
			G.Play("Arcade");
			Assert.InRange(Count(TILE_TYPE.mountain), 3, 5);
			Assert.True(MatchCitySettings.IsArcade);

			// The second Play resets the player, and Normal must clear the arcade flag that Arcade
			// set.
			G.Play("Normal");
			Assert.Equal(0, Count(TILE_TYPE.mountain));
			Assert.False(MatchCitySettings.IsArcade);
		}

		[Fact]
		public void NormalStartMovesANewPlayerToTheFirstUnfinishedTutorial()
		{
			// With no tutorial flags stored, Normal is redirected to TutorialA1 in the simple
			// edition and to TutorialB1 in the full one.
			PlayerPrefs.DeleteAll();
			G.Start("Normal");
			Assert.Equal("TutorialA1", MainMenu.SelectedMode);
			PlayerPrefs.DeleteAll();
			G.Start("Normal", true);
			Assert.Equal("TutorialB1", MainMenu.SelectedMode);

			// Full edition: at level 2 Tutorial_3 is unlocked before Tutorial_2.
			PlayerPrefs.DeleteAll();
			// At level 2 with tutorial 1 finished, B3 is picked ahead of B2.
			PlayerPrefs.SetInt("_game_stat_levels_", 2);
			PlayerPrefs.SetInt(LevelUnlocksManager.tutorialStr1, 1);
			G.Start("Normal", true);
			Assert.Equal("TutorialB3", MainMenu.SelectedMode);

			// Tutorial 4 with its coins already earned plays as Normal.
			G.NewPlayer(7);
			PlayerPrefs.DeleteKey(LevelUnlocksManager.tutorialStr4);
			PlayerPrefs.SetInt("_AlreadyEarned100CoinsTutorial_", 1);
			G.Start("Normal", true);
			Assert.Equal("Normal", MainMenu.SelectedMode);
			Assert.False(MatchCitySettings.IsTutorial);

			G.NewPlayer(7);
			G.Start("Normal", true);
			Assert.Equal("Normal", MainMenu.SelectedMode);
		}

		[Fact]
		public void TheMenuDoesNotStartAModeOrTheChallengeThatTheLevelLocks()
		{
			// A locked start returns its message and starts nothing, so the mode and challenge
			// flag stay as they were.
			G.Play("Normal", true, 4);
			Assert.Equal("Reach level 15 to unlock!", Example.Scene.Start("Arcade", true));
			Assert.Equal("Reach level 5 to unlock!", Example.Scene.Start("challenge", false));
			Assert.Equal("Normal", MainMenu.SelectedMode);
			Assert.False(MainMenu.IsChallenge);

			G.NewPlayer(12);
			// An unlocked start returns null and switches the game mode.
			Assert.Null(Example.Scene.Start("Zen", true));
			Assert.Equal(GameModes.ZEN, GameLogic.currentGameMode);
		}

		[Fact]
		public void FeaturesUnlockByLevelInTheFullEdition()
		{
			G.Play("Normal", true, 7);
			Assert.False(LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Mode_Blitz));
			Assert.True(LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.UI_Cityhall));
			Assert.True(DeckSlot.DeckSlotParking.gameObject.activeSelf);
			// Locked markers show only for features the level keeps locked, here Blitz but not
			// parking.
			Assert.False(G.Open("LockedMarkers/LockedParking"));
			Assert.True(G.Open("LockedMarkers/LockedBlitz"));

			G.Play("Normal", true, 1);
			Assert.False(DeckSlot.DeckSlotParking.gameObject.activeSelf);
			Assert.True(G.Open("LockedMarkers/LockedParking"));

			// The simple edition unlocks everything at level 1.
			G.Play("Normal", false, 1);
			Assert.True(LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Mode_Arcade));
			Assert.True(DeckSlot.DeckSlotParking.gameObject.activeSelf);
		}

		[Fact]
		public void UnlocksPanelShowsTheExpBarAndTheToastTellsTheLevel()
		{
			G.NewPlayer(1);
			PlayerPrefs.SetInt("_game_stat_exp_", 50);
			G.Start("Normal", true);

			G.Send("LevelUnlocksManager", "Show");
			Assert.True(G.Open("LevelUnlocksManager/Root"));
			// 50 exp at level 1 must show as a quarter-filled bar.
			Assert.Equal(0.25f, GameObject.Find("Root/ExpPivot").transform.localScale.x, 3);
			Assert.True(InputManager.ShouldDisableInput());
			G.Send("LevelUnlocksManager", "OnButtonPressed", "Hide");
			// The panel closes over time, so the scene runs 1.5 seconds before its root is
			// checked.
			Example.Scene.Run(1.5f);
			Assert.False(G.Open("LevelUnlocksManager/Root"));
			Assert.True(InputManager.enableBoard);

			G.Send("LockedLevelToast", "Show", "LockedParking");
			Assert.True(G.Open("LockedLevelToast/Holder"));
			Assert.Equal("Reach level 4 to unlock!", G.Text("Holder/Text"));
			Assert.False(InputManager.enableBoard);
			G.Send("LockedLevelToast", "Hide");
			Assert.False(G.Open("LockedLevelToast/Holder"));

			// Unlocked meanwhile: no toast, and input stays on.
			GameStat.Levels = 4;
			G.Send("LockedLevelToast", "Show", "LockedParking");
			Assert.False(G.Open("LockedLevelToast/Holder"));
			Assert.True(InputManager.enableBoard);
		}
	}
}
