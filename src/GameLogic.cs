using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rules of a move. A tap on an empty slot places the normal card there; three or more equal
/// building tiles that touch (up, down, left, right) then merge into the tapped slot one level
/// higher, and again while the new tile matches. A selected power-up is used on the tapped slot
/// instead. Only these moves score: 10 x group size x 2^new level for each merge.
/// </summary>
public static class GameLogic
{
	public static GameModes currentGameMode = GameModes.NORMAL;

	/// <summary>
	/// The pause between the merges of a chain, so each step can be seen.
	/// </summary>
	const float ChainDelay = 0.1f;

	static bool inAnimation;
	static bool videoOffered;
	static string landmarkName = "";

	/// <summary>
	/// For a new game: no move running, the watch-video offer available again, no landmark placed.
	/// </summary>
	public static void Reset()
	{
		inAnimation = false;
		videoOffered = false;
		landmarkName = "";
	}

	/// <summary>
	/// True while a move is running (a chain of merges takes a few frames).
	/// </summary>
	public static bool InAnimation()
	{
		return inAnimation;
	}

	#region MATCHING
	/// <summary>
	/// The tiles equal to the start tile that it reaches through equal neighbours, itself
	/// included. Empty for a slot without a building.
	/// </summary>
	static List<BoardSlot> GetGroup(BoardSlot start)
	{
		List<BoardSlot> group = new List<BoardSlot>();
		if(!BoardSlot.IsBuilding(start.TileType))
		{
			return group;
		}
		group.Add(start);
		for(int i = 0; i < group.Count; i++)
		{
			foreach(BoardSlot neighbour in Board.Instance.GetMatchingSlotsAdjacent(group[i]))
			{
				if(!group.Contains(neighbour))
				{
					group.Add(neighbour);
				}
			}
		}
		return group;
	}

	/// <summary>
	/// How big the group at an empty slot would be if it held that tile. The slot is left as it
	/// was.
	/// </summary>
	static int GroupSizeWith(BoardSlot slot, TILE_TYPE type, int level)
	{
		TILE_TYPE oldType = slot.TileType;
		int oldLevel = slot.TileLevel;
		slot.TileType = type;
		slot.TileLevel = level;
		int size = GetGroup(slot).Count;
		slot.TileType = oldType;
		slot.TileLevel = oldLevel;
		return size;
	}

	/// <summary>
	/// The tile a star becomes on an empty slot: of the tiles around it that would make a group of
	/// three or more, the highest level, then the biggest group. False when none would.
	/// </summary>
	static bool GetStarTile(BoardSlot slot, out TILE_TYPE type, out int level)
	{
		type = TILE_TYPE.none;
		level = -1;
		int bestSize = 0;
		foreach(BoardSlot neighbour in Board.Instance.GetAdjacentFilledSlots(slot))
		{
			if(!BoardSlot.IsBuilding(neighbour.TileType))
			{
				continue;
			}
			int size = GroupSizeWith(slot, neighbour.TileType, neighbour.TileLevel);
			if(size < 3)
			{
				continue;
			}
			if(neighbour.TileLevel > level || (neighbour.TileLevel == level && size > bestSize))
			{
				type = neighbour.TileType;
				level = neighbour.TileLevel;
				bestSize = size;
			}
		}
		return bestSize > 0;
	}

	/// <summary>
	/// One merge at the slot: a group of three or more becomes one tile a level higher there, the
	/// others are emptied. Returns the group size, 0 when there was no merge.
	/// </summary>
	static int MergeAt(BoardSlot slot)
	{
		List<BoardSlot> group = GetGroup(slot);
		if(group.Count < 3)
		{
			return 0;
		}
		foreach(BoardSlot other in group)
		{
			if(other != slot)
			{
				other.Reset();
			}
		}
		slot.TileLevel++;
		return group.Count;
	}

