using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A power-up button above the board. Star, crane and bulldozer are selected and then used by the
/// next tap on the board (GameLogic.MainLogic); shuffle acts at once. What is left of each is kept
/// in PlayerPrefs across games.
/// </summary>
public class PowerUpSlot : MonoBehaviour
{
	public POWER_UP_TYPE Type;

	/// <summary>
	/// In wake order; undo snapshots keep the counts by this index, so four at most.
	/// </summary>
	public static List<PowerUpSlot> Slots = new List<PowerUpSlot>();

	/// <summary>
	/// The power-up the next board tap will use, or null.
	/// </summary>
	public static PowerUpSlot CurrentSelection;

	/// <summary>
	/// Uses in this game; undo takes them back.
	/// </summary>
	public int UsedCounter;

	static readonly Color lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool unlocked;

	void Awake()
	{
		Slots.Add(this);
		UpdateRenderer();
	}

	void OnDestroy()
	{
		Slots.Remove(this);
		if(CurrentSelection == this)
		{
			CurrentSelection = null;
		}
	}

	static string CountKey(POWER_UP_TYPE type)
	{
		return "_powerup_count_" + type;
	}

	public int RemainingPowerUps
	{
		get { return PlayerPrefs.GetInt(CountKey(Type), 2); }
		set { PlayerPrefs.SetInt(CountKey(Type), value); }
	}

	public static int GetRemainingPowerUps(POWER_UP_TYPE type)
	{
		return PlayerPrefs.GetInt(CountKey(type), 2);
	}

	public bool Unlocked
	{
		get { return unlocked; }
		set
		{
			unlocked = value;
			UpdateRenderer();
		}
	}

