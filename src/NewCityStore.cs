using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The city store: a carousel of landmarks, and buying the one in the centre puts it on the card.
/// A bought landmark waits in PendingLandmark until it is placed on the board.
/// </summary>
public class NewCityStore : MonoBehaviour
{
	public static NewCityStore Instance;

	public const int LANDMARK_PRICE = 100;

	public GameObject Root;
	public FishEyes fishEyes;
	public Text MoneyText;

	static Sprite[] landmarkSprites;

	public static Sprite[] LandmarkSprites
	{
		get
		{
			if(landmarkSprites == null || landmarkSprites.Length == 0)
				landmarkSprites = Resources.LoadAll<Sprite>("Textures/landmarks");
			return landmarkSprites;
		}
	}

	/// <summary>
	/// Index of a bought landmark that is not placed yet, or -1.
	/// </summary>
	public static int PendingLandmark
	{
		get { return PlayerPrefs.GetInt("_city_store_pending_landmark_", -1); }
		set { PlayerPrefs.SetInt("_city_store_pending_landmark_", value); }
	}

	public static bool IsVisible()
	{
		return Instance != null && Instance.Root.activeSelf;
	}

	/// <summary>
	/// Button commands: Show, Hide, Buy.
	/// </summary>
	public void OnButtonPressed(string type)
	{
		if(type.Equals("Show"))
			Show();

		if(type.Equals("Hide"))
			Hide();

		if(type.Equals("Buy"))
			Buy();
	}

	public void Show()
	{
		PopUps.HideWarnings();
		SoundManager.Play(SoundManager.Instance.ClipButtonClick);
		Root.SetActive(true);
		MoneyText.text = string.Empty + GameStat.Money;
		TutorialWalkthrough.OpenCityOptionMenu = true;
	}

	public void Hide()
	{
		Root.SetActive(false);
		TutorialWalkthrough.CloseCityOptionMenu = true;
	}

	/// <summary>
	/// Buys the landmark in the centre of the carousel; short of coins, the coin shop opens.
	/// </summary>
	void Buy()
	{
		if(GameStat.Money < LANDMARK_PRICE)
		{
			Hide();
			CoinShop.Instance.OnButtonPressed_Show();
			return;
		}

		GameStat.AddMoney(-LANDMARK_PRICE);
		PendingLandmark = fishEyes.GetCenterIndex();
		TutorialWalkthrough.BoughtLandmark = true;
		SoundManager.Play(SoundManager.Instance.ClipCityComplete);

		Hide();
		GameLogic.CheckLandmark();
	}

	void Start()
	{
		fishEyes.SetUp(new List<Sprite>(LandmarkSprites));
		fishEyes.FinishSetup();
	}

	void Awake()
	{
		Instance = this;
		Root.SetActive(false);
	}
}
