using UnityEngine;

/// <summary>
/// One cell of the board: what stands on it and where it is. GameLogic reads and changes the
/// tiles; the slot only draws itself and reports taps.
/// </summary>
public class BoardSlot : MonoBehaviour
{
	public TILE_TYPE TileType = TILE_TYPE.empty;
	public int TileLevel;
	public int CooldownTurn;
	public bool IsFire;
	public bool IsUFO;
	public int xPos;
	public int yPos;

	/// <summary>
	/// The level number drawn over the tile; GenerateBoard makes it as a child.
	/// </summary>
	public SpriteRenderer NumRenderer;

	/// <summary>
	/// The slot the player tapped last; GameManager starts a move for it and GameLogic clears it.
	/// </summary>
	public static BoardSlot CurrentSelection;

	public void Reset()
	{
		TileType = TILE_TYPE.empty;
		TileLevel = 0;
		CooldownTurn = 0;
		IsFire = false;
		IsUFO = false;
	}

	public bool IsEmpty()
	{
		return TileType == TILE_TYPE.empty;
	}

	public static bool IsBuilding(TILE_TYPE type)
	{
		return type == TILE_TYPE.com || type == TILE_TYPE.res || type == TILE_TYPE.ind;
	}

	/// <summary>
	/// Same building kind at the same level. Empty slots, mountains and landmarks match nothing.
	/// </summary>
	public bool Same(BoardSlot other)
	{
		if(other == null || !IsBuilding(TileType))
		{
			return false;
		}
		return other.TileType == TileType && other.TileLevel == TileLevel;
	}

	/// <summary>
	/// In arcade play a slot with turns of cooldown left is covered and cannot be built on.
	/// </summary>
	public bool IsArcadeCover()
	{
		return MatchCitySettings.IsArcade && CooldownTurn > 0;
	}

	public Point GetPoint()
	{
		return new Point(xPos, yPos);
	}

	/// <summary>
	/// The picture of a tile, shared with the cards: buildings from the tile sheet, the mountain,
	/// or the landmark bought in the store. Empty and none draw nothing.
	/// </summary>
	public static Sprite GetSprite(TILE_TYPE type, int level)
	{
		if(IsBuilding(type))
		{
			return GameManager.GetTileSprite(GameManager.GetTileIndex(type, level));
		}
		if(type == TILE_TYPE.mountain)
		{
			return Resources.Load<Sprite>("Textures/mountain");
		}
		if(type == TILE_TYPE.landmark)
		{
			Sprite[] landmarks = NewCityStore.LandmarkSprites;
			if(landmarks != null && level >= 0 && level < landmarks.Length)
			{
				return landmarks[level];
			}
		}
		return null;
	}

	public void UpdateRendering()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer != null)
		{
			spriteRenderer.sprite = GetSprite(TileType, TileLevel);
		}
		if(NumRenderer != null)
		{
			NumRenderer.sprite = GameManager.TestNumber(TileType) ? GameManager.GetNumSprite(TileType, TileLevel) : null;
		}
	}

	/// <summary>
	/// A tap picks this slot for the next move, unless board input is off, a dialog is open or the
	/// game is over.
	/// </summary>
	void OnMouseDown()
	{
		if(!InputManager.enableBoard || InputManager.ShouldDisableInput() || GameStat.GameOver)
		{
			return;
		}
		CurrentSelection = this;
	}
}
