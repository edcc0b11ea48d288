/*
 * Gates features and tutorials by player level and runs the level-unlock panel. Tutorial
 * completion is stored as PlayerPrefs ints set to 1. TryAutoTutorial combines those flags with the
 * levels from GetUnlockLevel to pick the next tutorial into MainMenu.SelectedMode. The panel
 * registers itself as Instance and hides in Awake, shows the experience bar in Show, and on exit
 * plays ChangeAnimation's fade and fly-out toward the open button.
 */
using System;
using System.Collections;
using UnityEngine;
public class LevelUnlocksManager : MonoBehaviour
{
	public RectTransform OpenPanel;
	public RectTransform OpenButton;
	public GameObject Root;
	public GameObject ExpPivot;
	[HideInInspector]
	public static LevelUnlocksManager Instance;
	public static string tutorialStr0 = "_Finished_tutorial_0_";
	public static string tutorialStr1 = "_Finished_tutorial_1_";
	public static string tutorialStr2 = "_Finished_tutorial_2_";
	public static string tutorialStr3 = "_Finished_tutorial_3_";
	public static string tutorialStr4 = "_Finished_tutorial_4_";
	/// <summary>
	/// A missing key reads as 0, so a tutorial counts as finished only after MarkFinish has stored
	/// 1.
	/// </summary>
	public static bool IsFinished(string str)
	{
		return PlayerPrefs.GetInt(str, 0) == 1;
	}
	public static void MarkFinish(string str)
	{
		PlayerPrefs.SetInt(str, 1);
	}
	public static void OnTutorialCompleted()
	{
		// The first lesson has its own flag in each edition: TutorialA1 sets key 0 in the simple
		// one, TutorialB1 key 1 in the full one.
		if (!GameManager.IS_FULL_GAME)
		{
			if (MainMenu.SelectedMode == "TutorialA1")
			{
				LevelUnlocksManager.MarkFinish(LevelUnlocksManager.tutorialStr0);
			}
		}
		else
		{
			if (MainMenu.SelectedMode == "TutorialB1")
			{
				LevelUnlocksManager.MarkFinish(LevelUnlocksManager.tutorialStr1);
			}
			if (MainMenu.SelectedMode == "TutorialB2")
			{
				LevelUnlocksManager.MarkFinish(LevelUnlocksManager.tutorialStr2);
			}
			if (MainMenu.SelectedMode == "TutorialB3")
			{
				LevelUnlocksManager.MarkFinish(LevelUnlocksManager.tutorialStr3);
			}
			if (MainMenu.SelectedMode == "TutorialB4")
			{
				LevelUnlocksManager.MarkFinish(LevelUnlocksManager.tutorialStr4);
			}
		}
	}
	public static void TryAutoTutorial()
	{
		if (!GameManager.IS_FULL_GAME)
		{
			if (!LevelUnlocksManager.IsFinished(LevelUnlocksManager.tutorialStr0))
			{
				MainMenu.SelectedMode = "TutorialA1";
				return;
			}
		}
		else
		{
			// Checks run in unlock-level order, B1 at 1, B3 at 2, B2 at 4 and B4 at 7, and the
			// first unlocked, unfinished tutorial wins. If none applies, SelectedMode is left as
			// it was.
			if (LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Tutorial_1) && !LevelUnlocksManager.IsFinished(LevelUnlocksManager.tutorialStr1))
			{
				MainMenu.SelectedMode = "TutorialB1";
				return;
			}
			if (LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Tutorial_3) && !LevelUnlocksManager.IsFinished(LevelUnlocksManager.tutorialStr3))
			{
				MainMenu.SelectedMode = "TutorialB3";
				return;
			}
			if (LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Tutorial_2) && !LevelUnlocksManager.IsFinished(LevelUnlocksManager.tutorialStr2))
			{
				MainMenu.SelectedMode = "TutorialB2";
				return;
			}
			if (LevelUnlocksManager.IsUnlocked(UNLOCK_FEATURES.Tutorial_4) && !LevelUnlocksManager.IsFinished(LevelUnlocksManager.tutorialStr4))
			{
				// If the fourth tutorial's coins were already earned, Normal is chosen while the
				// flag stays unset, so this branch is taken again next time.
				if (Tutorial4b4.AlreadyEarnedCoins())
				{
					MainMenu.SelectedMode = "Normal";
				}
				else
				{
					MainMenu.SelectedMode = "TutorialB4";
				}
				return;
			}
		}
	}
	/// <summary>
	/// Example: at level 4, Tutorial_2 (level 4) is unlocked and Mode_Blitz (level 8) is not.
	/// </summary>
	public static bool IsUnlocked(UNLOCK_FEATURES type)
	{
		int levels = GameStat.Levels;
		int requiredLevel = LevelUnlocksManager.GetUnlockLevel(type);
		return levels >= requiredLevel;
	}
	public static int GetUnlockLevel(UNLOCK_FEATURES type)
	{
		// The simple edition, and PocketGamer mode inside a scene whose name contains Game, put
		// every feature at level 1.
		if (!GameManager.IS_FULL_GAME)
		{
			return 1;
		}
		if (MainMenu.SelectedMode.Equals("PocketGamer") && Application.loadedLevelName.Contains("Game"))
		{
			return 1;
		}
		if (type == UNLOCK_FEATURES.Tutorial_1)
		{
			return 1;
		}
		if (type == UNLOCK_FEATURES.Tutorial_2)
		{
			return 4;
		}
		if (type == UNLOCK_FEATURES.Tutorial_3)
		{
			return 2;
		}
		if (type == UNLOCK_FEATURES.Tutorial_4)
		{
			return 7;
		}
		if (type == UNLOCK_FEATURES.Mode_Blitz)
		{
			return 8;
		}
		if (type == UNLOCK_FEATURES.Extra_Parkinglot_2)
		{
			return 10;
		}
		if (type == UNLOCK_FEATURES.Mode_Zen)
		{
			return 12;
		}
		if (type == UNLOCK_FEATURES.Extra_Billboard)
		{
			return 13;
		}
		if (type == UNLOCK_FEATURES.Mode_Arcade)
		{
			return 15;
		}
		if (type == UNLOCK_FEATURES.PowerUp_Wild)
		{
			return 2;
		}
		if (type == UNLOCK_FEATURES.PowerUp_Crane)
		{
			return 2;
		}
		if (type == UNLOCK_FEATURES.PowerUp_Bulldozer)
		{
			return 2;
		}
		if (type == UNLOCK_FEATURES.PowerUp_Shuffle)
		{
			return 2;
		}
		if (type == UNLOCK_FEATURES.UI_Cityhall)
		{
			return 7;
		}
		if (type == UNLOCK_FEATURES.UI_ParkingSpace)
		{
			return 4;
		}
		// A feature not listed gets 0, which any level of 0 or more reaches.
		return 0;
	}
	/// <summary>
	/// Level 1 or below gives 0.02. From level 2 the value is 0.015 + 0.0025 per level, which gives
	/// 0.02 at level 2 and 0.04 at level 10.
	/// </summary>
	public static float GetResBonus()
	{
		int levels = GameStat.Levels;
		if (levels <= 1)
		{
			return 0.02f;
		}
		return 0.015f + levels * 0.0025f;
	}
	/// <summary>
	/// Integer division: levels 0 to 4 give 0, 5 to 9 give 1, and 12 gives 2.
	/// </summary>
	public static int GetComBonus()
	{
		int levels = GameStat.Levels;
		return levels / 5;
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void OnButtonPressed(string type)
	{
		if (type.Equals("Show"))
		{
		}
		if (type.Equals("Hide"))
		{
			SoundManager.Play(SoundManager.Instance.ClipButtonClick);
			this.OnButtonPressed_Exit();
		}
	}
	public void Show()
	{
		this.Root.gameObject.SetActive(true);
		InputManager.SetEnabledAllInput(false, false);
		// Fraction of the way to the next level, so 30 of 120 gives an X scale of 0.25.
		float expProgress = (float)GameStat.Exp / GameStat.CalculateRequireExpForLevel(GameStat.Levels + 1);
		this.ExpPivot.transform.localScale = new Vector3(expProgress, 1f, 1f);
	}
	public void Hide()
	{
		this.Root.gameObject.SetActive(false);
		InputManager.SetEnabledAllInput(true, true);
	}
	public static bool IsVisible()
	{
		return LevelUnlocksManager.Instance.Root.activeSelf;
	}
	public void OnButtonPressed_Exit()
	{
		base.StartCoroutine(this.PlayExit());
	}
	/// <summary>
	/// Each step waits for the one before. The card first covers OpenPanel, the panel is hidden
	/// behind it, and then the card flies to OpenButton and fades out.
	/// </summary>
	public IEnumerator PlayExit()
	{
		yield return base.StartCoroutine(ChangeAnimation.FadeInLerp(this.OpenPanel, this.OpenButton));
		this.Hide();
		yield return base.StartCoroutine(ChangeAnimation.FlyOutLerp(this.OpenPanel, this.OpenButton));
		yield break;
	}
	private void Awake()
	{
		LevelUnlocksManager.Instance = this;
		// Starting hidden leaves all input enabled until Show is called.
		this.Hide();
	}
}
