using UnityEngine;

/// <summary>
/// The options panel: music, sound effects and tile numbers, each kept in PlayerPrefs.
/// </summary>
public class PanelOptions : MonoBehaviour
{
	public GameObject Root;

	public static bool IsBGMEnable
	{
		get { return PlayerPrefs.GetInt("_options_bgm_", 1) == 1; }
		set { PlayerPrefs.SetInt("_options_bgm_", value ? 1 : 0); }
	}

	public static bool IsSFXEnable
	{
		get { return PlayerPrefs.GetInt("_options_sfx_", 1) == 1; }
		set { PlayerPrefs.SetInt("_options_sfx_", value ? 1 : 0); }
	}

	public static bool IsNumbersEnable
	{
		get { return PlayerPrefs.GetInt("_options_numbers_", 0) == 1; }
		set { PlayerPrefs.SetInt("_options_numbers_", value ? 1 : 0); }
	}

	/// <summary>
	/// Button commands: Show, Hide, Music, Sound, Numbers (the last three toggle).
	/// </summary>
	public void OnButtonPressed(string type)
	{
		SoundManager.Play(SoundManager.Instance.ClipButtonClick);

		if(type.Equals("Show"))
			Root.SetActive(true);

		if(type.Equals("Hide"))
			Root.SetActive(false);

		if(type.Equals("Music"))
			IsBGMEnable = !IsBGMEnable;

		if(type.Equals("Sound"))
			IsSFXEnable = !IsSFXEnable;

		if(type.Equals("Numbers"))
			IsNumbersEnable = !IsNumbersEnable;
	}

	void Awake()
	{
		Root.SetActive(false);
	}
}
