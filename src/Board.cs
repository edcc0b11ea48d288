/*
 * Holds the game grid as a static BoardInfo built by GenerateBoard, and answers grid queries by
 * scanning boardSlots[x, y] with x below Cols and y below Rows. Initialize must run before any
 * method that reads boardInfo. The Prepopulate methods build lists of TileInfo and place each one
 * in an empty slot. After every placement they set BoardSlot.CurrentSelection and call
 * GameLogic.MatchBoard, so earlier tiles can already have matched before later ones land.
 * Neighbour searches go through GetGridPosition, GetBoardSlot and InsideBounds, which give (-1,
 * -1) or null rather than throwing when a slot or point is off the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes one tile to place: its grid cell, type and level. Fields left out of an initializer
/// stay 0, so new TileInfo { y = 4 } means cell (0, 4) at level 0. Only level, type, x and y are
/// read in this file.
/// </summary>
public class TileInfo
{
	public int level;
	public TILE_TYPE type;
	public int x;
	public int y;
	public bool isFire;
	public bool isUFO;
	public int CooldownTurns;
	public int SameCount;
}

public class Board : MonoBehaviour
{
	public int Rows;
	public int Cols;
	public float TilePaddingRatio;
	public bool ShowBoard;
	/// <summary>
	/// Shared by every Board; Initialize replaces it, and Reset, the queries and the renderers all
	/// index it as boardSlots[x, y].
	/// </summary>
	public static BoardInfo boardInfo;
	public static Board Instance;

	public void Awake()
	{
		// The Board whose Awake ran last becomes Instance.
		Instance = this;
	}

	public void Initialize()
	{
		// Builds the slot grid from this component and the padding ratio; this must come before
		// any placement or query.
		boardInfo = GenerateBoard.GenerateNewBoard(this, TilePaddingRatio);
		GetComponent<Renderer>().enabled = ShowBoard;
	}

	/// <summary>
	/// Places a listed tile only where the slot exists and is empty. A cell outside the grid gives
	/// null, and an occupied cell is left as it is; both are skipped silently. CurrentSelection is
	/// set before MatchBoard runs, and matching follows each single tile, so a group can merge
	/// before the next tile is placed.
	/// </summary>
	private void AddTiles(List<TileInfo> tiles)
	{
		foreach(TileInfo tile in tiles)
		{
			BoardSlot.CurrentSelection = GetBoardSlot(new Point(tile.x, tile.y));
			if(BoardSlot.CurrentSelection != null && BoardSlot.CurrentSelection.TileType == TILE_TYPE.empty)
			{
				BoardSlot.CurrentSelection.TileLevel = tile.level;
				BoardSlot.CurrentSelection.TileType = tile.type;
				GameLogic.MatchBoard();
			}
		}
	}

	/// <summary>
	/// Fixed layout whose largest x and y are 4, so it fits only a grid of at least 5 columns by 5
	/// rows; AddTiles drops tiles beyond the grid.
	/// </summary>
	public void PrepopulateOldTutorialBoard()
	{
		List<TileInfo> tiles = new List<TileInfo>();
		tiles.Add(new TileInfo() { level = 2, type = TILE_TYPE.com });	// 0,0 2 com	high power

		tiles.Add(new TileInfo() { x = 3, type = TILE_TYPE.ind });		// 3,0 0 ind	lower right corner group @ 62% blocked
		tiles.Add(new TileInfo() { x = 4, type = TILE_TYPE.ind });		// 4,0 0 ind
		tiles.Add(new TileInfo() { x = 4, y = 2, level = 1, type = TILE_TYPE.ind }); // 4,2 1 ind
		tiles.Add(new TileInfo() { x = 4, y = 3, level = 1, type = TILE_TYPE.ind }); // 4,3 1 ind

		tiles.Add(new TileInfo() { x = 2, y = 2, level = 1, type = TILE_TYPE.com });// 2,2 1 com	better upper left corner group @ 15% blocked
		tiles.Add(new TileInfo() { x = 3, y = 2, level = 1, type = TILE_TYPE.com });// 3,2 1 com

		tiles.Add(new TileInfo() { y = 1, level = 1, type = TILE_TYPE.res });		// 0,1 1 res	on-way middle res to blow up where they're from
		tiles.Add(new TileInfo() { y = 4, type = TILE_TYPE.res });					// 0,4 0 res	no-way far res to blow up where they're from
		tiles.Add(new TileInfo() { x = 1, y = 4, type = TILE_TYPE.res });			// 1,4 0 res

		tiles.Add(new TileInfo() { x = 3, y = 4, level = 3, type = TILE_TYPE.com });// 3,4 3 com	extra power
		tiles.Add(new TileInfo() { x = 4, y = 4, level = 3, type = TILE_TYPE.com });// 4,4 3 com

		AddTiles(tiles);
	}

	/// <summary>
	/// A similar layout on a larger grid: x and y reach 5, so on a grid smaller than 6 by 6 the
	/// outer tiles are lost.
	/// </summary>
	public void PrepopulateNewTutorialBoard()
	{
		List<TileInfo> tiles = new List<TileInfo>();
		tiles.Add(new TileInfo() { level = 2, type = TILE_TYPE.com });	// 0,0 2 com	high power
		tiles.Add(new TileInfo() { y = 1, level = 1, type = TILE_TYPE.res });		// 0,1 1 res	on-way middle res to blow up where they're from

		tiles.Add(new TileInfo() { x = 4, type = TILE_TYPE.ind });		// 4,0 0 ind	lower right corner group @ 62% blocked extended
		tiles.Add(new TileInfo() { x = 5, type = TILE_TYPE.ind });		// 5,0 0 ind
		tiles.Add(new TileInfo() { x = 5, y = 2, level = 1, type = TILE_TYPE.ind }); // 5,2 1 ind
		tiles.Add(new TileInfo() { x = 5, y = 3, level = 1, type = TILE_TYPE.ind }); // 5,3 1 ind

		tiles.Add(new TileInfo() { x = 3, y = 3, type = TILE_TYPE.com });// 3,3 0 com	better central group @ 25% blocked extended
		tiles.Add(new TileInfo() { x = 4, y = 3, type = TILE_TYPE.com });// 4,3 0 com

		tiles.Add(new TileInfo() { y = 3, level = 2, type = TILE_TYPE.ind });// 0,3 2 ind	power
		tiles.Add(new TileInfo() { y = 4, level = 2, type = TILE_TYPE.ind });// 0,4 2 ind	power

		tiles.Add(new TileInfo() { y = 5, type = TILE_TYPE.res });		// 0,5 0 res	on-way middle res to blow up where they're from
		tiles.Add(new TileInfo() { x = 1, y = 5, type = TILE_TYPE.res });// 1,5 0 res

		tiles.Add(new TileInfo() { x = 4, y = 5, level = 3, type = TILE_TYPE.com });// 4,5 3 com	extra power
		tiles.Add(new TileInfo() { x = 5, y = 5, level = 3, type = TILE_TYPE.com });// 5,5 3 com

		AddTiles(tiles);
	}

	public void PrepopulateTutorialBoardB1()
	{
		List<TileInfo> tiles = new List<TileInfo>();
		tiles.Add(new TileInfo() { level = 2, type = TILE_TYPE.com });	// 0,0 2 com	high power
		tiles.Add(new TileInfo() { y = 1, level = 1, type = TILE_TYPE.res });		// 0,1 1 res	on-way middle res to blow up where they're from

		tiles.Add(new TileInfo() { x = 3, type = TILE_TYPE.ind });		// 3,0 0 ind
		tiles.Add(new TileInfo() { x = 4, type = TILE_TYPE.ind });		// 4,0 0 ind

		tiles.Add(new TileInfo() { x = 2, y = 2, level = 1, type = TILE_TYPE.com });// 2,2 1 com
		tiles.Add(new TileInfo() { x = 3, y = 2, level = 1, type = TILE_TYPE.com });// 3,2 1 com

		tiles.Add(new TileInfo() { y = 4, type = TILE_TYPE.res });		// 0,4 0 res
		tiles.Add(new TileInfo() { x = 1, y = 4, type = TILE_TYPE.res });// 1,4 0 res

		tiles.Add(new TileInfo() { x = 3, y = 4, level = 3, type = TILE_TYPE.com });// 3,4 3 com	extra power
		tiles.Add(new TileInfo() { x = 4, y = 4, level = 3, type = TILE_TYPE.com });// 4,4 3 com

		AddTiles(tiles);
	}

	public void PrepopulateTutorialBoardB2()
	{
		List<TileInfo> tiles = new List<TileInfo>();
		tiles.Add(new TileInfo() { level = 2, type = TILE_TYPE.com });	// 0,0 2 com	high power
		tiles.Add(new TileInfo() { x = 1, level = 2, type = TILE_TYPE.com });	// 1,0 2 com

		tiles.Add(new TileInfo() { x = 3, y = 2, level = 1, type = TILE_TYPE.res });		// 3,2 1 res
		tiles.Add(new TileInfo() { x = 4, y = 2, level = 1, type = TILE_TYPE.res });		// 4,2 1 res

		tiles.Add(new TileInfo() { y = 3, type = TILE_TYPE.ind });// 0,3 0 ind
		tiles.Add(new TileInfo() { y = 4, type = TILE_TYPE.ind });// 0,4 0 ind

		AddTiles(tiles);
	}

	public void PrepopulateTutorialBoardB3()
	{
		List<TileInfo> tiles = new List<TileInfo>();

		tiles.Add(new TileInfo() { y = 1, level = 1, type = TILE_TYPE.ind });// 0,1 1 ind
		tiles.Add(new TileInfo() { x = 1, y = 1, level = 1, type = TILE_TYPE.ind });// 1,1 1 ind

		tiles.Add(new TileInfo() { x = 2, y = 2, level = 2, type = TILE_TYPE.com });		// 2,2 2 com
		tiles.Add(new TileInfo() { x = 2, y = 3, level = 2, type = TILE_TYPE.com });		// 2,3 2 com

		tiles.Add(new TileInfo() { x = 4, y = 1, type = TILE_TYPE.res });		// 4,1 0 res
		tiles.Add(new TileInfo() { x = 4, y = 2, type = TILE_TYPE.res });// 4,2 0 res

		tiles.Add(new TileInfo() { x = 4, y = 4, level = 2, type = TILE_TYPE.com });// 4,4 2 com

		AddTiles(tiles);
	}

	/// <summary>
	/// Uses the random layout rather than a fixed one.
	/// </summary>
	public void PrepopulateTutorialBoardB4()
	{
		PrepopulateRandomBoard();
	}

	public void PrepopulateBlitzBoard()
	{
		List<TileInfo> tiles = new List<TileInfo>();

		tiles.Add(new TileInfo() { x = 1, y = 1, level = 1, type = TILE_TYPE.ind });// 1,1 1 ind
		tiles.Add(new TileInfo() { x = 2, y = 1, level = 1, type = TILE_TYPE.ind });// 2,1 1 ind

		tiles.Add(new TileInfo() { x = 3, y = 1, level = 2, type = TILE_TYPE.com });		// 3,1 2 com
		tiles.Add(new TileInfo() { x = 3, y = 2, level = 2, type = TILE_TYPE.com });		// 3,2 2 com

		tiles.Add(new TileInfo() { x = 2, y = 3, level = 1, type = TILE_TYPE.res });		// 2,3 1 res
		tiles.Add(new TileInfo() { x = 3, y = 3, level = 1, type = TILE_TYPE.res });		// 3,3 1 res

		tiles.Add(new TileInfo() { x = 1, y = 2, level = 2, type = TILE_TYPE.res });		// 1,2 2 res
		tiles.Add(new TileInfo() { x = 1, y = 3, level = 2, type = TILE_TYPE.res });		// 1,3 2 res

		AddTiles(tiles);
	}

	/// <summary>
	/// Builds a list of tiles and drops them on random empty cells. In the POCKETGAMER mode, arcade
	/// play gets Random.Range(2, 3) + 1 mountains, which with Unity's exclusive integer maximum is
	/// always 3. Elsewhere Random.Range(2, 5) gives 2 to 4, so 3 to 5 mountains. Mountains are
	/// first in the list and are placed first.
	/// </summary>
	public void PrepopulateRandomBoard()
	{
		List<TileInfo> tiles = new List<TileInfo>();

		if(GameLogic.currentGameMode == GameModes.POCKETGAMER)
		{
			if(MatchCitySettings.IsArcade)
			{
				for(int i = Random.Range(2, 3); i >= 0; i--)
				{
					tiles.Add(new TileInfo() { type = TILE_TYPE.mountain });
				}
			}

			for(int i = 0; i < 1; i++)
			{
				// Integer Random.Range excludes its maximum, so Range(1, 2) always yields enum
				// value 1, Range(2, 3) yields 2 and Range(3, 4) yields 3. Only Range(1, 4) picks
				// among 1, 2 and 3.
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(1, 2) });
			}
			for(int i = 0; i < 1; i++)
			{
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(2, 3) });
			}
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(3, 4) });
			}
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 2, type = (TILE_TYPE)Random.Range(1, 4) });
			}
			for(int i = 0; i < 1; i++)
			{
				// Level is left at 0 here.
				tiles.Add(new TileInfo() { type = (TILE_TYPE)Random.Range(1, 4) });
			}

		}
		else
		{	
			if(MatchCitySettings.IsArcade)
			{
				for(int i = Random.Range(2, 5); i >= 0; i--)
				{
					tiles.Add(new TileInfo() { type = TILE_TYPE.mountain });
				}
			}

			// Outside POCKETGAMER the counts are 2, 2, 2, 2 and 1, nine tiles against seven in
			// that mode.
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(1, 2) });
			}
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(2, 3) });
			}
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 1, type = (TILE_TYPE)Random.Range(3, 4) });
			}
			for(int i = 0; i < 2; i++)
			{
				tiles.Add(new TileInfo() { level = 2, type = (TILE_TYPE)Random.Range(1, 4) });
			}
			for(int i = 0; i < 1; i++)
			{
				tiles.Add(new TileInfo() { type = (TILE_TYPE)Random.Range(1, 4) });
			}
		}
		// Retries random cells until each tile lands on an empty one. tiles[0] is removed only
		// after a placement, so the list is used up in order. Cells come from Random.Range(0,
		// Cols) and Random.Range(0, Rows), always in bounds, so GetBoardSlot does not return null
		// here.
		while(tiles.Count > 0)
		{
			int x = Random.Range(0, Cols);
			int y = Random.Range(0, Rows);
			BoardSlot.CurrentSelection = GetBoardSlot(new Point(x, y));
			if(BoardSlot.CurrentSelection.TileType == TILE_TYPE.empty)
			{
				BoardSlot.CurrentSelection.TileLevel = tiles[0].level;
				BoardSlot.CurrentSelection.TileType = tiles[0].type;
				GameLogic.MatchBoard();
				tiles.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Resets every slot on the grid.
	/// </summary>
	public void Reset()
	{
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				boardInfo.boardSlots[x, y].Reset();
			}
		}
	}

	/// <summary>
	/// Finds a slot by reference with a full scan, Cols times Rows checks at worst; a slot not on
	/// this grid gives (-1, -1).
	/// </summary>
	public Point GetGridPosition(BoardSlot boardSlot)
	{
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				if(boardInfo.boardSlots[x, y] == boardSlot)
				{
					return new Point(x, y);
				}
			}
		}
		return new Point(-1, -1);
	}

	/// <summary>
	/// Returns the highest level among slots of the given type, or 0 when no slot has that type.
	/// </summary>
	public int GetHighestLevel(TILE_TYPE type)
	{
		int highest = 0;
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				if(boardInfo.boardSlots[x, y].TileType == type)
				{
					highest = Mathf.Max(highest, boardInfo.boardSlots[x, y].TileLevel);
				}
			}
		}
		return highest;
	}

	/// <summary>
	/// Refreshes the four deck slots, then every board slot.
	/// </summary>
	public void UpdateAllRenderer()
	{
		DeckSlot.DeckSlotNormal.UpdateRenderer();
		DeckSlot.DeckSlotNext.UpdateRenderer();
		DeckSlot.DeckSlotParking.UpdateRenderer();
		DeckSlot.DeckSlotParkingExtra.UpdateRenderer();
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				boardInfo.boardSlots[x, y].UpdateRendering();
			}
		}
	}

	/// <summary>
	/// Collects every slot that Same reports as matching the subject, leaving out the subject
	/// itself by reference.
	/// </summary>
	public List<BoardSlot> GetMatchingSlotsExclusive(BoardSlot subject)
	{
		List<BoardSlot> result = new List<BoardSlot>();
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				if(boardInfo.boardSlots[x, y].Same(subject) && boardInfo.boardSlots[x, y] != subject)
				{
					result.Add(boardInfo.boardSlots[x, y]);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Skips slots for which IsArcadeCover is true, so covered cells do not count as free space.
	/// </summary>
	public int GetEmptySlotCount()
	{
		int emptySlots = 0;
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				if(boardInfo.boardSlots[x, y].TileType == TILE_TYPE.empty && !boardInfo.boardSlots[x, y].IsArcadeCover())
				{
					emptySlots++;
				}
			}
		}
		return emptySlots;
	}

	/// <summary>
	/// Counts slots of the given type, including empty ones when asked for empty.
	/// </summary>
	public int GetCertainSlotCount(TILE_TYPE type)
	{
		int matchingSlots = 0;
		for(int x = 0; x < Cols; x++)
		{
			for(int y = 0; y < Rows; y++)
			{
				if(boardInfo.boardSlots[x, y].TileType == type)
				{
					matchingSlots++;
				}
			}
		}
		return matchingSlots;
	}

	/// <summary>
	/// Checks the four orthogonal neighbours, not diagonals, and returns those that are not empty.
	/// For a slot not on the grid, GetGridPosition gives (-1, -1) and all four neighbours fall
	/// outside, so the result is empty.
	/// </summary>
	public List<BoardSlot> GetAdjacentFilledSlots(BoardSlot subject)
	{
		List<BoardSlot> result = new List<BoardSlot>();
		Point[] searchs = 
		{
			new Point(-1,   0),
			new Point( 1,   0),
			new Point( 0,  -1),
			new Point( 0,   1),
		};

		Point gridPosition = GetGridPosition(subject);
		foreach(Point p in searchs)
		{
			Point np = gridPosition.Add(p);
			if(InsideBounds(np))
			{
				BoardSlot nbs = GetBoardSlot(np);
				if (nbs.TileType != TILE_TYPE.empty)
				{
					result.Add(nbs);
				}
			}
		}
		return result;
	}


	/// <summary>
	/// Like GetAdjacentFilledSlots, but keeps neighbours that Same reports as matching the subject;
	/// the reference check keeps the subject out.
	/// </summary>
	public List<BoardSlot> GetMatchingSlotsAdjacent(BoardSlot subject)
	{
		List<BoardSlot> result = new List<BoardSlot>();
		Point[] searchs = 
		{
			new Point(-1,   0),
			new Point( 1,   0),
			new Point( 0,  -1),
			new Point( 0,   1),
		};

		Point gridPosition = GetGridPosition(subject);
		foreach(Point p in searchs)
		{
			Point np = gridPosition.Add(p);
			if(InsideBounds(np))
			{
				BoardSlot nbs = GetBoardSlot(np);
				if (nbs.Same(subject) && nbs != subject)
				{
					result.Add(nbs);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Points outside the grid are ignored.
	/// </summary>
	public void KillBoardSlotAt(Point point)
	{
		BoardSlot boardSlot = GetBoardSlot(point);
		if (boardSlot != null)
		{
			boardSlot.Reset();
		}
	}
	/// <summary>
	/// Returns null rather than throwing for points outside the grid; AddTiles and KillBoardSlotAt
	/// rely on that.
	/// </summary>
	public BoardSlot GetBoardSlot(Point point)
	{
		if (InsideBounds(point))
		{
			return boardInfo.boardSlots[point.x, point.y];
		}
		return null;
	}

	/// <summary>
	/// Valid ranges are 0 to Cols - 1 for x and 0 to Rows - 1 for y.
	/// </summary>
	public bool InsideBounds(Point point)
	{
		return point.x >= 0 && point.y >= 0 && point.x < Cols && point.y < Rows;
	}
}
