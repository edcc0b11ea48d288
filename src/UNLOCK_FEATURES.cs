/// <summary>
/// Features that open with the player level; LevelUnlocksManager.GetUnlockLevel gives the level
/// each one needs.
/// </summary>
public enum UNLOCK_FEATURES
{
	Tutorial_1,
	Tutorial_2,
	Tutorial_3,
	Tutorial_4,
	Mode_Blitz,
	Mode_Zen,
	Mode_Arcade,
	Extra_Parkinglot_2,
	Extra_Billboard,
	PowerUp_Wild,
	PowerUp_Crane,
	PowerUp_Bulldozer,
	PowerUp_Shuffle,
	UI_Cityhall,
	UI_ParkingSpace,
}
