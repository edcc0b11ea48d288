/*
 * Checks the core move rules on a cleared Normal board: placing the card by tapping, merging
 * groups of three equal tiles into the tapped slot, chaining those merges, refusing occupied
 * slots, the parking slots, the levels each draw type deals, and undo with its history limit.
 * Tiles are set directly with G.Set and the card with G.Card, so each test knows the whole board
 * before it taps.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A move, the cards and parking, and undo.</summary>
	public class MoveTests
	{
		/// <summary>
		/// Starts a Normal game and empties the board, so only the tiles a test sets are present.
		/// </summary>
		static void EmptyNormalGame()
		{
			G.Play("Normal");
			G.ClearBoard();
		}

		static void AssertTile(int x, int y, TILE_TYPE type, int level)
		{
			Assert.Equal(type, G.Slot(x, y).TileType);
			Assert.Equal(level, G.Slot(x, y).TileLevel);
		}

		[Fact]
		public void TapPlacesTheCardAndThreeEqualTilesMergeIntoTheTappedSlot()
		{
			EmptyNormalGame();
			G.Set(0, 0, TILE_TYPE.com);
			G.Set(1, 0, TILE_TYPE.com);
			G.Card(TILE_TYPE.com);
			// The waiting card is noted so the test can check that it moves into the hand after
			// the tap.
			TILE_TYPE nextType = DeckSlot.DeckSlotNext.TileType;
			int nextLevel = DeckSlot.DeckSlotNext.TileLevel;

			Assert.True(Scene.Tap(2, 0));

			AssertTile(2, 0, TILE_TYPE.com, 1);
			AssertTile(0, 0, TILE_TYPE.empty, 0);
			AssertTile(1, 0, TILE_TYPE.empty, 0);
			Assert.True(GameStat.Scores > 0);
			Assert.Equal(1, GameStat.Turns);
			Assert.Equal(1, GameStat.NumberOfMatches);
			Assert.Equal(nextType, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(nextLevel, DeckSlot.DeckSlotNormal.TileLevel);
		}

		[Fact]
		public void MergesChainWhileTheNewTileMatches()
		{
			EmptyNormalGame();
			G.Set(0, 0, TILE_TYPE.res);
			G.Set(1, 0, TILE_TYPE.res);
			G.Set(3, 0, TILE_TYPE.res, 1);
			G.Set(2, 1, TILE_TYPE.res, 1);
			G.Set(4, 4, TILE_TYPE.res, 1);
			G.Card(TILE_TYPE.res);

			// Placing res at (2,0) joins the two level-0 res tiles into a level-1 tile. That tile
			// then joins the level-1 tiles at (3,0) and (2,1) into level 2, while (4,4) does not
			// touch and stays. The result is two matches, one of them at level 2.
			Scene.Tap(2, 0);

			AssertTile(2, 0, TILE_TYPE.res, 2);
			AssertTile(3, 0, TILE_TYPE.empty, 0);
			AssertTile(2, 1, TILE_TYPE.empty, 0);
			AssertTile(4, 4, TILE_TYPE.res, 1);
			Assert.Equal(2, GameStat.NumberOfMatches);
			Assert.Equal(1, GameStat.MadeLevel2Match);
		}

		[Fact]
		public void OnlyEqualTypeAndLevelThatTouchMerge()
		{
			EmptyNormalGame();
			G.Set(0, 0, TILE_TYPE.com, 1);
			G.Set(1, 0, TILE_TYPE.com, 1);
			G.Card(TILE_TYPE.com);
			// A level-0 card beside two level-1 tiles of the same type does not merge.
			Scene.Tap(2, 0);
			AssertTile(2, 0, TILE_TYPE.com, 0);
			AssertTile(0, 0, TILE_TYPE.com, 1);

			// Two diagonal tiles and one beside make no group of three.
			G.Set(1, 2, TILE_TYPE.ind);
			G.Set(3, 2, TILE_TYPE.ind);
			G.Set(2, 4, TILE_TYPE.ind);
			G.Card(TILE_TYPE.ind);
			// The tile at (2,3) touches only (2,4), because (1,2) and (3,2) are diagonal, so there
			// is no group of three. Both placements still count as turns.
			Scene.Tap(2, 3);
			AssertTile(2, 3, TILE_TYPE.ind, 0);
			AssertTile(2, 4, TILE_TYPE.ind, 0);

			Assert.Equal(0, GameStat.NumberOfMatches);
			Assert.Equal(2, GameStat.Turns);
		}

		[Fact]
		public void TappingAnOccupiedSlotWarnsAndChangesNothing()
		{
			EmptyNormalGame();
			G.Set(2, 2, TILE_TYPE.ind);
			G.Card(TILE_TYPE.com);

			// The tap is refused: a warning opens, nothing is placed, no turn counts and the card
			// stays. The warning closes by itself within 3.1 seconds.
			Scene.Tap(2, 2);

			Assert.True(G.Open("PopUps/MoveableWarningPopup"));
			AssertTile(2, 2, TILE_TYPE.ind, 0);
			Assert.Equal(0, GameStat.Turns);
			Assert.Equal(TILE_TYPE.com, DeckSlot.DeckSlotNormal.TileType);
			Scene.Run(3.1f);
			Assert.False(G.Open("PopUps/MoveableWarningPopup"));
		}

		[Fact]
		public void ParkingTakesTheCardThenSwapsAndTheExtraStaysLocked()
		{
			EmptyNormalGame();
			G.Card(TILE_TYPE.res, 1);
			TILE_TYPE next = DeckSlot.DeckSlotNext.TileType;

			// The first press on an empty parking slot moves the card there and advances the next
			// card. A second press swaps hand and parking, and the saved state records the swapped
			// card in hand.
			G.Send("DeckSlotParking", "OnMouseDown");
			Assert.Equal(TILE_TYPE.res, DeckSlot.DeckSlotParking.TileType);
			Assert.Equal(next, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(1, GameStat.ParkingUsed);

			G.Card(TILE_TYPE.ind, 2);
			G.Send("DeckSlotParking", "OnMouseDown");
			Assert.Equal(TILE_TYPE.res, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(1, DeckSlot.DeckSlotNormal.TileLevel);
			Assert.Equal(TILE_TYPE.ind, DeckSlot.DeckSlotParking.TileType);
			Assert.Equal(2, GameStat.ParkingUsed);
			Assert.Equal(TILE_TYPE.res, (TILE_TYPE)GameStateManager.currentState.DeckNormalType);

			// The extra parking slot is locked, so pressing it takes nothing.
			Assert.False(DeckSlot.DeckSlotParkingExtra.Unlocked);
			G.Send("DeckSlotParkingExtra", "OnMouseDown");
			Assert.Equal(TILE_TYPE.none, DeckSlot.DeckSlotParkingExtra.TileType);
			Assert.Equal(TILE_TYPE.res, DeckSlot.DeckSlotNormal.TileType);
		}

		[Fact]
		public void DrawTypesGiveTheirLevels()
		{
			EmptyNormalGame();
			DeckSlot.DRAW_TYPE[] types = { DeckSlot.DRAW_TYPE.HARD, DeckSlot.DRAW_TYPE.POCKET_GAMER, DeckSlot.DRAW_TYPE.MEDIUM };
			// These are the allowed levels per draw type, in the order of the types: HARD gives
			// only 0, POCKET_GAMER only 1, and MEDIUM 0 or 1. Every drawn type must have number 1,
			// 2 or 3.
			int[][] levels = { new[] { 0 }, new[] { 1 }, new[] { 0, 1 } };
			for(int t = 0; t < types.Length; t++)
			{
				DeckSlot.DrawType = types[t];
				for(int i = 0; i < 20; i++)
				{
					G.Card(TILE_TYPE.none);
					DeckSlot.TryDrawCard(false);
					Assert.Contains(DeckSlot.DeckSlotNext.TileLevel, levels[t]);
					Assert.Contains((int)DeckSlot.DeckSlotNext.TileType, new[] { 1, 2, 3 });
				}
			}

			// EASY gives a level-0 tile that can match now.
			G.Set(0, 0, TILE_TYPE.ind);
			G.Set(0, 1, TILE_TYPE.ind);
			// With two ind tiles stacked at (0,0) and (0,1), EASY must deal a level-0 ind every
			// time, which would complete the group.
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;
			for(int i = 0; i < 10; i++)
			{
				G.Card(TILE_TYPE.none);
				DeckSlot.TryDrawCard(false);
				Assert.Equal(TILE_TYPE.ind, DeckSlot.DeckSlotNext.TileType);
				Assert.Equal(0, DeckSlot.DeckSlotNext.TileLevel);
			}
		}

		[Fact]
		public void UndoBringsBackBoardCardsScoreAndTurnsAndKeepsTheCardOrder()
		{
			EmptyNormalGame();
			// The undo button starts disabled because nothing has been played yet.
			UnityEngine.UI.Button undo = UndoButton.Instance.GetComponent<UnityEngine.UI.Button>();
			Assert.False(undo.interactable);
			G.Set(0, 0, TILE_TYPE.com);
			G.Set(1, 0, TILE_TYPE.com);
			G.Card(TILE_TYPE.com);
			G.Baseline();
			TILE_TYPE second = DeckSlot.DeckSlotNext.TileType;
			int secondLevel = DeckSlot.DeckSlotNext.TileLevel;

			Scene.Tap(2, 0);
			TILE_TYPE third = DeckSlot.DeckSlotNext.TileType;
			Assert.True(undo.interactable);

			// One undo restores board, hand, score and turns, counts one undo and disables the
			// button again.
			G.Send("UndoButton", "OnButtonPressed");

			AssertTile(0, 0, TILE_TYPE.com, 0);
			AssertTile(2, 0, TILE_TYPE.empty, 0);
			Assert.Equal(TILE_TYPE.com, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(0, GameStat.Scores);
			Assert.Equal(0, GameStat.Turns);
			Assert.Equal(1, GameStat.UndoUsed);
			Assert.False(undo.interactable);

			// The same move again draws the same cards as before the undo.
			Scene.Tap(2, 0);
			// Replaying the move deals the same second and third cards, so undo also rewinds the
			// draw order.
			Assert.Equal(second, DeckSlot.DeckSlotNormal.TileType);
			Assert.Equal(secondLevel, DeckSlot.DeckSlotNormal.TileLevel);
			Assert.Equal(third, DeckSlot.DeckSlotNext.TileType);
		}

		[Fact]
		public void UndoHistoryIsLimitedByMaxTileHistory()
		{
			EmptyNormalGame();
			// History is capped at 2, so four moves keep two states. The third undo does nothing,
			// leaving the first two moves and 2 turns.
			MatchCitySettings.Instance.MaxTileHistory = 2;
			for(int x = 0; x < 4; x++)
			{
				// The card level equals x, so the four tiles in row 4 all differ in level and none
				// of them merge.
				G.Card(TILE_TYPE.com, x);
				Scene.Tap(x, 4);
			}
			Assert.Equal(2, GameStateManager.previousStates.Count);

			G.Send("UndoButton", "OnButtonPressed");
			G.Send("UndoButton", "OnButtonPressed");
			G.Send("UndoButton", "OnButtonPressed");
			AssertTile(1, 4, TILE_TYPE.com, 1);
			AssertTile(2, 4, TILE_TYPE.empty, 0);
			Assert.Equal(2, GameStat.Turns);
		}
	}
}
