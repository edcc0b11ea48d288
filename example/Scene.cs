/*
 * Builds the game scene and moves its clock. Start sets the full-game flag, asks
 * MainMenu.StartGame, loads the level, registers placeholder assets, builds the inactive
 * hierarchy, then activates it. This order matters because Build loads prefabs that RegisterAssets
 * puts into Resources. Build puts each component on its own child of one inactive root and wires
 * the references between them, so no Awake runs before the whole graph is wired. Run, Settle and
 * Tap advance time only through Host.Frame, at a fixed step of FrameTime.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds the game scene in code, as the Unity editor would have laid it out: every component on
	/// its own object, the inspector fields wired, placeholder sprites and prefabs in Resources. The
	/// scene is built inactive and then activated, so Awake and OnEnable run as on a scene load.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// The single frame step. Every call to Host.Frame here uses it, so 30 frames make one
		/// second of game time.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>
		/// Each name becomes both a Resources key under Textures/landmarks and that sprite's name.
		/// </summary>
		static readonly string[] landmarks = { "ClockTower", "Lighthouse", "Stadium", "Observatory" };

		/// <summary>
		/// Starts a game the way the menu does (MainMenu.StartGame: "challenge" plays today's
		/// challenge, any other argument is the mode), then loads and builds the scene. Returns the
		/// menu's message when the player's level still locks the mode, else null.
		/// </summary>
		public static string Start(string mode, bool fullGame)
		{
			// Set first, before the menu call and before anything is built.
			GameManager.IS_FULL_GAME = fullGame;
			string locked = MainMenu.StartGame(mode);
			// A locked mode returns before any level is loaded or anything is built.
			if(locked != null)
				return locked;
			// Load, register, then build. Build casts results of Resources.Load that exist only
			// after RegisterAssets.
			Application.LoadLevel(GameManager.GAME_NAME);
			RegisterAssets();
			GameObject root = Build();
			// The listener is kept across scenes, which Unity allows for objects at the top only.
			GameObject listener = new GameObject("NativeNotificationListener");
			// The listener starts inactive, so it wakes after the scene root is activated below.
			listener.SetActive(false);
			listener.AddComponent<NativeNotificationListener>();
			// Activating the root runs Awake and OnEnable on every component under it at once.
			root.SetActive(true);
			listener.SetActive(true);
			return null;
		}

		/// <summary>Runs frames of FrameTime until the seconds have passed (one frame at least).</summary>
		public static void Run(float seconds)
		{
			// Subtracting 0.001 keeps float error from adding a frame. 0.1 s gives ceil(3 - 0.001)
			// = 3 frames, and Max makes zero or negative times run one frame.
			int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.001f));
			for(int i = 0; i < frames; i++)
				Host.Frame(FrameTime);
		}

		/// <summary>Runs a few frames, then on while a move is still animating.</summary>
		public static void Settle()
		{
			// Three frames first, then up to 300 more while a move animates. At 1/30 s that caps
			// the extra time at 10 seconds, so an animation that never ends cannot stall the
			// command loop.
			Run(3 * FrameTime);
			for(int i = 0; i < 300 && GameLogic.InAnimation(); i++)
				Host.Frame(FrameTime);
		}

		/// <summary>A tap on a board slot: the mouse press and OnMouseDown, then the frames it takes.</summary>
		public static bool Tap(int x, int y)
		{
			BoardSlot slot = Board.Instance.GetBoardSlot(new Point(x, y));
			// A coordinate with no slot returns false, and Program prints "No board slot there."
			if(slot == null)
				return false;
			// The press is recorded first, so scripts reading Input inside OnMouseDown see mouse
			// button 0 down.
			Input.PressMouse(0);
			slot.SendMessage("OnMouseDown");
			Settle();
			return true;
		}

		static void RegisterAssets()
		{
			// The mountain key is registered by this method itself, so later calls return at once
			// and registration happens once per process.
			if(Resources.Load("Textures/mountain") != null)
				return;

			string[] kinds = { "com", "res", "ind" };
			foreach(string kind in kinds)
			{
				// Levels 0 to 5 for each of the three kinds give 18 tile sprites. Number sprites
				// are named by level only, so all kinds share the same number names.
				for(int level = 0; level < 6; level++)
				{
					Resources.Register("Textures/tiles/" + kind + level, new Sprite(kind + level));
					Resources.Register("Textures/numbers/" + kind + level, new Sprite("number" + level));
				}
			}
			foreach(string landmark in landmarks)
				Resources.Register("Textures/landmarks/" + landmark, new Sprite(landmark));
			Resources.Register("Textures/mountain", new Sprite("mountain"));
			// One sprite per power-up enum name, under keys such as
			// "Textures/powerup_POWER_UP_CRANE".
			foreach(string type in System.Enum.GetNames(typeof(POWER_UP_TYPE)))
				Resources.Register("Textures/powerup_" + type, new Sprite(type));

			// Prefabs are made under an inactive holder, so none of their scripts wakes.
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);

			GameObject fishEye = Prefab("FishEyeImage");
			fishEye.AddComponent<RectTransform>();
			Child(fishEye, "Icon").AddComponent<Image>();
			Resources.Register("Prefabs/FishEyeImage", fishEye);

			foreach(string color in new[] { "Blue", "Green", "Yellow" })
			{
				GameObject firework = Prefab("FireWork" + color);
				firework.AddComponent<SpriteRenderer>();
				firework.AddComponent<Animator>().clipLength = 1.5f;
				Resources.Register("Prefabs/FireWork" + color, firework);
			}

			GameObject coin = Prefab("Coin");
			coin.AddComponent<SpriteRenderer>();
			Resources.Register("Prefabs/Coin", coin);

			GameObject cloud = Prefab("Cloud");
			cloud.AddComponent<SpriteRenderer>();
			Resources.Register("Prefabs/Cloud", cloud);

			GameObject piece = Prefab("ConfettiPiece");
			piece.AddComponent<RectTransform>();
			piece.AddComponent<Image>();
			Resources.Register("Prefabs/ConfettiPiece", piece);

			GameObject sound = Prefab("SoundManager");
			SoundManager soundManager = sound.AddComponent<SoundManager>();
			soundManager.BGMSource1 = Child(sound, "BGM1").AddComponent<AudioSource>();
			soundManager.BGMSource2 = Child(sound, "BGM2").AddComponent<AudioSource>();
			// The main music source starts as the first of the two sources.
			soundManager.BGMSourceMain = soundManager.BGMSource1;
			Resources.Register("Prefabs/SoundManager", sound);

			string[] skus = { CoinShop.SKU_Coin_XS, CoinShop.SKU_Coin_S, CoinShop.SKU_Coin_M, CoinShop.SKU_Coin_L, CoinShop.SKU_Coin_XL };
			float[] prices = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f };
			// SKUs and prices are paired by index, so both arrays must keep the same order and
			// length.
			for(int i = 0; i < skus.Length; i++)
				SmartIAP.Instance().AddItem(skus[i], prices[i]);
		}

		static GameObject prefabs;

		static GameObject Prefab(string name)
		{
			return Child(prefabs, name);
		}

		/// <summary>
		/// Parenting keeps the local transform. The active flag only takes effect once every parent
		/// is also active.
		/// </summary>
		static GameObject Child(GameObject parent, string name, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.SetActive(active);
			return go;
		}

		static T Make<T>(GameObject parent, string name, bool active = true) where T : Component
		{
			return Child(parent, name, active).AddComponent<T>();
		}

		static RectTransform Rect(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			RectTransform rect = go.AddComponent<RectTransform>();
			return rect;
		}

		static Button MakeButton(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<Image>();
			return go.AddComponent<Button>();
		}

		/// <summary>
		/// Every component added below the root waits for Start to activate it.
		/// </summary>
		static GameObject Build()
		{
			GameObject root = new GameObject("Scene");
			root.SetActive(false);

			Make<Camera>(root, "Main Camera").transform.position = new Vector3(0, 0, -10);
			// The cast works only because RegisterAssets registered this prefab before Build is
			// called.
			Make<SoundLoader>(root, "SoundLoader").prefab = (GameObject)Resources.Load("Prefabs/SoundManager");
			Make<MixPanelHelper>(root, "MixPanelHelper");
			Make<PushNotificationHelper>(root, "PushNotificationHelper");
			Make<MatchCitySettings>(root, "MatchCitySettings").MaxTileHistory = 10;
			Make<ScreenHider>(root, "ScreenHider");
			Make<QuestManager>(root, "QuestManager");
			Make<ADS>(root, "ADS");
			Make<PowerUpRewardManager>(root, "PowerUpRewardManager");
			Make<TextPopupManager>(root, "TextPopupManager");

			ChangeAnimation change = Make<ChangeAnimation>(root, "ChangeAnimation");
			change.gameObject.AddComponent<RectTransform>();
			change.gameObject.AddComponent<Image>();

			Board board = Make<Board>(root, "Board");
			board.TilePaddingRatio = 0.1f;
			board.ShowBoard = true;
			board.gameObject.AddComponent<SpriteRenderer>();

			GameObject cards = Child(root, "Cards");
			// Four card slots sit on y = -4, with x at 0, 1.5, -1.5 and -3. Under matches tutorial
			// covers against these positions.
			DeckSlot normal = MakeDeck(cards, "DeckSlotNormal", DeckSlot.ROLE.NORMAL, new Vector3(0, -4, -1));
			MakeDeck(cards, "DeckSlotNext", DeckSlot.ROLE.NEXT, new Vector3(1.5f, -4, -1));
			MakeDeck(cards, "DeckSlotParking", DeckSlot.ROLE.PARKING, new Vector3(-1.5f, -4, -1));
			MakeDeck(cards, "DeckSlotParkingExtra", DeckSlot.ROLE.PARKING_EXTRA, new Vector3(-3f, -4, -1));
			// The shadow follows the normal card slot.
			Make<CopyXYPosition>(cards, "CardShadow").target = normal.gameObject;

			GameObject powerUps = Child(root, "PowerUps");
			string[] powerUpNames = { "PowerUpStar", "PowerUpCrane", "PowerUpShuffle", "PowerUpBulldozer" };
			POWER_UP_TYPE[] powerUpTypes = { POWER_UP_TYPE.POWER_UP_STAR, POWER_UP_TYPE.POWER_UP_CRANE, POWER_UP_TYPE.POWER_UP_SHUFFLE, POWER_UP_TYPE.POWER_UP_BULLDOZER };
			// Names and types are paired by index. Slot i is placed at x = -3 + 2i, so the slots
			// sit at -3, -1, 1 and 3 on y = 4.5.
			for(int i = 0; i < powerUpNames.Length; i++)
			{
				PowerUpSlot slot = Make<PowerUpSlot>(powerUps, powerUpNames[i]);
				slot.Type = powerUpTypes[i];
				slot.gameObject.AddComponent<SpriteRenderer>();
				slot.transform.position = new Vector3(-3 + 2 * i, 4.5f, -1);
			}

			UndoButton undo = Make<UndoButton>(root, "UndoButton");
			undo.gameObject.AddComponent<Button>();
			// Placed beside the cards so a cover over it resolves to "UndoButton".
			undo.transform.position = new Vector3(3, -4, -1);

			CoinSpawner coins = Make<CoinSpawner>(root, "CoinSpawner");
			coins.CoinPrefab = (GameObject)Resources.Load("Prefabs/Coin");

			// The HUD is built first because the challenge menu and the effects take it. PopUps
			// goes to BuildStoreAndMenus, which sets its free-gift text.
			HudManager hud = BuildHud(root);
			PopUps popUps = BuildPopUps(root);
			BuildMorePowerupUI(root);
			BuildCoinShop(root);
			BuildChallengeMenu(root, hud);
			BuildLevelUnlocks(root);
			BuildStoreAndMenus(root, popUps);
			TutorialWalkthrough walkthrough = BuildTutorials(root);
			BuildEffects(root, hud);

			// GameManager is made last, once every object it references exists.
			GameManager gameManager = Make<GameManager>(root, "GameManager");
			gameManager.Board = board;
			gameManager.InitialDeckSlotSelection = normal;
			gameManager.hudManager = hud;
			gameManager.tutorialWalkthrough = walkthrough;

			return root;
		}

		static DeckSlot MakeDeck(GameObject parent, string name, DeckSlot.ROLE role, Vector3 position)
		{
			DeckSlot slot = Make<DeckSlot>(parent, name);
			slot.Role = role;
			slot.gameObject.AddComponent<SpriteRenderer>();
			slot.transform.position = position;
			return slot;
		}

		static HudManager BuildHud(GameObject root)
		{
			HudManager hud = Make<HudManager>(root, "Hud");
			hud.ButtonGoal = MakeButton(hud.gameObject, "ButtonGoal");
			hud.ButtonOptions = MakeButton(hud.gameObject, "ButtonOptions");
			hud.ButtonCityOption = MakeButton(hud.gameObject, "ButtonCityOption");
			hud.ButtonCoins = MakeButton(hud.gameObject, "ButtonCoins");
			hud.Frame5x5 = Child(hud.gameObject, "Frame5x5");
			// Frame5x5 starts active and Frame6x6 inactive.
			hud.Frame6x6 = Child(hud.gameObject, "Frame6x6", false);
			hud.ExtraUI = new[] { Child(hud.gameObject, "ScorePanel"), Child(hud.gameObject, "CoinPanel") };
			return hud;
		}

		static PopUps BuildPopUps(GameObject root)
		{
			PopUps popUps = Make<PopUps>(root, "PopUps");
			GameObject go = popUps.gameObject;
			popUps.ArcadeModePopup = Child(go, "ArcadeModePopup", false);
			popUps.WatchVideoPopup = Child(go, "WatchVideoPopup", false);
			// The retry bar and text belong to the watch-video popup.
			popUps.RetryTimeLimitBar = Rect(popUps.WatchVideoPopup, "RetryTimeLimitBar");
			popUps.RetryTimeLimitText = Make<Text>(popUps.WatchVideoPopup, "RetryTimeLimitText");
			popUps.AdErrorPopup = Child(go, "AdErrorPopup", false);
			popUps.MoveableWarningPopup = Child(go, "MoveableWarningPopup", false);
			popUps.PowerupWarningPopup = Child(go, "PowerupWarningPopup", false);
			popUps.PanelCoins = Child(go, "PanelCoins", false);
			popUps.PanelShuffle = Child(go, "PanelShuffle", false);
			popUps.PanelCrane = Child(go, "PanelCrane", false);
			popUps.PanelHammer = Child(go, "PanelHammer", false);
			popUps.PanelTipHammer = Child(go, "PanelTipHammer", false);
			popUps.PanelTipCrane = Child(go, "PanelTipCrane", false);
			popUps.PanelTipShuffle = Child(go, "PanelTipShuffle", false);
			popUps.PanelPowerupLocked = Child(go, "PanelPowerupLocked", false);
			popUps.PanelPowerupLockedText = Make<Text>(popUps.PanelPowerupLocked, "Text");
			return popUps;
		}

		static void BuildMorePowerupUI(GameObject root)
		{
			MorePowerupUI more = Make<MorePowerupUI>(root, "MorePowerupUI");
			GameObject dialog = Child(more.gameObject, "Root");
			more.Root = dialog;
			more.ButtonCoins = MakeButton(dialog, "ButtonCoins");
			more.ButtonVideo = MakeButton(dialog, "ButtonVideo");
			more.image = Make<Image>(dialog, "Image");
			more.titleText = Make<Text>(dialog, "Title");
			more.titleBody = Make<Text>(dialog, "Body");
			more.coinText = Make<Text>(dialog, "Coins");
			more.costText = Make<Text>(dialog, "Cost");
			more.spriteCrane = new Sprite("crane");
			more.spriteShuffle = new Sprite("shuffle");
			more.spriteHammer = new Sprite("hammer");
			more.spriteBulldozer = new Sprite("bulldozer");
		}

		static void BuildCoinShop(GameObject root)
		{
			CoinShop shop = Make<CoinShop>(root, "CoinShop");
			GameObject go = shop.gameObject;
			shop.OpenPanel = Rect(go, "OpenPanel");
			shop.OpenButton = Rect(go, "OpenButton");
			shop.Root = Child(go, "Root");
			shop.MoneyText = Make<Text>(go, "MoneyText");
			// SlotCount and every per-slot array below hold 5 entries, paired by index.
			shop.SlotCount = 5;
			shop.textCoins = new Text[5];
			shop.textDiscounts = new Text[5];
			for(int i = 0; i < 5; i++)
			{
				shop.textCoins[i] = Make<Text>(shop.Root, "Coins" + i);
				shop.textDiscounts[i] = Make<Text>(shop.Root, "Discount" + i);
			}
			shop.coins = new[] { 100, 550, 1200, 2600, 7000 };
			shop.discounts = new[] { 0, 10, 20, 30, 40 };
			// Each price entry is the matching SmartIAP price above times 100.
			shop.price = new[] { 99, 499, 999, 1999, 4999 };
		}

		static void BuildChallengeMenu(GameObject root, HudManager hud)
		{
			ChallengeMenu menu = Make<ChallengeMenu>(root, "ChallengeMenu");
			GameObject go = menu.gameObject;
			menu.OpenPanel = Rect(go, "OpenPanel");
			menu.OpenButton = Rect(go, "OpenButton");
			menu.Root = Child(go, "Root");
			GameObject panel = menu.Root;
			menu.textEndTimer = Make<Text>(panel, "EndTimer");
			menu.textGameMode = Make<Text>(panel, "GameMode");
			menu.textReward = Make<Text>(panel, "Reward");
			menu.ModeGameObject_Create = Child(panel, "ModeCreate");
			menu.textGoal_Create = Make<Text>(menu.ModeGameObject_Create, "Goal");
			menu.textStatus_Create = Make<Text>(menu.ModeGameObject_Create, "Status");
			menu.ProgressGameObject_Create = Child(menu.ModeGameObject_Create, "Progress");
			menu.progressPivot_Create = Child(menu.ProgressGameObject_Create, "Pivot");
			menu.ModeGameObject_Score = Child(panel, "ModeScore");
			menu.textGoal_Score = Make<Text>(menu.ModeGameObject_Score, "Goal");
			menu.textStatus_Score = Make<Text>(menu.ModeGameObject_Score, "Status");
			menu.ProgressGameObject_Score = Child(menu.ModeGameObject_Score, "Progress");
			menu.progressPivot_Score = Child(menu.ProgressGameObject_Score, "Pivot");
			menu.ButtonHelpZen = Child(panel, "ButtonHelpZen");
			menu.ButtonHelpArcade = Child(panel, "ButtonHelpArcade");
			menu.ButtonHelpQuickTap = Child(panel, "ButtonHelpQuickTap");
			menu.PanelHelpZen = Child(panel, "PanelHelpZen", false);
			menu.PanelHelpArcade = Child(panel, "PanelHelpArcade", false);
			menu.PanelHelpQuickTap = Child(panel, "PanelHelpQuickTap", false);
			// Parented under the HUD's goal button and inactive. Report lists it as
			// "ButtonGoal/IconCompleteNotification" once it is shown.
			menu.IconCompleteNotification = Child(hud.ButtonGoal.gameObject, "IconCompleteNotification", false);
		}

		static void BuildLevelUnlocks(GameObject root)
		{
			LevelUnlocksManager unlocks = Make<LevelUnlocksManager>(root, "LevelUnlocksManager");
			GameObject go = unlocks.gameObject;
			unlocks.OpenPanel = Rect(go, "OpenPanel");
			unlocks.OpenButton = Rect(go, "OpenButton");
			// Names such as "Root" and "Holder" under each manager make the paths in Report's
			// dialogs table, so renaming one hides that dialog from the report.
			unlocks.Root = Child(go, "Root");
			unlocks.ExpPivot = Child(unlocks.Root, "ExpPivot");

			LockedLevelToast toast = Make<LockedLevelToast>(root, "LockedLevelToast");
			toast.Holder = Child(toast.gameObject, "Holder");
			toast.text = Make<Text>(toast.Holder, "Text");
			toast.textLevel = Make<Text>(toast.Holder, "Level");

			GameObject markers = Child(root, "LockedMarkers");
			// One marker per locked feature.
			Make<LockedLevelInfo>(markers, "LockedParking").feature = UNLOCK_FEATURES.UI_ParkingSpace;
			Make<LockedLevelInfo>(markers, "LockedBlitz").feature = UNLOCK_FEATURES.Mode_Blitz;
			Make<LockedLevelInfo>(markers, "LockedZen").feature = UNLOCK_FEATURES.Mode_Zen;
			Make<LockedLevelInfo>(markers, "LockedArcade").feature = UNLOCK_FEATURES.Mode_Arcade;
			Make<LockedLevelInfo>(markers, "LockedCityhall").feature = UNLOCK_FEATURES.UI_Cityhall;
		}

		static void BuildStoreAndMenus(GameObject root, PopUps popUps)
		{
			PanelOptions options = Make<PanelOptions>(root, "PanelOptions");
			options.Root = Child(options.gameObject, "Root");

			PanelFreeGift gift = Make<PanelFreeGift>(root, "PanelFreeGift");
			gift.Root = Child(gift.gameObject, "Root");
			popUps.FreeGiftCoinCountText = Make<Text>(gift.Root, "FreeGiftCoinCountText");

			NewCityStore store = Make<NewCityStore>(root, "NewCityStore");
			store.Root = Child(store.gameObject, "Root");
			store.MoneyText = Make<Text>(store.Root, "MoneyText");
			store.fishEyes = Make<FishEyes>(store.Root, "Carousel");
			// The carousel's RectTransform is given a size of 6 by 2.
			store.fishEyes.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(6, 2);

			GameOverMenu gameOver = Make<GameOverMenu>(root, "GameOverMenu");
			gameOver.Root = Child(gameOver.gameObject, "Root");
			gameOver.textScore = Make<Text>(gameOver.Root, "Score");
			gameOver.textBest = Make<Text>(gameOver.Root, "Best");
			gameOver.textLevel = Make<Text>(gameOver.Root, "Level");
			gameOver.ExpPivot = Child(gameOver.Root, "ExpPivot");

			CityName city = Make<CityName>(root, "CityName");
			city.cityName = Make<Text>(city.gameObject, "Text");

			ShareButton share = Make<ShareButton>(root, "ShareButton");
			share.gameObject.AddComponent<SpriteRenderer>();
			Child(share.gameObject, "ShareImageVisible");
			Child(share.gameObject, "ShareImage");
		}

		/// <summary>
		/// The lessons, each with one panel per step: TutorialLegacy and TutorialNew have 24 steps,
		/// Tutorial4a1 14, 4b1 10, 4b2 6, 4b3 16 and 4b4 6.
		/// </summary>
		static TutorialWalkthrough BuildTutorials(GameObject root)
		{
			TutorialMisc misc = Make<TutorialMisc>(root, "TutorialMisc");
			// Covers are named "Cover…" under TutorialMisc, which is what Report's Describe and
			// Under look for.
			misc.CoverEverything = Child(misc.gameObject, "CoverEverything", false);
			misc.CoverFull = Child(misc.gameObject, "CoverFull", false);
			misc.CoverMatch3 = Child(misc.gameObject, "CoverMatch3", false);
			misc.CoverMatch5 = Child(misc.gameObject, "CoverMatch5", false);
			misc.CoverStarMatch = Child(misc.gameObject, "CoverStarMatch", false);
			misc.CoverPowerup = Child(misc.gameObject, "CoverPowerup", false);
			misc.CoverParking = Child(misc.gameObject, "CoverParking", false);
			misc.CoverUndo = Child(misc.gameObject, "CoverUndo", false);
			Make<SimpleTutorial>(root, "SimpleTutorial");

			TutorialWalkthrough walkthrough = Make<TutorialWalkthrough>(root, "TutorialWalkthrough");
			walkthrough.tutorialLegacy = Lesson<TutorialLegacy>(walkthrough, 24);
			walkthrough.tutorialNew = Lesson<TutorialNew>(walkthrough, 24);
			walkthrough.tutorial4a1 = Lesson<Tutorial4a1>(walkthrough, 14);
			walkthrough.tutorial4b1 = Lesson<Tutorial4b1>(walkthrough, 10);
			walkthrough.tutorial4b2 = Lesson<Tutorial4b2>(walkthrough, 6);
			walkthrough.tutorial4b3 = Lesson<Tutorial4b3>(walkthrough, 16);
			walkthrough.tutorial4b4 = Lesson<Tutorial4b4>(walkthrough, 6);
			return walkthrough;
		}

		static T Lesson<T>(TutorialWalkthrough walkthrough, int steps) where T : TutorialBase
		{
			// Each lesson sits on its own child of the walkthrough, named after its type. Its
			// steps are inactive children "Step0" to "Step" + (steps - 1), so
			// Lesson<Tutorial4b2>(w, 6) creates Step0 to Step5.
			T lesson = Make<T>(walkthrough.gameObject, typeof(T).Name);
			lesson.walkthrough = walkthrough;
			lesson.TutorialSteps = new GameObject[steps];
			for(int i = 0; i < steps; i++)
				lesson.TutorialSteps[i] = Child(lesson.gameObject, "Step" + i, false);
			return lesson;
		}

		static void BuildEffects(GameObject root, HudManager hud)
		{
			CloudManager clouds = Make<CloudManager>(root, "CloudManager");
			// One cloud prefab, loaded from the Resources entry made in RegisterAssets.
			clouds.prefabs = new[] { (GameObject)Resources.Load("Prefabs/Cloud") };

			ConfetteSpawner confetti = Make<ConfetteSpawner>(root, "ConfetteSpawner");
			confetti.NodePrefab = (GameObject)Resources.Load("Prefabs/ConfettiPiece");
			confetti.CubeSprites = new[] { new Sprite("cube0"), new Sprite("cube1") };
			confetti.StraightSprites = new[] { new Sprite("strip0") };

			// A confetti piece: placed, then ForceAwake once; StartAnimation sets off its fly-out.
			Confetti piece = Make<Confetti>(root, "Confetti");
			piece.transform.position = new Vector3(3, 4, 0);
			piece.ForceAwake();

			Make<BlurControl>(root, "BlurControl").gameObject.AddComponent<SpriteRenderer>();

			Button goalIcon = MakeButton(root, "ButtonGoalIcon");
			// The icon button copies whether the HUD's goal button is interactable.
			goalIcon.gameObject.AddComponent<CopyButtonIteractionable>().target = hud.ButtonGoal;
		}
	}
}