	/// <summary>
	/// Merges at BoardSlot.CurrentSelection until the tile there matches no more. Returns the size
	/// of each merge in order (the n-th made level start + n); the board setup ignores it, so only
	/// moves score.
	/// </summary>
	public static List<int> MatchBoard()
	{
		List<int> merges = new List<int>();
		BoardSlot slot = BoardSlot.CurrentSelection;
		if(slot == null)
		{
			return merges;
		}
		int size;
		while((size = MergeAt(slot)) > 0)
		{
			merges.Add(size);
		}
		return merges;
	}
	#endregion

	#region QUERIES
	/// <summary>
	/// Empty slots that can be built on (not under an arcade cover).
	/// </summary>
	public static List<BoardSlot> GetEmptyBoardSlots()
	{
		List<BoardSlot> result = new List<BoardSlot>();
		Board board = Board.Instance;
		for(int x = 0; x < board.Cols; x++)
		{
			for(int y = 0; y < board.Rows; y++)
			{
				BoardSlot slot = board.GetBoardSlot(new Point(x, y));
				if(slot.IsEmpty() && !slot.IsArcadeCover())
				{
					result.Add(slot);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Empty slots where that tile would make a match of three or more, column by column.
	/// </summary>
	public static List<BoardSlot> GetLegitTutorialSlot(TILE_TYPE type, int level)
	{
		List<BoardSlot> result = new List<BoardSlot>();
		if(!BoardSlot.IsBuilding(type))
		{
			return result;
		}
		foreach(BoardSlot slot in GetEmptyBoardSlots())
		{
			if(GroupSizeWith(slot, type, level) >= 3)
			{
				result.Add(slot);
			}
		}
		return result;
	}

	/// <summary>
	/// Empty slots where a star would make a match.
	/// </summary>
	public static List<BoardSlot> GetAllGoodEmpty()
	{
		List<BoardSlot> result = new List<BoardSlot>();
		foreach(BoardSlot slot in GetEmptyBoardSlots())
		{
			TILE_TYPE type;
			int level;
			if(GetStarTile(slot, out type, out level))
			{
				result.Add(slot);
			}
		}
		return result;
	}

	/// <summary>
	/// The name of the landmark placed this game, or "none".
	/// </summary>
	public static string GetLandmarkName()
	{
		return string.IsNullOrEmpty(landmarkName) ? "none" : landmarkName;
	}
	#endregion

	#region CARDS
	/// <summary>
	/// The normal card hovers over the selected slot, or goes back to its place when there is
	/// none. The undo snapshot of this turn keeps where it is and the power-up selection.
	/// </summary>
	public static void MoveCurrentCard()
	{
		if(DeckSlot.DeckSlotNormal == null)
		{
			return;
		}
		DeckSlot.DeckSlotNormal.SetPosition(BoardSlot.CurrentSelection);
		if(!inAnimation)
		{
			GameStateManager.OverrideCurrent();
		}
	}

	/// <summary>
	/// A landmark bought in the store and not placed yet comes onto the normal card; the card it
	/// covers goes back in front of the deck. Undo cannot go back past its arrival (the cards
	/// before it are gone from the deck's order), only the landmark's own placement can be undone.
	/// Not during a move: the move calls it when done.
	/// </summary>
	public static void CheckLandmark()
	{
		DeckSlot normal = DeckSlot.DeckSlotNormal;
		if(inAnimation || normal == null || NewCityStore.PendingLandmark < 0 || normal.TileType == TILE_TYPE.landmark)
		{
			return;
		}
		DeckSlot.SaveCurrentCardNormal();
		normal.TileType = TILE_TYPE.landmark;
		normal.TileLevel = NewCityStore.PendingLandmark;
		normal.UpdateRenderer();
		// The card on hand is part of this turn's snapshot, so undo of its placement brings the
		// landmark back too.
		GameStateManager.ClearPreviousStates_PlacingLandmark();
		GameStateManager.OverrideCurrent();
	}
	#endregion

	#region MOVE
	/// <summary>
	/// One move at the tapped slot (BoardSlot.CurrentSelection, which it clears).
	/// </summary>
	public static IEnumerator MainLogic()
	{
		BoardSlot slot = BoardSlot.CurrentSelection;
		BoardSlot.CurrentSelection = null;
		if(slot == null || inAnimation || GameStat.GameOver)
		{
			yield break;
		}

		// A lesson that asks for one slot ignores taps elsewhere.
		Point required = MatchCitySettings.IsTutorial ? TutorialWalkthrough.Instance.RequiredSpot : null;
		if(required != null && (required.x != slot.xPos || required.y != slot.yPos))
		{
			yield break;
		}

		DeckSlot normal = DeckSlot.DeckSlotNormal;
		PowerUpSlot power = PowerUpSlot.CurrentSelection;
		if(power != null && !CanUse(power.Type, slot))
		{
			PopUps.ShowPowerupWarningPopup(slot.transform.position);
			yield break;
		}
		if(power == null && (!slot.IsEmpty() || slot.IsArcadeCover()))
		{
			PopUps.ShowMoveableWarningPopup(slot.transform.position);
			yield break;
		}
		if(power == null && normal.TileType == TILE_TYPE.none)
		{
			yield break;
		}

		// A power-up is spent by its use, so the selection ends here. The turn's snapshot then
		// takes the cards as they are now and no selection: undo of this move brings back exactly
		// these, whoever recorded the snapshot.
		PowerUpSlot.CurrentSelection = null;
		GameStateManager.OverrideCurrent();
		inAnimation = true;

		bool merge = true;
		bool placedLandmark = false;
		// What undo of this move must do with the cards (see GameStateManager.UndoState).
		bool undoSaveCard = false;
		bool undoDrawCard = false;

		if(power != null)
		{
			if(power.Type == POWER_UP_TYPE.POWER_UP_STAR)
			{
				TILE_TYPE type;
				int level;
				GetStarTile(slot, out type, out level);
				slot.TileType = type;
				slot.TileLevel = level;
				SoundManager.Play(SoundManager.Instance.ClipClickDown);
			}
			else if(power.Type == POWER_UP_TYPE.POWER_UP_CRANE)
			{
				// The card on hand goes back in front of the deck; undo takes it back out.
				undoDrawCard = DeckSlot.SaveCurrentCardNormal();
				normal.TileType = slot.TileType;
				normal.TileLevel = slot.TileLevel;
				slot.Reset();
				merge = false;
				SoundManager.Play(SoundManager.Instance.ClipClickUp);
			}
			else
			{
				slot.Reset();
				merge = false;
				SoundManager.Play(SoundManager.Instance.ClipTrash);
			}

			power.RemainingPowerUps--;
			power.UsedCounter++;
			power.ForceDeckRendererChange();
		}
		else
		{
			slot.TileType = normal.TileType;
			slot.TileLevel = normal.TileLevel;
			normal.TileType = TILE_TYPE.none;
			normal.TileLevel = 0;
			DeckSlot.TryDrawCard(false);
			// Undo puts the drawn card back in front of the deck.
			undoSaveCard = true;
			SoundManager.Play(SoundManager.Instance.ClipClickDown);

			if(slot.TileType == TILE_TYPE.landmark)
			{
				placedLandmark = true;
				merge = false;
				Sprite[] sprites = NewCityStore.LandmarkSprites;
				landmarkName = sprites != null && slot.TileLevel >= 0 && slot.TileLevel < sprites.Length ? sprites[slot.TileLevel].name : "landmark " + slot.TileLevel;
				NewCityStore.PendingLandmark = -1;
				GameStateManager.ClearPreviousStates_PlacingLandmark();
			}
		}
		slot.UpdateRendering();

		// The tile lands in the next frame; a lesson moves on after that, not in the frame of the
		// tap (Tutorial4b1 step 5 waits for a fresh press).
		yield return null;

		List<int> merges = new List<int>();
		int startLevel = slot.TileLevel;
		while(merge)
		{
			int size = MergeAt(slot);
			if(size == 0)
			{
				break;
			}
			merges.Add(size);
			slot.UpdateRendering();
			SoundManager.Play(SoundManager.Instance.ClipCombine);
			if(GetGroup(slot).Count < 3)
			{
				break;
			}
			yield return new WaitForSeconds(ChainDelay);
		}

		int gained = 0;
		int newLevel = startLevel;
		foreach(int size in merges)
		{
			newLevel++;
			gained += 10 * size * (1 << newLevel);
			if(newLevel == 2) GameStat.MadeLevel2Match++;
			if(newLevel == 3) GameStat.MadeLevel3Match++;
			if(newLevel == 4) GameStat.MadeLevel4Match++;
			if(newLevel >= 5) GameStat.MadeLevel5Match++;
		}
		GameStat.Scores += gained;
		GameStat.PowerupScores += gained;
		GameStat.NumberOfMatches += merges.Count;
		GameStat.Turns++;
		MixPanelHelper.GetTotalTurns(1);

		CoinSpawner.Instance.Progress();
		PowerUpRewardManager.Check();

		GameStateManager.UndoSaveCard = undoSaveCard;
		GameStateManager.UndoDrawCard = undoDrawCard;
		GameStateManager.AddState();
		inAnimation = false;

		MoveCurrentCard();
		CheckLandmark();
		MixPanelHelper.TrackTutorialTurnStarted();

		if(required != null)
		{
			TutorialWalkthrough.Instance.Progress();
		}

		if(Board.Instance.GetEmptySlotCount() == 0)
		{
			if(!videoOffered)
			{
				videoOffered = true;
				PopUps.ShowWatchVideoPopup();
			}
			else
			{
				MarkGameOver();
			}
		}
	}

	/// <summary>
	/// Star: an empty slot where it makes a match. Crane: a building tile, while the card on hand
	/// is not a landmark (that must be placed first). Bulldozer: anything standing on the slot.
	/// </summary>
	static bool CanUse(POWER_UP_TYPE type, BoardSlot slot)
	{
		if(type == POWER_UP_TYPE.POWER_UP_STAR)
		{
			TILE_TYPE tile;
			int level;
			return slot.IsEmpty() && !slot.IsArcadeCover() && GetStarTile(slot, out tile, out level);
		}
		if(type == POWER_UP_TYPE.POWER_UP_CRANE)
		{
			return BoardSlot.IsBuilding(slot.TileType) && DeckSlot.DeckSlotNormal.TileType != TILE_TYPE.landmark;
		}
		if(type == POWER_UP_TYPE.POWER_UP_BULLDOZER)
		{
			return !slot.IsEmpty();
		}
		return false;
	}

	/// <summary>
	/// Ends the game once: the score goes to analytics and the leaderboard, a tenth of it to
	/// experience (with level-ups), then the game-over screen.
	/// </summary>
	public static void MarkGameOver()
	{
		if(GameStat.GameOver)
		{
			return;
		}
		GameStat.GameOver = true;
		GameStat.GameCompleted = true;
		GameStat.ActiveGame = false;
		InputManager.SetEnabledAllInput(false);

		SoundManager.Play(SoundManager.Instance.ClipGameOver);
		MixPanelHelper.TrackGameComplete();
		CrossLeaderboard.ReportScore();

		// Saved before each event: analytics reads the level back from PlayerPrefs.
		GameStat.Exp += GameStat.Scores / 10;
		GameStat.SaveLevel();
		while(GameStat.Exp >= GameStat.CalculateRequireExpForLevel(GameStat.Levels + 1))
		{
			GameStat.Exp -= GameStat.CalculateRequireExpForLevel(GameStat.Levels + 1);
			GameStat.Levels++;
			GameStat.SaveLevel();
			MixPanelHelper.TrackLevelUp();
		}

		GameOverMenu.Instance.Show();
		if(!MatchCitySettings.IsTutorial)
		{
			ADS.Instance.ShowInterstitial();
		}
	}
	#endregion
}
