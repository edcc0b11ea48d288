using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buttons around the board and the board frame for its size. The tutorial hides the extra UI
/// and turns the buttons on one by one.
/// </summary>
public class HudManager : MonoBehaviour
{
	public static HudManager Instance;

	public Button ButtonGoal;
	public Button ButtonOptions;
	public Button ButtonCityOption;
	public Button ButtonCoins;

	public GameObject Frame5x5;
	public GameObject Frame6x6;

	public GameObject[] ExtraUI;

	public void Load5x5Board()
	{
		Frame5x5.SetActive(true);
		Frame6x6.SetActive(false);
	}

	public void Load6x6Board()
	{
		Frame5x5.SetActive(false);
		Frame6x6.SetActive(true);
	}

	public void ShowExtraUI()
	{
		SetExtraUI(true);
	}

	public void HideExtraUI()
	{
		SetExtraUI(false);
	}

	void SetExtraUI(bool visible)
	{
		foreach(GameObject go in ExtraUI)
			go.SetActive(visible);

		ButtonGoal.interactable = visible;
		ButtonOptions.interactable = visible;
		ButtonCityOption.interactable = visible;
		ButtonCoins.interactable = visible;
	}

	public void ShowOptionButton()
	{
		ButtonOptions.interactable = true;
	}

	void Awake()
	{
		Instance = this;
	}
}
