using UnityEngine;

/// <summary>
/// Settings of the game in play. The statics are set by GameManager for the chosen mode; the
/// instance carries the inspector values.
/// </summary>
public class MatchCitySettings : MonoBehaviour
{
	public static MatchCitySettings Instance;

	public static bool IsTutorial = false;
	public static bool IsArcade = false;

	/// <summary>
	/// How many moves undo can go back.
	/// </summary>
	public int MaxTileHistory = 10;

	public static bool IsSoundOn()
	{
		return PanelOptions.IsSFXEnable;
	}

	void Awake()
	{
		Instance = this;
	}
}
