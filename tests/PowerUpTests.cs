/*
 * Covers each power-up through its button messages and board taps: the star turning into a
 * matching tile, the crane moving a tile onto the card, the bulldozer clearing a tile and the
 * shuffle rearranging the board. It also covers refused uses, the level lock, the dialog shown
 * when none are left, and power-ups earned from power-up score. Counts are read through
 * PowerUpSlot.GetSlot before and after each action, and undo is checked to give back tiles, counts
 * and the card order.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The power-ups, the more-power-ups dialog and earning one.</summary>
	public class PowerUpTests
	{
		/// <summary>
		/// Shorthand for the slot that holds the count of one power-up type.
		/// </summary>
		static PowerUpSlot Slot(POWER_UP_TYPE type)
		{
			return PowerUpSlot.GetSlot(type);
		}

		/// <summary>
		/// Starts a Normal game at level 1 with the given coins and empties the board.
		/// </summary>
		static void Game(int money = 0)
		{
			G.Play("Normal", false, 1, money);
			G.ClearBoard();
		}

		[Fact]
		public void StarBecomesTheTileThatMatchesAndMerges()
		{
			Game();
			G.Set(0, 0, TILE_TYPE.res, 2);
			G.Set(1, 0, TILE_TYPE.res, 2);
			int stars = Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps;
			G.Card(TILE_TYPE.com);

			// Pressing the star selects its slot, and the tap below spends it.
			G.Send("PowerUpStar", "OnMouseDown");
			Assert.Same(Slot(POWER_UP_TYPE.POWER_UP_STAR), PowerUpSlot.CurrentSelection);
			Scene.Tap(2, 0);

			// At (2,0) the star becomes res level 2, joins the two level-2 res tiles and merges
			// into level 3. The card in hand is not used, so com stays.
			Assert.Equal(TILE_TYPE.res, G.Slot(2, 0).TileType);
			Assert.Equal(3, G.Slot(2, 0).TileLevel);
			Assert.Equal(stars - 1, Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps);
			Assert.Null(PowerUpSlot.CurrentSelection);
			Assert.Equal(TILE_TYPE.com, DeckSlot.DeckSlotNormal.TileType);
		}

		[Fact]
		public void CraneLiftsATileOntoTheCardAndTheOldCardComesBack()
		{
			Game();
			G.Set(3, 3, TILE_TYPE.ind, 2);
			G.Card(TILE_TYPE.com);
			G.Baseline();
			TILE_TYPE next = DeckSlot.DeckSlotNext.TileType;
			int nextLevel = DeckSlot.DeckSlotNext.TileLevel;

			G.Send("PowerUpCrane", "OnMouseDown");
			// The crane lifts the level-2 ind into the hand. The next tap places it, and the
			// earlier com card comes back.
			Scene.Tap(3, 3);
			Assert.Equal(TILE_TYPE.empty, G.Slot(3, 3).TileType);
			Assert.Equal(TILE_TYPE.ind, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(2, DeckSlot.DeckSlotNormal.TileLevel);

			Scene.Tap(0, 0);
			Assert.Equal(TILE_TYPE.ind, G.Slot(0, 0).TileType);
			Assert.Equal(TILE_TYPE.com, DeckSlot.DeckSlotNormal.TileType);

			// Undo of the crane puts the tile back and the card stays the one before it.
			G.Send("UndoButton", "OnButtonPressed");
			// Two undos rewind the placement and the lift. Placing com afterwards deals the card
			// that was next before the crane, so the draw order survives.
			G.Send("UndoButton", "OnButtonPressed");
			Assert.Equal(TILE_TYPE.ind, G.Slot(3, 3).TileType);
			Assert.Equal(TILE_TYPE.com, DeckSlot.DeckSlotNormal.TileType);
			Scene.Tap(1, 1);
			Assert.Equal(TILE_TYPE.com, G.Slot(1, 1).TileType);
			Assert.Equal(next, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(nextLevel, DeckSlot.DeckSlotNormal.TileLevel);
		}

		[Fact]
		public void BulldozerClearsATileAndUndoBringsTileAndCountBack()
		{
			Game();
			G.Set(4, 4, TILE_TYPE.mountain);
			G.Baseline();
			int count = Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps;

			// Clearing the mountain costs one bulldozer, and one undo returns both the tile and
			// the count.
			G.Send("PowerUpBulldozer", "OnMouseDown");
			Scene.Tap(4, 4);
			Assert.Equal(TILE_TYPE.empty, G.Slot(4, 4).TileType);
			Assert.Equal(count - 1, Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps);

			G.Send("UndoButton", "OnButtonPressed");
			Assert.Equal(TILE_TYPE.mountain, G.Slot(4, 4).TileType);
			Assert.Equal(count, Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps);
		}

		[Fact]
		public void ShuffleActsAtOnceAndKeepsTheTiles()
		{
			Game();
			for(int i = 0; i < 5; i++)
				G.Set(i, i, (TILE_TYPE)(1 + i % 3), i);
			// Sorting the type-and-level strings of all slots makes the comparison ignore
			// position, so an equal string means the same tiles in new places.
			string before = string.Join(",", Board.boardInfo.boardSlots.Cast<BoardSlot>().Select(s => s.TileType + "" + s.TileLevel).OrderBy(t => t));
			int count = Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps;

			// The shuffle acts on the press itself, with no tap. It spends one use, clears the
			// selection and leaves one undo entry.
			G.Send("PowerUpShuffle", "OnMouseDown");

			string after = string.Join(",", Board.boardInfo.boardSlots.Cast<BoardSlot>().Select(s => s.TileType + "" + s.TileLevel).OrderBy(t => t));
			Assert.Equal(before, after);
			Assert.Equal(count - 1, Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps);
			Assert.Null(PowerUpSlot.CurrentSelection);
			Assert.Single(GameStateManager.previousStates);
		}

		[Fact]
		public void MisuseWarnsAndUsesNothing()
		{
			Game();
			G.Set(0, 0, TILE_TYPE.com);
			int dozers = Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps;
			int stars = Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps;

			G.Send("PowerUpBulldozer", "OnMouseDown");
			// A bulldozer on an empty slot warns and spends nothing.
			Scene.Tap(3, 3);
			Assert.True(G.Open("PopUps/PowerupWarningPopup"));
			Assert.Equal(dozers, Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps);

			// A star where nothing would match.
			G.Send("PowerUpBulldozer", "OnMouseDown");
			G.Send("PowerUpStar", "OnMouseDown");
			// The star tap at an empty (4,4) with no matching neighbours places nothing, spends no
			// star and counts no turn.
			Scene.Tap(4, 4);
			Assert.Equal(TILE_TYPE.empty, G.Slot(4, 4).TileType);
			Assert.Equal(stars, Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps);
			Assert.Equal(0, GameStat.Turns);
		}

		[Fact]
		public void LevelLockedPowerUpShowsTheLockedPopup()
		{
			G.Play("Normal", true, 1);
			// At level 1 the crane is locked: pressing it opens the lock popup naming level 2 and
			// selects nothing.
			G.Send("PowerUpCrane", "OnMouseDown");
			Assert.True(G.Open("PopUps/PanelPowerupLocked"));
			Assert.Equal("UNLOCKED\nAT LEVEL 2", G.Text("PanelPowerupLocked/Text"));
			Assert.Null(PowerUpSlot.CurrentSelection);
		}

		[Fact]
		public void NoneLeftOpensTheDialogThatBuysFiveWithCoinsOrSendsToTheShop()
		{
			Game(150);
			Slot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps = 0;

			// With no cranes left, the press opens the dialog priced at 100. With 150 coins,
			// buying adds five cranes, leaves 50 coins and counts one coin purchase.
			G.Send("PowerUpCrane", "OnMouseDown");
			Assert.True(G.Open("MorePowerupUI/Root"));
			Assert.Equal("100", G.Text("Root/Cost"));
			G.Send("MorePowerupUI", "OnButtonPressed", "Coins");
			Assert.Equal(5, Slot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps);
			Assert.Equal(50, GameStat.Money);
			Assert.False(G.Open("MorePowerupUI/Root"));
			Assert.Equal(1, GameStat.BuyPowerupUsingCoinCounter);

			Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps = 0;
			// With only 50 coins, the same button opens the coin shop instead and adds nothing.
			// Leaving the shop returns to the dialog.
			G.Send("PowerUpShuffle", "OnMouseDown");
			G.Send("MorePowerupUI", "OnButtonPressed", "Coins");
			Assert.Equal(0, Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps);
			Assert.True(G.Open("CoinShop/Root"));
			G.Send("CoinShop", "OnButtonPressed_Exit");
			Assert.False(G.Open("CoinShop/Root"));
			Assert.True(G.Open("MorePowerupUI/Root"));

			// The video button: a watched video grants one use. No other video comes after it.
			HZIncentivizedAd.FetchFails = true;
			// FetchFails makes the following ad fetch fail. After the watched video grants one
			// shuffle, the next video press therefore has nothing to show.
			G.Send("MorePowerupUI", "OnButtonPressed", "Video");
			Assert.Equal(1, Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps);
			Assert.True(G.Sent("Video Ad Watched - Powerup"));
			Assert.False(G.Open("MorePowerupUI/Root"));
			Assert.True(InputManager.enableBoard);

			// With no video ready nothing is granted, and the game goes on.
			Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps = 0;
			G.Send("PowerUpShuffle", "OnMouseDown");
			// Without a ready video, nothing is granted, no error popup opens and the game is not
			// over.
			G.Send("MorePowerupUI", "OnButtonPressed", "Video");
			Assert.Equal(0, Slot(POWER_UP_TYPE.POWER_UP_SHUFFLE).RemainingPowerUps);
			Assert.False(G.Open("PopUps/AdErrorPopup"));
			Assert.False(GameStat.GameOver);

			G.Send("MorePowerupUI", "OnButtonPressed", "Exit");
			Slot(POWER_UP_TYPE.POWER_UP_BULLDOZER).RemainingPowerUps = 0;
			G.Send("PowerUpBulldozer", "OnMouseDown");
			// The dialog title follows the power-up that opened it.
			Assert.Equal("BULLDOZER POWERUP", G.Text("Root/Title"));
		}

		[Fact]
		public void PowerUpScoresEarnAPowerUpAtEachMark()
		{
			Game();
			int stars = Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps;
			int cranes = Slot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps;
			G.Set(0, 0, TILE_TYPE.com);
			G.Set(1, 0, TILE_TYPE.com);
			// Starting at 990 power-up score, a 60-point match gives 1,050. That passes the mark
			// at 1000 and adds one star but no crane.
			GameStat.PowerupScores = 990;
			G.Baseline();

			// A match of three level-0 tiles scores 60: past the mark at 1000.
			G.Card(TILE_TYPE.com);
			Scene.Tap(2, 0);
			Assert.Equal(stars + 1, Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps);
			Assert.Equal(cranes, Slot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps);

			// Undo gives the mark back with the count, so the same move earns it again.
			G.Send("UndoButton", "OnButtonPressed");
			// Undo restores both the 990 score and the star count, so replaying the move earns the
			// star again.
			Assert.Equal(stars, Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps);
			Assert.Equal(990, GameStat.PowerupScores);
			Scene.Tap(2, 0);
			Assert.Equal(stars + 1, Slot(POWER_UP_TYPE.POWER_UP_STAR).RemainingPowerUps);
			Assert.Equal(cranes, Slot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps);
		}
	}
}
