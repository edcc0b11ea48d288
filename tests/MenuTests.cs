/*
 * Drives menu-level features through the G and Scene test helpers and checks their visible and
 * saved effects: the daily challenge and its once-a-day reward, the coin shop and a paid purchase,
 * buying and placing a landmark, first-play power-up tips, the free gift with the notifications
 * scheduled on pause, and renaming the city. Each test starts its own game with G.Play or G.Start,
 * acts through button messages, keys, taps or console commands, advances time with Scene.Run, and
 * then reads UI text, open panels, GameStat values and recorded analytics events.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Challenge, coin shop, landmark, popups, notifications, city name.</summary>
	public class MenuTests
	{
		[Fact]
		public void DailyChallengePlaysTheModeOfTheDayAndPaysOnceADay()
		{
			G.Play("challenge", false, MainMenu.CHALLENGE_UNLOCK_LEVEL);
			DateTime now = DateTime.Now;
			// The expected mode is recomputed from today's date by the same rule the menu is
			// expected to use: a day-of-year plus year sum with remainder 1, for instance, must
			// give QuickTap.
			int index = (now.DayOfYear + now.Year) % 3;
			Assert.True(MainMenu.IsChallenge);
			Assert.Equal(new[] { "Arcade", "QuickTap", "Zen" }[index], MainMenu.SelectedMode);
			// The goal must be one of these eight values. All of them are even, so halving it
			// below gives an exact half and a progress of exactly 0.5.
			Assert.Contains(ChallengeMenu.GoalScore, new[] { 20000, 50000, 100, 200, 10000, 50, 500, 100000 });
			Assert.True(G.Open("ChallengeMenu/Root"));

			// Goal index 0 tracks score and any other index tracks matches. The status label and
			// progress pivot checked below depend on which one it is.
			bool scoreGoal = ChallengeMenu.ChallengeGoalIndex == 0;
			string mode = scoreGoal ? "ModeScore" : "ModeCreate";
			// Setting the stat to half the goal, e.g. 250 of 500, should show "250/500" and scale
			// the bar to 0.5 after one short frame run.
			if(scoreGoal) GameStat.Scores = ChallengeMenu.GoalScore / 2; else GameStat.NumberOfMatches = ChallengeMenu.GoalScore / 2;
			Scene.Run(0.1f);
			Assert.Equal(ChallengeMenu.GoalScore / 2 + "/" + ChallengeMenu.GoalScore, G.Text(mode + "/Status"));
			GameObject pivot = scoreGoal ? ChallengeMenu.Instance.progressPivot_Score : ChallengeMenu.Instance.progressPivot_Create;
			Assert.Equal(0.5f, pivot.transform.localScale.x, 2);

			G.Send("ChallengeMenu", "OnButtonPressed", "Help");
			Assert.True(G.Open("Root/" + new[] { "PanelHelpArcade", "PanelHelpQuickTap", "PanelHelpZen" }[index]));
			// The help panel closes by itself, and 4.1 seconds is enough for it to be gone.
			Scene.Run(4.1f);
			Assert.False(G.Open("Root/" + new[] { "PanelHelpArcade", "PanelHelpQuickTap", "PanelHelpZen" }[index]));

			// Escape closes the challenge menu, which needs 1.5 seconds of running to finish
			// closing.
			G.Key(KeyCode.Escape);
			Scene.Run(1.5f);
			Assert.False(G.Open("ChallengeMenu/Root"));

			// Reaching the full goal pays 100 coins, marks the goal icon complete and spawns a
			// firework in one of three colours.
			int money = GameStat.Money;
			if(scoreGoal) GameStat.Scores = ChallengeMenu.GoalScore; else GameStat.NumberOfMatches = ChallengeMenu.GoalScore;
			Scene.Run(0.1f);
			Assert.Equal(money + 100, GameStat.Money);
			Assert.True(G.Open("ButtonGoal/IconCompleteNotification"));
			Assert.NotNull(GameObject.Find("FireWorkBlue(Clone)") ?? GameObject.Find("FireWorkGreen(Clone)") ?? GameObject.Find("FireWorkYellow(Clone)"));
			// Two more seconds must not pay again and must leave no firework object behind.
			Scene.Run(2f);
			Assert.Equal(money + 100, GameStat.Money);
			Assert.DoesNotContain(Host.Objects, o => o.name.StartsWith("FireWork"));

			// A later challenge game the same day shows the goal completed.
			G.Start("challenge");
			// Opening the menu again reports the quest menu as open, and the status reads
			// Completed with no second payment.
			G.Send("ChallengeMenu", "OnButtonPressed", "Open");
			Assert.True(TutorialWalkthrough.OpenQuestMenu);
			Assert.Equal("Completed!", G.Text(mode + "/Status"));
			Assert.Equal(money + 100, GameStat.Money);
		}

		[Fact]
		public void CoinShopShowsPacksAndOnlyAPaidPurchaseGrantsCoins()
		{
			G.Play("Normal");
			// A first move fills the undo history, so the purchase below can be seen to empty it.
			G.ClearBoard();
			G.Card(TILE_TYPE.com, 4);
			Scene.Tap(0, 0);
			Assert.NotEmpty(GameStateManager.previousStates);

			G.Send("CoinShop", "OnButtonPressed_Show");
			Assert.True(G.Open("CoinShop/Root"));
			// The first pack is expected to show 550 coins with a 10% saving label, and opening
			// the shop records a store visit.
			Assert.Equal("550", G.Text("Root/Coins1"));
			Assert.Equal("save 10%", G.Text("Root/Discount1"));
			Assert.True(G.Sent("visited store"));

			// Pressing Buy alone grants nothing. Coins arrive only once the store reports a
			// payment, which PayForTest simulates.
			G.Send("CoinShop", "OnButtonPressed_Buy", "1");
			Assert.Equal(0, GameStat.Money);

			int spent = PostInstallEvent.TotalIAPSpent;
			SmartIAP.Instance().PayForTest(CoinShop.SKU_Coin_S);
			Assert.Equal(550, GameStat.Money);
			// Spending is counted in cents: the 4.99 pack adds 499, while the attribution event
			// and the dollar total both report 4.99.
			Assert.Equal(spent + 499, PostInstallEvent.TotalIAPSpent);
			Assert.Contains(CoinShop.SKU_Coin_S + " for $4.99", AppsFlyer.TrackedEvents);
			Assert.Equal(4.99f, MixPanelHelper.GetDollarSpent(), 2);
			Assert.Empty(GameStateManager.previousStates);

			// In the tutorial the shop button must not open the shop.
			G.Play("TutorialB1");
			G.Send("CoinShop", "OnButtonPressed_Show");
			Assert.False(G.Open("CoinShop/Root"));
		}

		[Fact]
		public void BoughtLandmarkComesOnTheCardIsPlacedAndClearsUndoHistory()
		{
			// The game starts with 150 coins, so a landmark costing 100 leaves 50.
			G.Play("Normal", false, 1, 150);
			G.ClearBoard();
			G.Card(TILE_TYPE.com, 3);
			Scene.Tap(0, 0);
			G.Card(TILE_TYPE.res, 3);
			Scene.Tap(1, 0);
			// The card in hand is remembered before the purchase. The landmark takes its place,
			// and this card must come back once the landmark is placed.
			TILE_TYPE card = DeckSlot.DeckSlotNormal.TileType;

			G.Send("NewCityStore", "OnButtonPressed", "Show");
			Assert.True(TutorialWalkthrough.OpenCityOptionMenu);
			// Board input is disabled while the store is open.
			Assert.True(InputManager.ShouldDisableInput());
			G.Send("NewCityStore", "OnButtonPressed", "Buy");

			Assert.Equal(50, GameStat.Money);
			Assert.True(TutorialWalkthrough.BoughtLandmark);
			Assert.False(G.Open("NewCityStore/Root"));
			Assert.Equal(TILE_TYPE.landmark, DeckSlot.DeckSlotNormal.TileType);

			Scene.Tap(4, 4);
			Assert.Equal(TILE_TYPE.landmark, G.Slot(4, 4).TileType);
			Assert.Equal(card, DeckSlot.DeckSlotNormal.TileType);
			// Placing the landmark leaves a single history entry, so the two earlier moves can no
			// longer be undone. The pending landmark is also reset to -1.
			Assert.Single(GameStateManager.previousStates);
			Assert.Equal(-1, NewCityStore.PendingLandmark);
			Assert.Contains(GameLogic.GetLandmarkName(), new[] { "ClockTower", "Lighthouse", "Stadium", "Observatory" });

			// A non-zero score lets K end the game as a counted one, and its completion event
			// names the landmark used.
			GameStat.Scores = 10;
			G.Key(KeyCode.K);
			Assert.Contains(Mixpanel.Sent, e => e.Name == "game completed" && (string)e.Properties["landmark used"] == GameLogic.GetLandmarkName());
		}

		[Fact]
		public void PowerUpTipsShowOncePerTypeAndBlockInputUntilClosed()
		{
			G.NewPlayer();
			// Deleting each per-type tip flag makes every tip show again on the next start.
			foreach(string type in Enum.GetNames(typeof(POWER_UP_TYPE)))
				PlayerPrefs.DeleteKey("_ShouldShowPowerupTip_" + type);
			G.Start("Normal");

			// The first start shows the crane tip while the player has no cranes. Input stays
			// blocked: a tap on the first empty slot leaves the empty count unchanged.
			Assert.True(G.Open("PopUps/PanelTipCrane"));
			Assert.Equal(0, PowerUpSlot.GetRemainingPowerUps(POWER_UP_TYPE.POWER_UP_CRANE));
			Assert.True(InputManager.ShouldDisableInput());
			int empty = Board.Instance.GetEmptySlotCount();
			Scene.Tap(Board.boardInfo.boardSlots.Cast<BoardSlot>().First(s => s.IsEmpty()).xPos, Board.boardInfo.boardSlots.Cast<BoardSlot>().First(s => s.IsEmpty()).yPos);
			Assert.Equal(empty, Board.Instance.GetEmptySlotCount());

			G.Send("PopUps", "OnButtonPressedOk");
			Assert.False(G.Open("PopUps/PanelTipCrane"));
			// Closing the crane tip puts a cover over the power-up, and pressing the crane removes
			// it. With no cranes left, that press opens the more-power-ups dialog.
			Assert.True(G.Open("TutorialMisc/CoverPowerup"));
			G.Send("PowerUpCrane", "OnMouseDown");
			Assert.False(G.Open("TutorialMisc/CoverPowerup"));
			Assert.True(G.Open("MorePowerupUI/Root"));
			G.Key(KeyCode.Escape);
			Assert.False(G.Open("MorePowerupUI/Root"));

			// Each further start shows the next tip, hammer and then shuffle, without the cover.
			// The fourth start shows no tip and blocks nothing.
			G.Start("Normal");
			Assert.True(G.Open("PopUps/PanelTipHammer"));
			G.Send("PopUps", "OnButtonPressedOk");
			Assert.False(G.Open("PopUps/PanelTipHammer"));
			Assert.False(G.Open("TutorialMisc/CoverPowerup"));
			G.Start("Normal");
			Assert.True(G.Open("PopUps/PanelTipShuffle"));
			G.Start("Normal");
			Assert.False(PopUps.ShouldBlockInput());
		}

		[Fact]
		public void AClickOpensTheGiftRedeemedOnceAndPauseThenSchedulesItsReminders()
		{
			// The level is set to the challenge unlock level, since the daily-challenge reminders
			// are expected only from that level on.
			G.Play("Normal", false, MainMenu.CHALLENGE_UNLOCK_LEVEL);

			// No gift redeemed yet: only the daily-challenge reminders.
			Host.Pause(true);
			// Pausing schedules the reminders and unpausing cancels them all. Before any gift is
			// redeemed, id 1 is absent, while at least 29 ids between 6 and 35 are present.
			int[] ids = NativeNotification.Scheduled.Select(n => n.Id).ToArray();
			Assert.DoesNotContain(1, ids);
			Assert.Contains(7, ids);
			Assert.True(ids.Count(id => id >= 6 && id <= 35) >= 29);
			Assert.True(G.Sent("session completed"));
			Host.Pause(false);
			Assert.Empty(NativeNotification.Scheduled);
			Assert.True(G.Sent("session started"));

			Program.Execute("notify");
			Assert.True(G.Open("PanelFreeGift/Root"));
			Assert.Equal("" + PanelFreeGift.GIFT_COINS, G.Text("Root/FreeGiftCoinCountText"));
			// Redeeming twice pays the gift only once. After the panel closes, a second notify
			// shows an empty coin count.
			G.Send("PanelFreeGift", "OnButtonPressed", "Redeem");
			G.Send("PanelFreeGift", "OnButtonPressed", "Redeem");
			Assert.Equal(PanelFreeGift.GIFT_COINS, GameStat.Money);
			G.Send("PanelFreeGift", "OnButtonPressed", "Close");
			Program.Execute("notify");
			Assert.Equal("", G.Text("Root/FreeGiftCoinCountText"));

			// The next gift is a day away: its reminder comes then, the follow-ups 3 and 7 days later.
			Host.Pause(true);
			// Ids 1 to 3 belong to the gift. The first fires after about a day (86,400 seconds,
			// with 10 seconds of slack per day), and the third after about eight days, one plus
			// seven.
			NativeNotification.Notification[] gift = NativeNotification.Scheduled.Where(n => n.Id <= 3).OrderBy(n => n.Id).ToArray();
			Assert.Equal(new[] { 1, 2, 3 }, gift.Select(n => n.Id));
			Assert.InRange(gift[0].DelaySeconds, 86390f, 86400f);
			Assert.InRange(gift[2].DelaySeconds, 8 * 86390f, 8 * 86400f);
			Host.Pause(false);

			// A tutorial or a low level schedules nothing.
			G.Play("TutorialB1", false, MainMenu.CHALLENGE_UNLOCK_LEVEL);
			Host.Pause(true);
			Assert.Empty(NativeNotification.Scheduled);
			Host.Pause(false);
		}

		[Fact]
		public void CityNameIsSavedUpToSeventyCharactersAndACancelRestoresIt()
		{
			G.Play("Normal");
			// A new game shows the default name.
			Assert.Equal("Puzzleville", G.Text("CityName/Text"));

			G.Send("CityName", "OnClick");
			// Typed text shows at once but is saved only on Return, and Escape puts back the saved
			// name.
			Program.Execute("type Springfield");
			Assert.Equal("Springfield", G.Text("CityName/Text"));
			Program.Execute("key Return");
			Assert.Equal("Springfield", CityName.GetName());

			G.Send("CityName", "OnClick");
			Program.Execute("type Shelbyville");
			Program.Execute("key Escape");
			Assert.Equal("Springfield", G.Text("CityName/Text"));
			Assert.Equal("Springfield", CityName.GetName());

			G.Send("CityName", "OnClick");
			// An 80-character name is cut to its first 70 characters when saved.
			Program.Execute("type " + new string('x', 80));
			Program.Execute("key Return");
			Assert.Equal(new string('x', 70), CityName.GetName());
		}
	}
}
