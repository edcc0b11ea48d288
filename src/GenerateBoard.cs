using UnityEngine;

/// <summary>
/// Builds the board's slots as objects under the board. Column x runs left to right and row y top
/// to bottom, so row 0 is the top row on screen.
/// </summary>
public static class GenerateBoard
{
	/// <summary>
	/// Makes board.Cols x board.Rows slots, one unit wide with paddingRatio of a unit between them,
	/// centred on the board. Slots from an earlier call are destroyed first.
	/// </summary>
	public static BoardInfo GenerateNewBoard(Board board, float paddingRatio)
	{
		// Collected first: destroying while walking the children would skip some.
		System.Collections.Generic.List<GameObject> old = new System.Collections.Generic.List<GameObject>();
		for(int i = 0; i < board.transform.childCount; i++)
		{
			GameObject child = board.transform.GetChild(i).gameObject;
			if(child.GetComponent<BoardSlot>() != null)
			{
				old.Add(child);
			}
		}
		foreach(GameObject go in old)
		{
			Object.Destroy(go);
		}

		float step = 1f + paddingRatio;
		float left = -(board.Cols - 1) * step / 2f;
		float top = (board.Rows - 1) * step / 2f;

		BoardInfo info = new BoardInfo();
		info.boardSlots = new BoardSlot[board.Cols, board.Rows];

		for(int x = 0; x < board.Cols; x++)
		{
			for(int y = 0; y < board.Rows; y++)
			{
				GameObject go = new GameObject("Slot " + x + "," + y);
				go.transform.SetParent(board.transform, false);
				go.transform.localPosition = new Vector3(left + x * step, top - y * step, 0);
				go.AddComponent<SpriteRenderer>();

				// The level number sits in the lower right corner, just in front of the tile.
				GameObject num = new GameObject("Num");
				num.transform.SetParent(go.transform, false);
				num.transform.localPosition = new Vector3(0.3f, -0.3f, -0.05f);

				BoardSlot slot = go.AddComponent<BoardSlot>();
				slot.NumRenderer = num.AddComponent<SpriteRenderer>();
				slot.xPos = x;
				slot.yPos = y;
				info.boardSlots[x, y] = slot;
			}
		}
		return info;
	}
}
