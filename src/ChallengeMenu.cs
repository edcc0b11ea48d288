/*
 * Runs the daily challenge panel. StartChallenge works out the day's mode, goal type and target
 * from the date. Awake reads those static indices to label the panel and show either the score or
 * the match-count progress view, so StartChallenge has to run before this component wakes. During
 * challenge play, Update counts down to midnight, draws progress against GoalScore, and calls
 * TryRewardMoney every frame whether or not the panel is open. The reward is paid once per
 * calendar day, tracked through PlayerPrefs keys built from the day of year and year.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChallengeMenu : MonoBehaviour
{
    // Static Member
    [HideInInspector]
    public static int dayOffset = 0;
    /// <summary>
    /// Holds the date sum computed by StartChallenge; stays -1 until it runs.
    /// </summary>
    static int start_day = -1;
    /// <summary>
    /// Serves both as the completion threshold and as the progress bar's denominator;
    /// StartChallenge replaces the 9000 default with a value from its table.
    /// </summary>
    public static int GoalScore = 9000;

    /// <summary>
    /// 0, 1 or 2 for Arcade, Quick Tap or Zen, as mapped in Awake and by the Help button.
    /// </summary>
    public static int ChallengeModeIndex;
    /// <summary>
    /// 0 tracks GameStat.Scores through the _Score widgets, and 1 tracks GameStat.NumberOfMatches
    /// through the _Create widgets.
    /// </summary>
    public static int ChallengeGoalIndex;

    // Public Inspector Member
    public RectTransform OpenPanel;
    public RectTransform OpenButton;
    public GameObject Root;

    public Text textEndTimer;
    public Text textGameMode;
    public Text textReward;

    public Text textGoal_Create;
    public Text textStatus_Create;
    public GameObject progressPivot_Create;
    public GameObject ProgressGameObject_Create;
    public GameObject ModeGameObject_Create;

    public Text textGoal_Score;
    public Text textStatus_Score;
    public GameObject progressPivot_Score;
    public GameObject ProgressGameObject_Score;
    public GameObject ModeGameObject_Score;

    public GameObject ButtonHelpZen;
    public GameObject ButtonHelpArcade;
    public GameObject ButtonHelpQuickTap;

    public GameObject PanelHelpZen;
    public GameObject PanelHelpArcade;
    public GameObject PanelHelpQuickTap;

    public GameObject IconCompleteNotification;

    /// <summary>
    /// Coins paid on completion and shown in textReward.
    /// </summary>
    private int rewardAmt = 100;

    public static ChallengeMenu Instance;
    /// <summary>
    /// Seconds left before the help panel auto-hides; any value at or below zero means no countdown
    /// is running.
    /// </summary>
    private float hideHelpDelay = -1;

    public bool IsVisible()
    {
        return Root.activeSelf;
    }

    public void Update()
    {
        // Outside challenge play nothing here runs: no timer, no reward check and no Escape
        // handling.
        if (!MainMenu.IsChallenge)
            return;

        // Help sets this to 4, so the tooltip closes about four seconds later.
        if (hideHelpDelay > 0)
        {
            hideHelpDelay -= Time.deltaTime;
            if (hideHelpDelay <= 0)
            {
                OnButtonPressed("HideTooltip");
            }
        }

        if (Root.activeSelf)
        {
            System.DateTime now = System.DateTime.Now;
            int hour = 0;
            int min = 0;
            int sec = 0;

            {
                // Equals 23 - Hour, and with the minute and second terms the display counts down
                // to midnight: at 18:30:15 it gives 5, 29 and 44, shown as 05:29:44.
                hour = (7 - (now.Hour - 17) - 1);
                min = (60 - now.Minute - 1);
                sec = (60 - now.Second - 1);

                string timeLeft = string.Empty + hour.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
                textEndTimer.text = "Challenge ends in " + timeLeft;
            }

            if (ModeGameObject_Score.activeSelf)
            {
                // Clamped so the status text and bar stop at the goal even when the score
                // overshoots it.
                int shownScore = Mathf.Min(GameStat.Scores, GoalScore);
                TryRewardMoney(GameStat.Scores);

                System.DateTime day = System.DateTime.Now;
                string key = day.DayOfYear + "__" + day.Year;

                // Once TryRewardMoney has stored today's completion key, the goal shows as
                // complete even if the live score is lower, for example after starting a new game
                // the same day.
                if (PlayerPrefs.GetInt(key, 0) != 0)
                    shownScore = GoalScore;

                // update ui for score
                textGoal_Score.text = string.Empty + GoalScore;
                if (shownScore < GoalScore)
                {
                    textStatus_Score.text = string.Empty + shownScore + ("/") + GoalScore;
                }
                else
                {
                    textStatus_Score.text = ("Completed!");
                }
                // The bar width is the fraction done: 4500 of 9000 gives an x scale of 0.5, and a
                // completed goal gives 1.
                progressPivot_Score.transform.localScale = new Vector3((float)shownScore / GoalScore, 1, 1);
            }

            // Awake turns on only one of the two mode objects, so normally only one of these
            // blocks runs per frame.
            if (ModeGameObject_Create.activeSelf)
            {
                int shownMatches = Mathf.Min(GameStat.NumberOfMatches, GoalScore);
                TryRewardMoney(GameStat.NumberOfMatches);

                System.DateTime day = System.DateTime.Now;
                string key = day.DayOfYear + "__" + day.Year;

                if (PlayerPrefs.GetInt(key, 0) != 0)
                    shownMatches = GoalScore;

                // update ui for match
                textGoal_Create.text = string.Empty + GoalScore;
                if (shownMatches < GoalScore)
                {
                    textStatus_Create.text = string.Empty + shownMatches + ("/") + GoalScore;
                }
                else
                {
                    textStatus_Create.text = ("Completed!");
                }
                progressPivot_Create.transform.localScale = new Vector3((float)shownMatches / GoalScore, 1, 1);
            }

            textReward.text = string.Empty + rewardAmt;
        }
        else
        {
            // With the panel closed, completion is still checked each frame; the active mode
            // object picks which counter is tested.
            if (ModeGameObject_Score.activeSelf)
            {
                TryRewardMoney(GameStat.Scores);
            }
            else
            {
                TryRewardMoney(GameStat.NumberOfMatches);
            }
        }

        if (IsVisible() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnButtonPressed("Close");
        }
    }

    /// <summary>
    /// Does nothing until progress reaches GoalScore. After that it sets the theme unlock flag on
    /// every call, but the payout, sounds, popup and fireworks happen only while today's
    /// Notification_ key is still 0 and input is not disabled; while input is disabled the payout
    /// waits for a later frame.
    /// </summary>
    private void TryRewardMoney(int progress)
    {
        if (progress < GoalScore)
            return;

        PlayerPrefs.SetInt("_unlocked_space_theme_daily_challenge_", 1);

        System.DateTime day = System.DateTime.Now;
        string key = "Notification_" + day.DayOfYear + "__" + day.Year;

        if (PlayerPrefs.GetInt(key, 0) == 0 && !InputManager.ShouldDisableInput())
        {
            IconCompleteNotification.SetActive(true);
            GameStat.AddMoney(rewardAmt, false);
            SoundManager.Play(SoundManager.Instance.ClipCityComplete);

            // Marks today's payout as done, so later frames skip it.
            PlayerPrefs.SetInt(key, 1);
            // The per-day key that Update reads to show the goal completed for the rest of the day.
            PlayerPrefs.SetInt(day.DayOfYear + "__" + day.Year, 1);
            TextPopupManager.Instance.SpawnMoneyCollect(HudManager.Instance.ButtonGoal.gameObject, "+" + rewardAmt, Color.yellow, 0.8f);
            SoundManager.Play(SoundManager.Instance.ClipTutorialComplete);

            // Spawns one firework per board slot, column by column, offset by -1 on z from the
            // slot.
            for (int c = 0; c < Board.Instance.Cols; c++)
            {
                for (int r = 0; r < Board.Instance.Rows; r++)
                {
                    BoardSlot bs = Board.boardInfo.boardSlots[c, r];

                    // Random.Range with int bounds excludes the upper one, so RNG is 0, 1 or 2 and
                    // path is always one of the three prefabs.
                    int RNG = Random.Range(0, 3);
                    string path = string.Empty;

                    if (RNG == 0)
                        path = "Prefabs/FireWorkBlue";

                    if (RNG == 1)
                        path = "Prefabs/FireWorkGreen";

                    if (RNG == 2)
                        path = "Prefabs/FireWorkYellow";

                    GameObject go = GameObjectSpawner.Spawn(path, bs.transform.position + new Vector3(0, 0, -1));

                    go.AddComponent<DestroyOnAnimatorDone>();
                    go.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
                    TSHelper.Play(78);
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the exact string; unknown strings do nothing. Close also hides the tooltip by
    /// calling back in with HideTooltip.
    /// </summary>
    public void OnButtonPressed(string type)
    {
        if (type.Equals("Open"))
        {
            PopUps.HideWarnings();
            SoundManager.Play(SoundManager.Instance.ClipClickDown);

            // Awake hid both progress objects, so opening is what makes them visible.
            ProgressGameObject_Score.SetActive(true);
            ProgressGameObject_Create.SetActive(true);


            Root.gameObject.SetActive(true);
            IconCompleteNotification.SetActive(false);
            TutorialWalkthrough.OpenQuestMenu = true;
        }
        if (type.Equals("Close"))
        {
            SoundManager.Play(SoundManager.Instance.ClipClickDown);
            StartCoroutine(PlayExit());
            OnButtonPressed("HideTooltip");
        }

        if (type.Equals("Help"))
        {
            // Starts the auto-hide countdown read in Update; only the panel matching
            // ChallengeModeIndex is shown.
            hideHelpDelay = 4;
            if (ChallengeModeIndex == 0)
                PanelHelpArcade.SetActive(true);

            if (ChallengeModeIndex == 1)
                PanelHelpQuickTap.SetActive(true);

            if (ChallengeModeIndex == 2)
                PanelHelpZen.SetActive(true);
        }

        if (type.Equals("HideTooltip"))
        {
            PanelHelpZen.SetActive(false);
            PanelHelpArcade.SetActive(false);
            PanelHelpQuickTap.SetActive(false);
        }
    }

    /// <summary>
    /// Lets the fade finish before flagging the tutorial and hiding Root, then runs the fly-out
    /// after Root is already inactive.
    /// </summary>
    IEnumerator PlayExit()
    {
        yield return StartCoroutine(ChangeAnimation.FadeInLerp(OpenPanel, OpenButton));
        TutorialWalkthrough.CloseQuestMenu = true;

        Root.gameObject.SetActive(false);
        yield return StartCoroutine(ChangeAnimation.FlyOutLerp(OpenPanel, OpenButton));
    }

    // Static Function
    public static void StartChallenge()
    {
        // Derives the whole challenge from the date sum. For example, a sum of 2125 gives mode
        // 2125 % 3 = 1 (Quick Tap). The same sum is the seed, so the goal-type draw and the target
        // draw come out the same on every run during that day.
        System.DateTime now = System.DateTime.Now;
        start_day = now.DayOfYear + dayOffset + now.Year;

        ChallengeModeIndex = start_day % 3;
        // Reseeds Unity's shared Random, so later Random calls elsewhere also continue from this
        // day's seed.
        Random.seed = start_day;
        // An integer Range excludes 2, so the goal index is 0 or 1; each table below picks one of
        // two targets the same way.
        ChallengeGoalIndex = Random.Range(0, 2);

        // Score goals (index 0) get large targets and match goals (index 1) small ones: Arcade
        // 20000/50000 or 100/200, Quick Tap 10000/20000 or 50/100, Zen 50000/100000 or 200/500.
        if (ChallengeModeIndex == 0)
        {
            if (ChallengeGoalIndex == 0)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 20000;

                if (RNG == 1)
                    GoalScore = 50000;
            }

            if (ChallengeGoalIndex == 1)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 100;

                if (RNG == 1)
                    GoalScore = 200;
            }
        }
        if (ChallengeModeIndex == 1)
        {
            if (ChallengeGoalIndex == 0)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 10000;

                if (RNG == 1)
                    GoalScore = 20000;
            }

            if (ChallengeGoalIndex == 1)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 50;

                if (RNG == 1)
                    GoalScore = 100;
            }
        }

        if (ChallengeModeIndex == 2)
        {
            if (ChallengeGoalIndex == 0)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 50000;

                if (RNG == 1)
                    GoalScore = 100000;
            }

            if (ChallengeGoalIndex == 1)
            {
                int RNG = Random.Range(0, 2);
                if (RNG == 0)
                    GoalScore = 200;

                if (RNG == 1)
                    GoalScore = 500;
            }
        }

        // In the editor the target drops to 1, so a single point or match completes the goal.
        if (Application.isEditor)
            GoalScore = 1;
    }

    /// <summary>
    /// Reads the static indices left by StartChallenge; with no prior call both are 0, giving
    /// Arcade with the score view. All help buttons are hidden first so only the current mode's
    /// button stays on.
    /// </summary>
    void Awake()
    {
        ButtonHelpZen.SetActive(false);
        ButtonHelpQuickTap.SetActive(false);
        ButtonHelpArcade.SetActive(false);
        if (ChallengeModeIndex == 0)
        {
            textGameMode.text = "Arcade";
            ButtonHelpArcade.SetActive(true);
        }
        if (ChallengeModeIndex == 1)
        {
            textGameMode.text = "Quick Tap";
            ButtonHelpQuickTap.SetActive(true);
        }
        if (ChallengeModeIndex == 2)
        {
            textGameMode.text = "Zen";
            ButtonHelpZen.SetActive(true);
        }

        if (ChallengeGoalIndex == 0)
        {
            ModeGameObject_Score.SetActive(true);
            ModeGameObject_Create.SetActive(false);
        }
        if (ChallengeGoalIndex == 1)
        {
            ModeGameObject_Score.SetActive(false);
            ModeGameObject_Create.SetActive(true);
        }

        Instance = this;
        ProgressGameObject_Score.SetActive(false);
        ProgressGameObject_Create.SetActive(false);
        // The panel starts open only during challenge play.
        Root.gameObject.SetActive(MainMenu.IsChallenge);
    }
}
