using UnityEngine;

/// <summary>
/// Runs the lesson chosen for the mode: holds the step, what the step waits for, and shows the
/// step's panel. Progress moves to the next step; past the last one the lesson is complete.
/// </summary>
public class TutorialWalkthrough : MonoBehaviour
{
	public static TutorialWalkthrough Instance;

	// Set by the menus, read by the lessons that wait for them.
	public static bool OpenQuestMenu = false;
	public static bool CloseQuestMenu = false;
	public static bool OpenCityOptionMenu = false;
	public static bool CloseCityOptionMenu = false;
	public static bool BoughtLandmark = false;

	public TutorialBase tutorialCurrent;
	public TutorialLegacy tutorialLegacy;
	public TutorialNew tutorialNew;
	public Tutorial4a1 tutorial4a1;
	public Tutorial4b1 tutorial4b1;
	public Tutorial4b2 tutorial4b2;
	public Tutorial4b3 tutorial4b3;
	public Tutorial4b4 tutorial4b4;

	public int TutorialProgress = 0;

	// What the current step waits for; Progress clears them.
	public Point RequiredSpot = null;
	public bool RequiredParking = false;
	public bool RequiredUndo = false;
	public int ProgressAtTurn = -1;
	public PowerUpSlot RequestPowerUpSlot = null;

	public bool enableNormalDeck = false;
	public bool enableParkingDeck = false;
	public bool enablePowerUp = false;
	public bool enableUndo = false;
	public bool enableHome = false;

	bool completed = false;

	public void StartTutorial()
	{
		completed = false;
		TutorialProgress = -1;
		Progress();
	}

	public void Progress()
	{
		RequiredSpot = null;
		RequiredParking = false;
		RequiredUndo = false;
		ProgressAtTurn = -1;
		RequestPowerUpSlot = null;

		InputManager.SetEnabledAllInput(false);
		TutorialMisc.HideAll();

		TutorialProgress++;

		GameObject[] steps = tutorialCurrent.TutorialSteps;
		for(int i = 0; i < steps.Length; i++)
		{
			steps[i].SetActive(i == TutorialProgress);
		}

		tutorialCurrent.Progress();

		if(TutorialProgress >= steps.Length && !completed)
		{
			completed = true;
			MainMenu.CompleteTutorial();
			InputManager.SetEnabledAllInput(true, true);
		}
	}

	/// <summary>
	/// The step panel's button: moves on from a step that waits for no spot, parking, undo,
	/// power-up slot or turn. A step whose lesson waits in its own update (a menu, a purchase, a
	/// move that matches) is passed too.
	/// </summary>
	public void OnButtonPressedNext()
	{
		bool waiting = RequiredSpot != null || RequiredParking || RequiredUndo || ProgressAtTurn > 0 || RequestPowerUpSlot != null;
		if(!waiting && !completed)
			Progress();
	}

	public bool IsCompleted()
	{
		return completed;
	}

	void Update()
	{
		if(MatchCitySettings.IsTutorial && ProgressAtTurn > 0 && GameStat.Turns >= ProgressAtTurn)
			Progress();
	}

	void Awake()
	{
		Instance = this;
	}
}
