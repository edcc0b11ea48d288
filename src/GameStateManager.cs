/*
 * Gives multi-step undo by saving the board, deck cards, coins, score, turn and power-up counts
 * into GameState snapshots. AddState pushes the previous current snapshot onto a bounded history
 * and makes a fresh one current. OverrideCurrent and OverrideCurrentPowerup patch the current
 * snapshot later. UndoState pops the newest history entry, writes it back into the board, deck
 * slots, stats, power-ups and coins, and makes it current again. The static UndoSaveCard and
 * UndoDrawCard flags are stored in each snapshot; undo acts on them before swapping in the
 * restored values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Board arrays are indexed [column, row]. Tile and deck types are TILE_TYPE values stored as ints.
/// The three coin lists run in parallel: entry i of each describes one coin.
/// </summary>
public class GameState {
	
	public int cols;
	public int rows;

	public int[,] boardCountdown;
	public bool[,] boardFires;
	public bool[,] boardUFOs;

	public int[,] boardTypes;
	public int[,] boardLevels;

	public int DeckNormalType;
	public int DeckNormalLevel;
	public int DeckParkingType;
	public int DeckParkingLevel;

	public int DeckParkingExtraType;
	public int DeckParkingExtraLevel;

	public List<Point> CoinLocations = new List<Point>();
	public List<int> CoinKillTurns = new List<int>();
	public List<int> CoinUUIDs = new List<int>(); //to identify whether the coin should increase money or not if erased two times during in move (bug sync when erase)
	/// <summary>
	/// -1 until AddState copies the spawner's values in.
	/// </summary>
	public int CoinSpawnTurn = -1;
	public int CoinUUID = -1;

	public int Score;
	public int PowerupScores;
	public int Turn;

	/// <summary>
	/// Both writers size this at 4, one entry per power-up slot index.
	/// </summary>
	public int[] PowerUpCounts;
	public bool UndoSaveCard;
	public bool UndoDrawCard = false;

	public int SelectedPowerUpIndex;

	//position of the current card if moved
	public Vector3 CurrentCardPosition = Vector3.zero;

	//for restoring power up rewards
	public PowerUpRewardManagerState _PowerUpRewardManagerState;
}

public class GameStateManager {

	//state flags handled here
	//for ATK save
	public static bool UndoSaveCard = true;
	//for allow undo at end of game
	public static bool UndoDrawCard = false;

	/// <summary>
	/// Oldest first; undo takes the last entry.
	/// </summary>
	public static List<GameState> previousStates = new List<GameState>();

	//context of the state of this turn before done
	public static GameState currentState = null;

	public static void Reset()
	{
		previousStates.Clear();
		currentState = null;
	}

	//[after android save&exit] clear undo history, set selection to normal, set selection state, set normal tile state
	public static void ClearPreviousStates()
	{
		previousStates.Clear();
		currentState = null;
		// Same clearing as Reset, but it also refreshes the undo button.
		UndoButton.Instance.UpdateRenderer();
	}

	//[after placing landmark] clear undo history, current state remains the same
	public static void ClearPreviousStates_PlacingLandmark()
	{
		// Keeps currentState, so the next AddState pushes it as the only history entry.
		previousStates.Clear();
		UndoButton.Instance.UpdateRenderer();
	}

	//this method is called when the result of the currentstate is calculated 
	//	[deck is drawn, powerup become active]
	public static void OverrideCurrentPowerup()
	{
		if(currentState != null)
		{
			// Only the power-up counts are refreshed; the rest of the snapshot stays as first
			// captured.
			currentState.PowerUpCounts = new int[4];
			for(int i = 0;i < PowerUpSlot.Slots.Count; i++)
			{
				currentState.PowerUpCounts[i] = PowerUpSlot.Slots[i].RemainingPowerUps;
			}
		}
	}

	public static void OverrideCurrent()
	{
		if(currentState != null)
		{
			// Refreshes selection, deck cards and current card position; board, coins and stats
			// stay as first captured.
			currentState.SelectedPowerUpIndex = PowerUpSlot.GetSelectionIndex();

			currentState.DeckNormalLevel = DeckSlot.DeckSlotNormal.TileLevel;
			currentState.DeckNormalType = (int)DeckSlot.DeckSlotNormal.TileType;
			
			currentState.DeckParkingLevel = DeckSlot.DeckSlotParking.TileLevel;
			currentState.DeckParkingType = (int)DeckSlot.DeckSlotParking.TileType;
			
			currentState.DeckParkingExtraLevel = DeckSlot.DeckSlotParkingExtra.TileLevel;
			currentState.DeckParkingExtraType = (int)DeckSlot.DeckSlotParkingExtra.TileType;

			currentState.CurrentCardPosition = DeckSlot.DeckSlotNormal.transform.position;
		}
	}

	public static void AddState()
	{
		GameState gameState = new GameState();

		Board board = Board.Instance;

		int cols = board.Cols;
		int rows = board.Rows;

		gameState.cols = cols;
		gameState.rows = rows;

		gameState.boardCountdown = new int[cols, rows];
		gameState.boardFires = new bool[cols, rows];
		gameState.boardUFOs = new bool[cols, rows];

		gameState.boardTypes = new int[cols, rows];
		gameState.boardLevels = new int[cols, rows];

		// Every slot is copied into [i, j], with i as the column.
		for(int i = 0;i < cols;i++)
		{
			for(int j = 0;j < rows;j++)
			{
				BoardSlot boardSlot = board.GetBoardSlot(new Point(i, j));
				gameState.boardCountdown[i, j] = boardSlot.CooldownTurn;
				gameState.boardFires[i, j] = boardSlot.IsFire;
				gameState.boardUFOs[i, j] = boardSlot.IsUFO;
				gameState.boardTypes[i, j] = (int) boardSlot.TileType;
				gameState.boardLevels[i, j] = boardSlot.TileLevel;
			}
		}

		gameState.UndoSaveCard = UndoSaveCard;
		gameState.UndoDrawCard = UndoDrawCard;
		
		gameState.DeckNormalLevel = DeckSlot.DeckSlotNormal.TileLevel;
		gameState.DeckNormalType = (int)DeckSlot.DeckSlotNormal.TileType;
		
		gameState.DeckParkingLevel = DeckSlot.DeckSlotParking.TileLevel;
		gameState.DeckParkingType = (int)DeckSlot.DeckSlotParking.TileType;
		
		gameState.DeckParkingExtraLevel = DeckSlot.DeckSlotParkingExtra.TileLevel;
		gameState.DeckParkingExtraType = (int)DeckSlot.DeckSlotParkingExtra.TileType;

		foreach(CoinSpawner.CoinInfo cInfo in CoinSpawner.Instance.Actives)
		{
			gameState.CoinLocations.Add(cInfo.position);
			gameState.CoinKillTurns.Add(cInfo.killTurn);
			gameState.CoinUUIDs.Add(cInfo.UUID);
		}

		gameState.CoinSpawnTurn = CoinSpawner.Instance.NextCoinSpawnTurn;
		gameState.CoinUUID = CoinSpawner.UUID_COUNTER;

		gameState.Score = GameStat.Scores;
		gameState.PowerupScores = GameStat.PowerupScores;
		gameState.Turn = GameStat.Turns;

		gameState._PowerUpRewardManagerState = PowerUpRewardManager.Instance.Save();

		gameState.PowerUpCounts = new int[4];
		for(int i = 0;i < PowerUpSlot.Slots.Count; i++)
		{
			gameState.PowerUpCounts[i] = PowerUpSlot.Slots[i].RemainingPowerUps;
		}

		// After Reset there is no current state, so the first call pushes nothing.
		if(currentState != null)
		{
			previousStates.Add(currentState);
		}

		// At most one entry is added per call, so dropping the oldest once keeps the cap. E.g.
		// with a cap of 10 and 10 entries, the add makes 11 and entry 0 goes.
		if(previousStates.Count > MatchCitySettings.Instance.MaxTileHistory)
		{
			previousStates.RemoveAt(0);
		}
		
		currentState = gameState;
		UndoButton.Instance.UpdateRenderer();
	}

	public static void UndoState(GameManager gameManager)
	{
		if(previousStates.Count > 0)
		{
			QuestManager.Instance.undoUsed++;
			GameStat.UndoUsed++;
			SoundManager.Play(SoundManager.Instance.ClipUndo);
			
			Board board = gameManager.Board;
		
			// The state being undone is dropped. The newest history entry becomes current and is
			// removed from the list only after it is applied.
			currentState = previousStates[previousStates.Count - 1];

			int cols = currentState.cols;
			int rows = currentState.rows;

			for(int i = 0;i < cols;i++)
			{
				for(int j = 0;j < rows;j++)
				{
					BoardSlot boardSlot = board.GetBoardSlot(new Point(i, j));
					boardSlot.CooldownTurn = currentState.boardCountdown[i, j];
					boardSlot.IsFire = currentState.boardFires[i, j];
					boardSlot.IsUFO = currentState.boardUFOs[i, j];
					boardSlot.TileType = (TILE_TYPE) currentState.boardTypes[i, j];
					boardSlot.TileLevel =  currentState.boardLevels[i, j];
				}
			}

			// Both flags act with the values of the state being left, then take the restored
			// state's values.
			if(UndoSaveCard)
			{
				DeckSlot.SaveCurrentCardNormal();
			}
			
			UndoSaveCard = currentState.UndoSaveCard;
			
			if(UndoDrawCard)
			{
				DeckSlot.TryDrawCard(true); //undo draw card
			}

			UndoDrawCard = currentState.UndoDrawCard;

			DeckSlot.DeckSlotNormal.TileLevel = currentState.DeckNormalLevel;
			DeckSlot.DeckSlotNormal.TileType = (TILE_TYPE) currentState.DeckNormalType;

			DeckSlot.DeckSlotParking.TileLevel = currentState.DeckParkingLevel;
			DeckSlot.DeckSlotParking.TileType = (TILE_TYPE) currentState.DeckParkingType;

			DeckSlot.DeckSlotParkingExtra.TileLevel = currentState.DeckParkingExtraLevel;
			DeckSlot.DeckSlotParkingExtra.TileType = (TILE_TYPE) currentState.DeckParkingExtraType;

			DeckSlot.DeckSlotNormal.transform.position = currentState.CurrentCardPosition;

			GameStat.Scores = currentState.Score;
			GameStat.PowerupScores = currentState.PowerupScores;
			GameStat.Turns = currentState.Turn;

			PowerUpRewardManager.Instance.Load(currentState._PowerUpRewardManagerState);

			for(int i = 0;i < PowerUpSlot.Slots.Count; i++)
			{
				// A count that differs means a power-up was used since that state. Its use counter
				// steps back by one, however large the difference.
				if(PowerUpSlot.Slots[i].RemainingPowerUps != currentState.PowerUpCounts[i])
				{
					PowerUpSlot.Slots[i].UsedCounter--;
				}
				PowerUpSlot.Slots[i].RemainingPowerUps = currentState.PowerUpCounts[i];
			}

			// A shuffle index is never reselected: selection is cleared and the deck card redrawn.
			if(!PowerUpSlot.IsShuffleIndex(currentState.SelectedPowerUpIndex))
			{
				PowerUpSlot.SetSelectionIndex(currentState.SelectedPowerUpIndex);

				if(PowerUpSlot.CurrentSelection != null)
				{
					PowerUpSlot.CurrentSelection.ForceDeckRendererChange();
				}
				else
				{
					DeckSlot.DeckSlotNormal.UpdateRenderer();
				}
			}
			else
			{
				PowerUpSlot.SetSelectionIndex(-1);
				DeckSlot.DeckSlotNormal.UpdateRenderer();
			}
			
			// Coins are destroyed and respawned from the snapshot, and Spawn takes back money for
			// ids paid since then. Progress then runs once on the restored turn and spawn timer,
			// so it may remove or spawn coins. Progress does nothing when spawning is off.
			CoinSpawner.Instance.KillAll();

			for(int i = 0;i < currentState.CoinLocations.Count; i++)
			{
				CoinSpawner.Instance.Spawn(currentState.CoinLocations[i], currentState.CoinKillTurns[i], currentState.CoinUUIDs[i]);
			}
			CoinSpawner.Instance.NextCoinSpawnTurn = currentState.CoinSpawnTurn;
			// Restoring the counter lets later spawns reuse the ids handed out after this state.
			CoinSpawner.UUID_COUNTER = currentState.CoinUUID;
			CoinSpawner.Instance.Progress();

			// removed old current state from pervious state
			previousStates.RemoveAt(previousStates.Count - 1);
			UndoButton.Instance.UpdateRenderer();
		}
	}

}
