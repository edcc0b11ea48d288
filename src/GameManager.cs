/*
 * Sets up and drives one game scene. Awake loads saved stats and textures, then maps the selected
 * mode string to a game mode, a card draw type, a board size and a tutorial flag before
 * initializing the board. Start fills the board and deck for that mode, records the first undo
 * state, turns coin spawning on or off and starts the music. Update runs each frame: it ticks the
 * blitz timer, serves undo requests and starts the move logic when a board slot is selected.
 * Static helpers map tile types and levels to indices in lazily loaded sprite sheets.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {

	//Tile Sprite sheets
	public static Sprite[] NumSprites;
	public static Sprite[] TileSprites;

	public DeckSlot InitialDeckSlotSelection;
	public Board Board;

	public static GameManager Instance;

	public static bool IS_FULL_GAME = false;
	public static string GAME_NAME
	{
		get
		{
			return IS_FULL_GAME ? "Game" : "GameSimple";
		}
	}

	public HudManager hudManager;
	public TutorialWalkthrough tutorialWalkthrough;

	float heldLength;
	bool swapped;

	/// <summary>
	/// Number overlays apply only to com, res and ind tiles, and then only if
	/// TextureManager.ShowNum or the options panel setting is on.
	/// </summary>
	public static bool TestNumber(TILE_TYPE t)
	{
		if(
			t != TILE_TYPE.com &&
			t != TILE_TYPE.res &&
			t != TILE_TYPE.ind)
		{
			return false;	
		}

		if(TextureManager.ShowNum) return true;

		if(PanelOptions.IsNumbersEnable) return true;

		return false;
	}

	public static Sprite GetNumSprite(TILE_TYPE type, int level)
	{
		// Levels above 5 share the level 5 sprite.
		level = Mathf.Min(5, level);

		int index = GetTileIndex(type, level);

		// The sheet is loaded on first use and kept in the static field for later calls.
		if(NumSprites == null)
			NumSprites = Resources.LoadAll<Sprite>("Textures/numbers");

		index = Mathf.Clamp(index, 0, NumSprites.Length);

		return NumSprites[index];
	}

	/// <summary>
	/// Each type gets a block of six indices for levels 0 to 5. Com and any other type start at 0,
	/// res at 6 and ind at 12; e.g. ind level 3 gives 2 * 6 + 3 = 15.
	/// </summary>
	public static int GetTileIndex(TILE_TYPE type, int level)
	{
		level = Mathf.Min(5, level);

		int rawIndex = 0;
		if(type == TILE_TYPE.res) rawIndex = 1;
		if(type == TILE_TYPE.ind) rawIndex = 2;

		return rawIndex * 6 + level;
	}

	public static Sprite GetTileSprite(int index)
	{
		// Loaded on the first call and reused from the static array afterwards.
		if(TileSprites == null)
			TileSprites = Resources.LoadAll<Sprite>("Textures/tiles");
		
		return TileSprites[index];
	}

	void Awake () {

		Instance = this;

		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		ShareManager.ISFullGame = IS_FULL_GAME;

		GameStat.Load();
		GameStat.GameOver = false;
		
		TextureManager.LoadTextures();

		MainMenu.AutoSelectModeOnce = false;

		GameLogic.Reset();

		// Cleared first, so only PocketGamer and Arcade below turn arcade behaviour on.
		MatchCitySettings.IsArcade = false;

		// An empty mode falls back to Normal, so the Normal branch of the chain below is taken.
		if(MainMenu.SelectedMode.Equals(string.Empty))
		{
			MainMenu.SelectedMode = "Normal";
			Debug.Log("Start Default mode");
		}

		if(MainMenu.SelectedMode.Equals("Normal"))
		{
			// This runs only for Normal, and before the chain below reads the mode.
			LevelUnlocksManager.TryAutoTutorial();
		}

		if(MainMenu.SelectedMode.Equals("TutorialOld"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			// Each tutorial mode uses easy draws and its own walkthrough, and its board size
			// matches the HUD layout it loads.
			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorialLegacy;

			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("Tutorial"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorialNew;

			Board.Cols = Board.Rows = 6;
			hudManager.Load6x6Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("TutorialA1"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorial4a1;

			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("TutorialB1"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorial4b1;

			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("TutorialB2"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorial4b2;

			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("TutorialB3"))
		{
			GameLogic.currentGameMode = GameModes.TUTORIAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

			tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorial4b3;

			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			MatchCitySettings.IsTutorial = true;
		}
		else if(MainMenu.SelectedMode.Equals("TutorialB4"))
		{
			// If this step's coins were already earned, the tutorial is skipped and a normal 5x5
			// game starts instead. The mode is rewritten to Normal so Start also takes the normal
			// path.
			if(Tutorial4b4.AlreadyEarnedCoins())
			{
				MainMenu.SelectedMode = "Normal";
				GameLogic.currentGameMode = GameModes.NORMAL;
				DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;	
				
				Board.Cols = Board.Rows = 5;
				hudManager.Load5x5Board();
				
				MatchCitySettings.IsTutorial = false;
			}
			else
			{
				GameLogic.currentGameMode = GameModes.TUTORIAL;
				DeckSlot.DrawType = DeckSlot.DRAW_TYPE.EASY;	

				tutorialWalkthrough.tutorialCurrent = tutorialWalkthrough.tutorial4b4;

				Board.Cols = Board.Rows = 5;
				hudManager.Load5x5Board();
				MatchCitySettings.IsTutorial = true;
			}
		}
		else if(MainMenu.SelectedMode.Equals("PocketGamer"))
		{
			GameLogic.currentGameMode = GameModes.POCKETGAMER;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.POCKET_GAMER;	
			
			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();

			MatchCitySettings.IsTutorial = false;
			MatchCitySettings.IsArcade = true;
		}
		else if(MainMenu.SelectedMode.Equals("Blitz"))
		{
			GameLogic.currentGameMode = GameModes.BLITZ;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.HARD;	
			
			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			
			MatchCitySettings.IsTutorial = false;
		}
		else if(MainMenu.SelectedMode.Equals("Normal"))
		{
			GameLogic.currentGameMode = GameModes.NORMAL;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;	
			
			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			
			MatchCitySettings.IsTutorial = false;
		}
		else if(MainMenu.SelectedMode.Equals("Zen"))
		{
			GameLogic.currentGameMode = GameModes.ZEN;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;	
			
			Board.Cols = Board.Rows = 6;
			hudManager.Load6x6Board();
			
			MatchCitySettings.IsTutorial = false;
		}
		else if(MainMenu.SelectedMode.Equals("Arcade"))
		{
			GameLogic.currentGameMode = GameModes.ARCADE;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;	
			
			Board.Cols = Board.Rows = 6;
			hudManager.Load6x6Board();

			MatchCitySettings.IsTutorial = false;
			MatchCitySettings.IsArcade = true;
		}
		else if(MainMenu.SelectedMode.Equals("QuickTap"))
		{
			// QuickTap reuses the BLITZ game mode, so Update runs the blitz timer for it, but it
			// draws random cards and is not arcade.
			GameLogic.currentGameMode = GameModes.BLITZ;
			DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;	
			
			Board.Cols = Board.Rows = 5;
			hudManager.Load5x5Board();
			
			MatchCitySettings.IsTutorial = false;
			MatchCitySettings.IsArcade = false;
		}

		// Must follow the mode chain, which sets Cols and Rows.
		Board.Initialize();

		StartCoroutine(PostInstallEvent.LogLogin());

		NewCityStorePanelDisasters.LoadDisasters();
	}

	void Start()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToPortrait = true;

		Screen.orientation = ScreenOrientation.AutoRotation;

		GameStat.NumberOfGamesStarted++;
		MixPanelHelper.TimeInGame = 0;
		MixPanelHelper.TrackGameStarted();

		ResetDefault();

		GameStat.LoadLevel();
		
		CoinSpawner.EnableSpawning = true;
		// Coins spawn only from level 3 up, and never in tutorials (turned off again below).
		if(GameStat.Levels < 3) CoinSpawner.EnableSpawning = false;

		if(MatchCitySettings.IsTutorial)
		{
			CoinSpawner.EnableSpawning = false;

			//pre-populate first 3 cards and register information in deckslot
			if(MainMenu.SelectedMode.Equals("TutorialOld"))
			{
				Board.PrepopulateOldTutorialBoard();
				DeckSlot.LoadOldTutorialDeck();
			}
			else if(MainMenu.SelectedMode.Equals("Tutorial"))
			{
				Board.PrepopulateNewTutorialBoard();
				DeckSlot.LoadNewTutorialDeck();
			}
			else if(MainMenu.SelectedMode.Equals("TutorialA1"))
			{
				// TutorialA1 loads the same board and deck as TutorialB1.
				Board.PrepopulateTutorialBoardB1();
				DeckSlot.LoadTutorialDeckB1();
			}
			else if(MainMenu.SelectedMode.Equals("TutorialB1"))
			{
				Board.PrepopulateTutorialBoardB1();
				DeckSlot.LoadTutorialDeckB1();
			}
			else if(MainMenu.SelectedMode.Equals("TutorialB2"))
			{
				Board.PrepopulateTutorialBoardB2();
				DeckSlot.LoadTutorialDeckB2();
			}
			else if(MainMenu.SelectedMode.Equals("TutorialB3"))
			{
				Board.PrepopulateTutorialBoardB3();
				DeckSlot.LoadTutorialDeckB3();
			}
			else if(MainMenu.SelectedMode.Equals("TutorialB4"))
			{
				Board.PrepopulateTutorialBoardB4();
				DeckSlot.LoadTutorialDeckB4();
			}

			TutorialWalkthrough.Instance.StartTutorial();
			GameStat.UsePowerUpChance = 100;

			MixPanelHelper.TrackTutorialStarted();

			HudManager.Instance.HideExtraUI();

			if(MainMenu.GetCompletedTutorial())
			{
				HudManager.Instance.ShowOptionButton();
			}
		}
		else
		{
			//zen mode starts with an empty board
			if(GameLogic.currentGameMode != GameModes.ZEN)
			{
				Board.PrepopulateRandomBoard();	
			}

			foreach(DeckSlot deckSlot in DeckSlot.Slots)
			{
				deckSlot.Unlocked = true;
			}
			
			foreach(PowerUpSlot powerupSlot in PowerUpSlot.Slots)
			{
				powerupSlot.Unlocked = true;
			}

			// Outside tutorials every deck and power-up slot opens except the extra parking slot.
			DeckSlot.DeckSlotParkingExtra.Unlocked = false;

			InputManager.SetEnabledAllInput(true, true);

			GameStat.UsePowerUpChance = 100;

			HudManager.Instance.ShowExtraUI();

			ADS.Instance.LoadInterstitials();
			PopUps.TryShowPowerupTips();
		}

		//spawn a card as needed
		DeckSlot.TryDrawCard(false);
		DeckSlot.DeckSlotNormal.Unlocked = true;
		
		// The first snapshot becomes the current state only. Undo has something to return to once
		// the next AddState pushes it into history.
		GameStateManager.AddState();

		BoardSlot.CurrentSelection = null;
		GameLogic.MoveCurrentCard();

		EveryplayHelper.StartRecording();

		ADS.Instance.LoadRewardedVideos();

		SoundManager.JunkBox.Clear();
		// Whether the total number of games played is even or odd decides which of the two game
		// tracks plays first.
		if(GameStat.GetGamePlayedTotal() % 2 == 0)
		{
			SoundManager.JunkBox.Add(SoundManager.Instance.BGM_GAME_1);
			SoundManager.JunkBox.Add(SoundManager.Instance.BGM_GAME_2);
		} 
		else 
		{
			SoundManager.JunkBox.Add(SoundManager.Instance.BGM_GAME_2);
			SoundManager.JunkBox.Add(SoundManager.Instance.BGM_GAME_1);
		}
		SoundManager.PlayJunkBox();

		GameLogic.CheckLandmark();
		
		// Input is enabled here only outside tutorials.
		if(!MatchCitySettings.IsTutorial)
		{
			InputManager.SetEnabledAllInput(true, true);
		}

		//make sure current visual is correctly set during retry (might be wronggly set since not everything is done in awake)
		TileManager.UpdateRenderer();

		//load interstitial after entering game
		ADS.Instance.LoadInterstitials();

		// Experience and level as they stood when this game began, for the game over menu.
		GameOverMenu.ShowExp = GameStat.Exp;
		GameOverMenu.ShowLevel = GameStat.Levels;
	}

	void Update () {

		ShareManager.NumToShare = GameStat.Scores;

		//turn off parking space if not fully unlocked
		if(DeckSlot.DeckSlotParking != null && LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.UI_ParkingSpace) == false)
		{
			// Checked every frame, so the parking slot stays hidden while the feature is locked.
			DeckSlot.DeckSlotParking.gameObject.SetActive(false);
		}

		// The blitz clock runs only while the game is live and input is enabled, so it pauses
		// whenever input is disabled. At zero it is pinned to 0 and the game is marked over.
		if(GameLogic.currentGameMode == GameModes.BLITZ && !GameStat.GameOver && !InputManager.ShouldDisableInput())
		{
			GameStat.BlitzTimeRemaining -= Time.deltaTime;
			if(GameStat.BlitzTimeRemaining <= 0)
			{
				GameStat.BlitzTimeRemaining = 0;
				GameLogic.MarkGameOver();
			}
		}

		// The K key ends the game at once.
		if(Input.GetKeyDown(KeyCode.K))
		{
			GameLogic.MarkGameOver();
		}

		// Undo is handled before the move check below in the same frame.
		if(UndoButton.RequestUndo)
		{
			Undo();

			GameLogic.CheckLandmark();
		}

		// A move coroutine starts on any frame with a selected slot and no animation running.
		if(BoardSlot.CurrentSelection != null && !GameLogic.InAnimation())
		{
			StartCoroutine(GameLogic.MainLogic());

			GameLogic.CheckLandmark();
		}

		if(MatchCitySettings.IsTutorial)
		{
			tutorialWalkthrough.tutorialCurrent.ActiveUpdate();
		}

		TileManager.UpdateRenderer();
	}
	
	/// <summary>
	/// Restores the newest saved state, then clears the request so the undo runs once, then
	/// rechecks power-up rewards against the restored values.
	/// </summary>
	private void Undo()
	{
		GameStateManager.UndoState(this);
		UndoButton.RequestUndo = false;

		PowerUpRewardManager.Check();
	}

	/// <summary>
	/// Static reset of stats, deck slots, power-up slots and undo history.
	/// </summary>
	public static void Clear()
	{
		GameStat.Reset();
		DeckSlot.Clear();
		PowerUpSlot.Clear();
		GameStateManager.Reset();
	}

	/// <summary>
	/// Needs Instance, set in Awake. Returns deck selection to the initial slot, clears board and
	/// power-up selection, then resets stats and the board.
	/// </summary>
	public static void ResetDefault()
	{
		//Hook back up selection
		DeckSlot.CurrentSelection = Instance.InitialDeckSlotSelection;
		BoardSlot.CurrentSelection = null;
		PowerUpSlot.CurrentSelection = null;
		
		GameStat.Reset();

		Instance.Board.Reset();
	}

}
