/// <summary>
/// The slots GenerateBoard made, indexed [x, y] with x below Board.Cols and y below Board.Rows.
/// </summary>
public class BoardInfo
{
	public BoardSlot[,] boardSlots;
}
