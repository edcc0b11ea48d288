/// <summary>
/// A board position: x is the column, y the row (row 0 at the top). A class, so "no point" is
/// null.
/// </summary>
public class Point
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// A new point offset by the other one; neither is changed.
	/// </summary>
	public Point Add(Point other)
	{
		return new Point(x + other.x, y + other.y);
	}
}
