/// <summary>
/// What a board slot or a card holds. com, res and ind are the three building kinds (Board casts
/// 1..3 to them); none marks a card slot with no card.
/// </summary>
public enum TILE_TYPE
{
	empty = 0,
	com = 1,
	res = 2,
	ind = 3,
	mountain,
	landmark,
	none,
}
