using UnityEngine;

/// <summary>
/// Gives a free power-up each time GameStat.PowerupScores passes the next mark. The marks are
/// RewardStep apart and the power-ups come in slot order.
/// </summary>
public class PowerUpRewardManager : MonoBehaviour
{
	public static PowerUpRewardManager Instance;

	public int RewardStep = 1000;

	int nextRewardScore;
	int rewardIndex;

	public PowerUpRewardManagerState Save()
	{
		PowerUpRewardManagerState state = new PowerUpRewardManagerState();
		state.NextRewardScore = nextRewardScore;
		state.RewardIndex = rewardIndex;
		return state;
	}

	public void Load(PowerUpRewardManagerState state)
	{
		nextRewardScore = state.NextRewardScore;
		rewardIndex = state.RewardIndex;
	}

	public static void Check()
	{
		Instance.Grant();
	}

	void Grant()
	{
		while(GameStat.PowerupScores >= nextRewardScore && PowerUpSlot.Slots.Count > 0)
		{
			PowerUpSlot slot = PowerUpSlot.Slots[rewardIndex % PowerUpSlot.Slots.Count];
			slot.RemainingPowerUps++;
			TextPopupManager.Instance.SpawnMoneyCollect(slot.gameObject, "+1", Color.green, 0.8f);
			SoundManager.Play(SoundManager.Instance.ClipCityComplete);

			rewardIndex++;
			nextRewardScore += RewardStep;
		}
	}

	void Awake()
	{
		Instance = this;
		nextRewardScore = RewardStep;
		rewardIndex = 0;
	}
}