	void UpdateRenderer()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer != null)
		{
			spriteRenderer.color = unlocked ? Color.white : lockedColor;
		}
	}

	UNLOCK_FEATURES Feature()
	{
		if(Type == POWER_UP_TYPE.POWER_UP_CRANE) return UNLOCK_FEATURES.PowerUp_Crane;
		if(Type == POWER_UP_TYPE.POWER_UP_BULLDOZER) return UNLOCK_FEATURES.PowerUp_Bulldozer;
		if(Type == POWER_UP_TYPE.POWER_UP_SHUFFLE) return UNLOCK_FEATURES.PowerUp_Shuffle;
		return UNLOCK_FEATURES.PowerUp_Wild;
	}

	/// <summary>
	/// Whether the player level has opened this power-up.
	/// </summary>
	public bool IsLevelUnlocked()
	{
		return LevelUnlocksManager.IsUnlocked(Feature());
	}

	/// <summary>
	/// The normal card shows the selected power-up; this redraws it after a change.
	/// </summary>
	public void ForceDeckRendererChange()
	{
		if(DeckSlot.DeckSlotNormal != null)
		{
			DeckSlot.DeckSlotNormal.UpdateRenderer();
		}
	}

	public static PowerUpSlot GetSlot(POWER_UP_TYPE type)
	{
		foreach(PowerUpSlot slot in Slots)
		{
			if(slot.Type == type)
			{
				return slot;
			}
		}
		return null;
	}

	public static int GetSelectionIndex()
	{
		return CurrentSelection == null ? -1 : Slots.IndexOf(CurrentSelection);
	}

	/// <summary>
	/// Selects the slot at the index; -1, or any index off the list, clears the selection.
	/// </summary>
	public static void SetSelectionIndex(int index)
	{
		CurrentSelection = index >= 0 && index < Slots.Count ? Slots[index] : null;
	}

	public static bool IsShuffleIndex(int index)
	{
		return index >= 0 && index < Slots.Count && Slots[index].Type == POWER_UP_TYPE.POWER_UP_SHUFFLE;
	}

	/// <summary>
	/// For a new game: nothing selected, nothing used yet.
	/// </summary>
	public static void Clear()
	{
		CurrentSelection = null;
		foreach(PowerUpSlot slot in Slots)
		{
			slot.UsedCounter = 0;
		}
	}

	/// <summary>
	/// The slots that hold a building tile (com, res or ind), column by column.
	/// </summary>
	public static List<BoardSlot> GetBuildingSlots()
	{
		List<BoardSlot> buildings = new List<BoardSlot>();
		Board board = Board.Instance;
		for(int x = 0; x < board.Cols; x++)
		{
			for(int y = 0; y < board.Rows; y++)
			{
				BoardSlot slot = board.GetBoardSlot(new Point(x, y));
				if(BoardSlot.IsBuilding(slot.TileType))
				{
					buildings.Add(slot);
				}
			}
		}
		return buildings;
	}

	/// <summary>
	/// Mixes the building tiles among the slots that hold them; empty slots, mountains and
	/// landmarks stay where they are.
	/// </summary>
	void Shuffle(List<BoardSlot> buildings)
	{
		// The shuffle ends any selection; the turn's snapshot takes the cards as they are before
		// it and no selection.
		CurrentSelection = null;
		GameStateManager.OverrideCurrent();

		List<TILE_TYPE> types = new List<TILE_TYPE>();
		List<int> levels = new List<int>();
		foreach(BoardSlot slot in buildings)
		{
			types.Add(slot.TileType);
			levels.Add(slot.TileLevel);
		}
		// Fisher-Yates: each tile lands in any building slot with the same chance.
		for(int i = buildings.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			TILE_TYPE t = types[i];
			types[i] = types[j];
			types[j] = t;
			int l = levels[i];
			levels[i] = levels[j];
			levels[j] = l;
		}
		for(int i = 0; i < buildings.Count; i++)
		{
			buildings[i].TileType = types[i];
			buildings[i].TileLevel = levels[i];
			buildings[i].UpdateRendering();
		}

		RemainingPowerUps--;
		UsedCounter++;
		ForceDeckRendererChange();
		SoundManager.Play(SoundManager.Instance.ClipShuffle);

		// Nothing happened to the cards, so undo has none to put back or take back.
		GameStateManager.UndoSaveCard = false;
		GameStateManager.UndoDrawCard = false;
		GameStateManager.AddState();
		GameStateManager.OverrideCurrent();
	}

	void OnMouseDown()
	{
		if(!InputManager.enablePowerUp || InputManager.ShouldDisableInput() || !Unlocked || GameStat.GameOver || GameLogic.InAnimation())
		{
			return;
		}

		// A lesson may hand out a power-up before the player level opens it.
		bool requested = MatchCitySettings.IsTutorial && TutorialWalkthrough.Instance.RequestPowerUpSlot == this;
		if(!IsLevelUnlocked() && !requested)
		{
			PopUps.ShowPowerupLockedPopup(LevelUnlocksManager.GetUnlockLevel(Feature()), transform.position);
			return;
		}
		if(RemainingPowerUps <= 0)
		{
			MorePowerupUI.Instance.Show(Type);
			return;
		}

		// Fewer than two buildings leave nothing to mix: a misuse, and nothing is spent.
		List<BoardSlot> buildings = null;
		if(Type == POWER_UP_TYPE.POWER_UP_SHUFFLE)
		{
			buildings = GetBuildingSlots();
			if(buildings.Count < 2)
			{
				PopUps.ShowPowerupWarningPopup(transform.position);
				return;
			}
		}

		// The lesson moves on first, as for the undo button; its next step sets what the power-up
		// must be used on.
		if(requested)
		{
			TutorialWalkthrough.Instance.Progress();
		}

		if(Type == POWER_UP_TYPE.POWER_UP_SHUFFLE)
		{
			Shuffle(buildings);
			return;
		}

		CurrentSelection = CurrentSelection == this ? null : this;
		ForceDeckRendererChange();
		SoundManager.Play(SoundManager.Instance.ClipButtonClick);
	}
}
