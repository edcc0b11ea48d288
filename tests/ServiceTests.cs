/*
 * Checks the support services of a running game: sound effects and music, analytics events,
 * leaderboard scores, background clouds, confetti, small helpers that follow other objects, the
 * landmark carousel, ads, the share button and the loader. Most tests trigger a service through
 * the game, run simulated time with Scene.Run or Scene.Settle, and then inspect Host.Objects,
 * recorded events or log lines captured through Debug.Output.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Sound, analytics, leaderboards, effects, ads, share and loader.</summary>
	public class ServiceTests
	{
		[Fact]
		public void SoundEffectsPlayAndAreCleanedUp()
		{
			G.Play("Normal");
			// One effect creates one audio object, which is removed once 1.2 seconds have run.
			SoundManager.Play(SoundManager.Instance.ClipCombine);
			Scene.Settle();
			Assert.Single(Host.Objects, o => o.name == "Audio: Combine");
			Scene.Run(1.2f);
			Assert.DoesNotContain(Host.Objects, o => o.name == "Audio: Combine");

			// With effects off, neither Play nor the _Play coroutine started directly creates an
			// audio object.
			PanelOptions.IsSFXEnable = false;
			SoundManager.Play(SoundManager.Instance.ClipCombine);
			SoundManager.Instance.StartCoroutine(SoundManager.Instance._Play(SoundManager.Instance.ClipCombine));
			Scene.Settle();
			Assert.DoesNotContain(Host.Objects, o => o.name == "Audio: Combine");

			// A clip that loads later plays once and then ends.
			AudioClip late = new AudioClip("Late", 1f) { loadState = AudioDataLoadState.Loading };
			// The wrapper is made while the clip is still loading. The Update after loading starts
			// it, and an Update after 1.2 seconds, past the one-second clip, marks it dead.
			AWrap wrap = new AWrap(late);
			late.loadState = AudioDataLoadState.Loaded;
			wrap.Update();
			Scene.Run(1.2f);
			wrap.Update();
			Assert.True(wrap.dead);
		}

		[Fact]
		public void GameMusicAlternatesCrossfadesAndPausesWhenOff()
		{
			G.Play("Normal");
			SoundManager sound = SoundManager.Instance;
			string first = SoundManager.JunkBox[0];
			Assert.Equal(first, sound.BGMSourceMain.clip.name);
			// The first track depends on the parity of games played, and an even total gives
			// BGM_GAME_1. After the total changes, a restart must begin with the other track.
			Assert.Equal(GameStat.GetGamePlayedTotal() % 2 == 0 ? sound.BGM_GAME_1 : sound.BGM_GAME_2, first);
			GameStat.GetGamePlayedTotal(1);
			G.Start("Normal");
			Assert.NotEqual(first, SoundManager.JunkBox[0]);

			// Three seconds before the end the next track starts on the other source.
			AudioSource playing = sound.BGMSourceMain;
			// The track is put 3.1 seconds from its end and one second is run. The next playlist
			// track must then start on the other source while the old source fades below half
			// volume.
			playing.time = playing.clip.length - 3.1f;
			Scene.Run(1f);
			Assert.NotSame(playing, sound.BGMSourceMain);
			Assert.Equal(SoundManager.JunkBox[1], sound.BGMSourceMain.clip.name);
			Assert.True(playing.volume < 0.5f);

			// Turning music off stops both sources.
			G.Send("PanelOptions", "OnButtonPressed", "Music");
			Scene.Settle();
			Assert.False(sound.BGMSource1.isPlaying);
			Assert.False(sound.BGMSource2.isPlaying);
		}

		[Fact]
		public void AnalyticsTrackSessionsGamesAndOneTimeEvents()
		{
			G.Play("Normal");
			Mixpanel.SentEvent started = Mixpanel.Sent.Single(e => e.Name == "game started");
			// The game-start event carries level 1 and a session id.
			Assert.Equal(1, started.Properties["level"]);
			Assert.True(started.Properties.ContainsKey("session id"));

			// Ending the game with K after scoring 300 counts one game, sets the best score and
			// counts one Normal game.
			GameStat.Scores = 300;
			G.Key(KeyCode.K);
			Assert.Equal(1, MixPanelHelper.GetTotalNumberOfGamesPlayed());
			Assert.Equal(300, MixPanelHelper.GetHighestScore());
			Assert.Equal(1, GameStat.GetGamePlayedMode(GameModes.NORMAL));

			// A game without score is not counted.
			G.Start("Normal");
			// Ending a game that has no score, by K and then by P, leaves the count at 1.
			G.Key(KeyCode.K);
			Assert.Equal(1, MixPanelHelper.GetTotalNumberOfGamesPlayed());
			G.Key(KeyCode.P);
			Assert.Equal(1, MixPanelHelper.GetTotalNumberOfGamesPlayed());

			// App opened is recorded only once, and a second call adds nothing.
			MixPanelHelper.TrackAppOpened();
			int opened = Mixpanel.Sent.Count(e => e.Name == "app opened");
			MixPanelHelper.TrackAppOpened();
			Assert.Equal(opened, Mixpanel.Sent.Count(e => e.Name == "app opened"));

			G.Play("TutorialB1");
			Assert.True(G.Sent("tutorial started"));
			// Recorded events are cleared, so the check below shows that a second tutorial start
			// sends no new tutorial started event.
			Mixpanel.Sent.Clear();
			G.Start("TutorialB1");
			Assert.False(G.Sent("tutorial started"));
		}

		[Fact]
		public void LeaderboardsSignInReportTheModesBoardAndShow()
		{
			G.Play("Zen");
			// The Zen game is signed in and reports its score under the Zen board id.
			Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
			GameStat.Scores = 4321;
			G.Key(KeyCode.K);
			Assert.Equal(4321, GoogleGPGS.Instance().Scores["YOUR_LEADERBOARD_ID_ZEN"]);

			List<string> log = new List<string>();
			// Debug.Output is pointed at a list to capture what ShowScores prints, then reset to a
			// no-op so later log lines are dropped.
			Debug.Output = log.Add;
			G.Send("CrossLeaderboard", "ShowScores");
			Debug.Output = line => { };
			Assert.Contains(log, l => l.Contains("YOUR_LEADERBOARD_ID_ZEN=4321"));

			G.Play("PocketGamer");
			GameStat.Scores = 99999;
			G.Key(KeyCode.K);
			// A Pocket Gamer score is not reported to any board.
			Assert.DoesNotContain(99999L, GoogleGPGS.Instance().Scores.Values);
		}

		[Fact]
		public void CloudsDriftAndAreRecycled()
		{
			G.Play("Normal");
			Transform clouds = GameObject.Find("CloudManager").transform;
			Assert.Equal(14, clouds.childCount);
			CloudManager.CloudNode cloud = clouds.GetComponent<CloudManager>().nodes[0];
			Vector3 start = cloud.go.transform.position;
			Scene.Run(1f);
			// After one second, a cloud has moved by direction times speed times 0.3 along x and
			// not at all along y.
			Assert.Equal(start.x + cloud.direction * cloud.speed * 0.3f, cloud.go.transform.position.x, 2);
			Assert.Equal(start.y, cloud.go.transform.position.y);
			// After 40 seconds there are still 14 clouds, all with x within ±10.5, so clouds that
			// drift out are reused rather than added.
			Scene.Run(40f);
			Assert.Equal(14, clouds.childCount);
			for(int i = 0; i < clouds.childCount; i++)
				Assert.InRange(clouds.GetChild(i).position.x, -10.5f, 10.5f);
		}

		[Fact]
		public void ConfettiBurstsEightyPiecesThatStopAfterFourSeconds()
		{
			G.Play("Normal");
			Transform spawner = GameObject.Find("ConfetteSpawner").transform;
			// The spawner is moved far from the origin, so the small local offsets checked below
			// show that pieces start at the spawner.
			spawner.position = new Vector3(200, 300, 0);
			G.Send("ConfetteSpawner", "Explode");
			Assert.Equal(80, spawner.childCount);
			Scene.Run(1f);
			Vector3 moving = spawner.GetChild(0).localPosition;
			Assert.NotEqual(Vector3.zero, moving);
			Assert.True(moving.magnitude < 20f, "pieces start from the spawner");
			// By about 4.2 seconds the pieces have stopped, and a further second leaves them in
			// place. A second burst still gives 80 children, not 160.
			Scene.Run(3.2f);
			Vector3 stopped = spawner.GetChild(0).localPosition;
			Scene.Run(1f);
			Assert.Equal(stopped, spawner.GetChild(0).localPosition);

			G.Send("ConfetteSpawner", "Explode");
			Assert.Equal(80, spawner.childCount);
		}

		[Fact]
		public void ConfettiPieceFliesOutAndGrows()
		{
			G.Play("Normal");
			Program.Execute("send Confetti StartAnimation");
			Transform piece = GameObject.Find("Confetti").transform;
			// A piece starts left of x 3. After 0.6 seconds it ends at (3,4,0), scaled to 1.2.
			Assert.True(piece.position.x < 3f);
			Scene.Run(0.6f);
			Assert.Equal(new Vector3(3, 4, 0), piece.position);
			Assert.Equal(1.2f, piece.localScale.x, 3);
		}

		[Fact]
		public void HelpersFollowTheirTargets()
		{
			G.Play("TutorialB1");
			// In the tutorial the goal icon starts disabled and copies the HUD goal button once
			// that is enabled. The card shadow copies the card's x and y.
			Assert.False(GameObject.Find("ButtonGoalIcon").GetComponent<Button>().interactable);
			HudManager.Instance.ButtonGoal.interactable = true;
			DeckSlot.DeckSlotNormal.transform.position = new Vector3(2, 3, -1);
			Scene.Settle();
			Assert.True(GameObject.Find("ButtonGoalIcon").GetComponent<Button>().interactable);
			Vector3 shadow = GameObject.Find("CardShadow").transform.position;
			Assert.Equal(2f, shadow.x);
			Assert.Equal(3f, shadow.y);

			Material blur = GameObject.Find("BlurControl").GetComponent<Renderer>().material;
			// Thirty Up presses bring the blur size to between 0.9 and 1.2. Sixty Down presses
			// bring it to exactly 0, with no negative value.
			for(int i = 0; i < 30; i++)
				Program.Execute("key Up");
			Assert.InRange(blur.GetFloat("_blurSizeXY"), 0.9f, 1.2f);
			for(int i = 0; i < 60; i++)
				Program.Execute("key Down");
			Assert.Equal(0f, blur.GetFloat("_blurSizeXY"));

			GameObject a = GameObjectSpawner.Spawn("Prefabs/Coin", new Vector3(1, 2, 0));
			Assert.Equal("Coin(Clone)", a.name);
			Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
			// The spawner keeps the prefab it loaded, stored under its path.
			Assert.Same(GameObjectSpawner.prefabs["Prefabs/Coin"], Resources.Load("Prefabs/Coin"));

			// A money popup lasts less than a second.
			TextPopupManager.Instance.SpawnMoneyCollect(a, "+5", Color.yellow, 0.8f);
			Assert.Single(Host.Objects, o => o.name == "TextPopup");
			Scene.Run(1f);
			Assert.DoesNotContain(Host.Objects, o => o.name == "TextPopup");
		}

		[Fact]
		public void LandmarkCarouselTurnsOnTapAndDragAndFlips()
		{
			G.Play("Normal");
			G.Send("NewCityStore", "OnButtonPressed", "Show");
			FishEyes carousel = NewCityStore.Instance.fishEyes;
			Scene.Run(1f);
			Assert.Contains("landmark in the centre: ClockTower", Program.Report());

			// A tap right of the centre turns the next landmark in.
			Program.Execute("send Carousel OnClick 900 960");
			// After the tap at x 900, a page sound plays, and once the carousel settles the centre
			// index is 1.
			Scene.Run(0.3f);
			Assert.Contains(Host.Objects, o => o.name == "Audio: PaperFlip");
			Scene.Run(1f);
			Assert.Equal(1, carousel.GetCenterIndex());
			Assert.Contains("landmark in the centre: " + NewCityStore.LandmarkSprites[1].name, Program.Report());

			// A drag to the right turns it back.
			Program.Execute("send Carousel OnBeginDrag 300 960");
			Program.Execute("send Carousel OnDrag 750 960");
			Program.Execute("send Carousel OnEndDrag 750 960");
			// A 450-unit drag to the right turns the carousel back to index 0.
			Scene.Run(1.5f);
			Assert.Equal(0, carousel.GetCenterIndex());
		}

		[Fact]
		public void AdsHelperShowsInterstitialVideoAndBanner()
		{
			// The game loads an interstitial and shows it when a game ends.
			G.Play("Normal");
			// An interstitial is loaded at game start and shown when a scored game ends.
			Assert.True(HeyZapHelper.HasInterstitial());
			List<string> log = new List<string>();
			Debug.Output = log.Add;
			GameStat.Scores = 10;
			G.Key(KeyCode.K);
			Debug.Output = line => { };
			Assert.Contains(log, l => l.StartsWith("HZInterstitialAd: showing"));

			Program.Execute("send HeyZapHelper ShowBanner");
			Assert.True(HZBannerAd.Showing);
		}

		[Fact]
		public void ShareButtonGreysOutWhenLockedAndTheLoaderMakesOneSoundManager()
		{
			G.Play("Normal");
			ShareButton share = ShareButton.Instance;
			Assert.True(G.Open("ShareButton/ShareImageVisible"));
			// Locking the share button darkens its red channel to 0.4 and swaps the visible image
			// for the plain one.
			share.Unlocked = false;
			Assert.Equal(0.4f, share.GetComponent<Renderer>().material.color.r, 3);
			Assert.False(G.Open("ShareButton/ShareImageVisible"));
			Assert.True(G.Open("ShareButton/ShareImage"));

			SoundManager sound = SoundManager.Instance;
			// Restarting in another mode keeps the same SoundManager, with only one object holding
			// one, and the frame rate is 60.
			G.Start("Blitz");
			Assert.Same(sound, SoundManager.Instance);
			Assert.Single(Host.Objects, o => o.GetComponent<SoundManager>() != null);
			Assert.Equal(60, Application.targetFrameRate);
		}
	}
}
