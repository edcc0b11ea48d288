using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen at the end of a game: score, best score of the mode, level and the exp bar.
/// ShowExp and ShowLevel hold the values from the start of the game, so the screen can tell a
/// level-up.
/// </summary>
public class GameOverMenu : MonoBehaviour
{
	public static GameOverMenu Instance;

	public static int ShowExp;
	public static int ShowLevel;

	public GameObject Root;
	public Text textScore;
	public Text textBest;
	public Text textLevel;
	public GameObject ExpPivot;

	public bool IsVisible()
	{
		return Root.activeSelf;
	}

	public void Show()
	{
		Root.SetActive(true);

		textScore.text = string.Empty + GameStat.Scores;
		textBest.text = string.Empty + GameStat.GetHigestScoreMode(GameLogic.currentGameMode);

		if(GameStat.Levels > ShowLevel)
			textLevel.text = "LEVEL UP! " + GameStat.Levels;
		else
			textLevel.text = "LEVEL " + GameStat.Levels;

		float fill = (float)GameStat.Exp / (float)GameStat.CalculateRequireExpForLevel(GameStat.Levels + 1);
		ExpPivot.transform.localScale = new Vector3(fill, 1f, 1f);

		ShowExp = GameStat.Exp;
		ShowLevel = GameStat.Levels;
	}

	void Awake()
	{
		Instance = this;
		Root.SetActive(false);
	}
}
