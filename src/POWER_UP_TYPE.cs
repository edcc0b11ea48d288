/// <summary>
/// The four power-ups: star (wild tile), crane (lift a tile onto the card), shuffle (mix the
/// board) and bulldozer (clear a tile).
/// </summary>
public enum POWER_UP_TYPE
{
	POWER_UP_STAR,
	POWER_UP_CRANE,
	POWER_UP_SHUFFLE,
	POWER_UP_BULLDOZER,
}
