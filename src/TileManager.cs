/// <summary>
/// Redraws the board and the cards.
/// </summary>
public class TileManager
{
	public static void UpdateRenderer()
	{
		if(Board.Instance != null && Board.boardInfo != null)
			Board.Instance.UpdateAllRenderer();
	}
}
