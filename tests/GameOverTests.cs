/*
 * Drives games through the test helpers and checks how they end. A full board first offers a
 * video: if the offer is ignored it lapses into game over, if the video is watched tiles are
 * cleared and play goes on, and if no video is ready an ad error popup appears. Other tests cover
 * the Blitz clock, experience and tracking at game over, and coins that spawn, pay, expire and are
 * charged back by undo. Each test begins a new game through G, and later steps in a test depend on
 * the state that earlier steps left.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The end of a game and the video offer; coins on the board.</summary>
	public class GameOverTests
	{
		/// <summary>A Normal game one tap from a full board: (4,4) is the last empty slot.</summary>
		static void NearlyFullBoard(bool adReady = true)
		{
			G.NewPlayer();
			G.Start("Normal");
			if(!adReady)
			{
				// FetchFails is set, then videos are shown until isAvailable turns false, so no
				// video is ready when the popup is later answered with true.
				HZIncentivizedAd.FetchFails = true;
				while(HZIncentivizedAd.isAvailable("default"))
					HZIncentivizedAd.show("default");
			}
			G.ClearBoard();
			G.FillBoardWithoutMatches();
			G.Set(4, 4, TILE_TYPE.empty);
			G.Card(TILE_TYPE.res, 3);
		}

		[Fact]
		public void FullBoardOffersAVideoOnceAndTheOfferRunsOutIntoGameOver()
		{
			NearlyFullBoard();
			Scene.Tap(4, 4);

			Assert.True(G.Open("PopUps/WatchVideoPopup"));
			Assert.Equal("4", G.Text("WatchVideoPopup/RetryTimeLimitText"));
			Assert.False(DeckSlot.DeckSlotNormal.gameObject.activeSelf);
			Assert.False(InputManager.enableBoard);
			Assert.False(GameStat.GameOver);

			// No answer is given for slightly more than five seconds, so the offer lapses; only
			// then is GameOver set and the game-over menu shown.
			Scene.Run(5.1f);
			Assert.False(G.Open("PopUps/WatchVideoPopup"));
			Assert.True(GameStat.GameOver);
			Assert.True(G.Open("GameOverMenu/Root"));
		}

		[Fact]
		public void WatchedVideoClearsSomeTilesAndPlayGoesOnUntilTheNextFullBoard()
		{
			NearlyFullBoard();
			Scene.Tap(4, 4);
			G.Send("PopUps", "OnWatchVideoPopupClick", "true");

			Assert.False(G.Open("PopUps/WatchVideoPopup"));
			// The count is only a lower bound: the watched video must leave at least eight empty
			// slots on what was a full board.
			Assert.True(Board.Instance.GetEmptySlotCount() >= 8);
			Assert.True(DeckSlot.DeckSlotNormal.gameObject.activeSelf);
			Assert.True(InputManager.enableBoard);
			Assert.Equal(1, ADS.Instance.AlreadyWatchedVideoAds);
			Assert.False(GameStat.GameOver);
			Scene.Run(6f);
			Assert.False(GameStat.GameOver);

			// The offer comes once a game: the next full board ends it.
			G.FillBoardWithoutMatches();
			// The board is refilled, then one slot with TileLevel 4 is reset so that it becomes
			// the new last empty slot for the next tap.
			BoardSlot last = Board.boardInfo.boardSlots.Cast<BoardSlot>().First(s => s.TileLevel == 4);
			last.Reset();
			G.Card(TILE_TYPE.res, 3);
			Scene.Tap(last.xPos, last.yPos);
			Assert.False(G.Open("PopUps/WatchVideoPopup"));
			Assert.True(GameStat.GameOver);
		}

		[Fact]
		public void NoVideoShowsTheAdErrorAndClosingItEndsTheGame()
		{
			NearlyFullBoard(false);
			Scene.Tap(4, 4);
			G.Send("PopUps", "OnWatchVideoPopupClick", "true");

			Assert.True(G.Open("PopUps/AdErrorPopup"));
			Assert.False(GameStat.GameOver);
			G.Send("PopUps", "CloseAdErrorPopup");
			Assert.True(GameStat.GameOver);

			// Escape closes it the same way.
			NearlyFullBoard(false);
			Scene.Tap(4, 4);
			G.Send("PopUps", "OnWatchVideoPopupClick", "true");
			G.Key(KeyCode.Escape);
			Assert.False(G.Open("PopUps/AdErrorPopup"));
			Assert.True(GameStat.GameOver);
		}

		[Fact]
		public void BlitzClockEndsTheGameAndStopsWhileADialogIsOpen()
		{
			G.Play("Blitz");
			// Three frames have run by the time Play returns, so the clock reads BLITZ_TIME minus
			// three FrameTime, compared to two decimal places.
			Assert.Equal(GameStat.BLITZ_TIME - 3 * Scene.FrameTime, GameStat.BlitzTimeRemaining, 2);
			// With one second left, the 2 s run would end the game unless the clock stops while
			// the shop is open; after it is hidden, 1.1 s is enough, and the remaining time stays
			// at 0 instead of going negative.
			GameStat.BlitzTimeRemaining = 1f;

			G.Send("CoinShop", "OnButtonPressed_Show");
			Scene.Run(2f);
			Assert.False(GameStat.GameOver);
			G.Send("CoinShop", "Hide");

			Scene.Run(1.1f);
			Assert.True(GameStat.GameOver);
			Assert.Equal(0f, GameStat.BlitzTimeRemaining);
		}

		[Fact]
		public void GameOverGivesExpLevelsUpReportsAndTracksOnce()
		{
			G.Play("Normal");
			GameStat.Scores = 2500;

			G.Key(KeyCode.K);

			Assert.True(GameStat.GameOver);
			Assert.Equal(2, GameStat.Levels);
			Assert.Equal(50, GameStat.Exp);
			Assert.Equal(2, GameStat.LoadLevel());
			Assert.Equal("LEVEL UP! 2", G.Text("Root/Level"));
			Assert.Equal("2500", G.Text("Root/Score"));
			Assert.True(G.Sent("leveled up"));
			Assert.Contains(Mixpanel.Sent, e => e.Name == "game completed" && (string)e.Properties["score"] == "2500");
			Assert.False(InputManager.enableBoard);

			// A second K after game over must not award experience again or send a second game
			// completed event.
			G.Key(KeyCode.K);
			Assert.Equal(50, GameStat.Exp);
			Assert.Single(Mixpanel.Sent, e => e.Name == "game completed");
		}

		[Fact]
		public void CoinsSpawnAtTurnFivePayWhenBuiltOverAndUndoChargesBack()
		{
			G.Play("Normal", false, 3, 10);
			G.ClearBoard();
			Assert.True(CoinSpawner.EnableSpawning);
			// Setting Turns to 4 makes the next placement turn five, the turn at which the coin
			// appears.
			GameStat.Turns = 4;
			G.Card(TILE_TYPE.com, 4);
			Scene.Tap(0, 0);

			CoinSpawner.CoinInfo coin = Assert.Single(CoinSpawner.Instance.Actives);
			Assert.Equal(8, coin.killTurn);
			// The next spawn turn is random, so only its range is checked.
			Assert.InRange(CoinSpawner.Instance.NextCoinSpawnTurn, 20, 34);
			Assert.Equal(TILE_TYPE.empty, Board.Instance.GetBoardSlot(coin.position).TileType);

			G.Card(TILE_TYPE.ind, 4);
			Scene.Tap(coin.position.x, coin.position.y);
			// Money goes from 10 to 11 when the coin's slot is built over; undo then takes it back
			// to 10 and puts the coin back in Actives.
			Assert.Equal(11, GameStat.Money);
			Assert.Empty(CoinSpawner.Instance.Actives);

			G.Send("UndoButton", "OnButtonPressed");
			Assert.Equal(10, GameStat.Money);
			Assert.Single(CoinSpawner.Instance.Actives);
		}

		[Fact]
		public void CoinsExpireAndLowLevelPlayersGetNone()
		{
			G.Play("Normal", false, 3);
			G.ClearBoard();
			// The coin at (4,4) expires two turns ahead; the two placements elsewhere use up those
			// turns, so it disappears unpaid and Money stays 0.
			CoinSpawner.Instance.Spawn(new Point(4, 4), GameStat.Turns + 2, 99);
			for(int x = 0; x < 2; x++)
			{
				G.Card(TILE_TYPE.com, 4 + x);
				Scene.Tap(x, 0);
			}
			Assert.Empty(CoinSpawner.Instance.Actives);
			Assert.Equal(0, GameStat.Money);

			// Starting again with 2 instead of 3 as the third argument turns spawning off, the
			// low-level case the test name refers to.
			G.Play("Normal", false, 2);
			Assert.False(CoinSpawner.EnableSpawning);
		}
	}
}
