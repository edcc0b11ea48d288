/// <summary>
/// What undo needs to put the power-up rewards back: the next mark and which power-up it gives.
/// </summary>
public class PowerUpRewardManagerState
{
	public int NextRewardScore;
	public int RewardIndex;
}
