/*
 * Sends Mixpanel analytics for the game. The first Awake in the process sets identity and super
 * properties, then tracks app open and session start. Counters and one-time flags live in
 * PlayerPrefs and are read and bumped through GetNumberTotal, GetNumberMax and UsedOnce, so they
 * carry across launches. Most tracking methods refresh the super properties before sending, so
 * events carry current totals. Pause and quit close the session, and the game if one is active;
 * resume opens a new session. A static flag lets one pause/resume pair pass untracked while a
 * powerup is earned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class MixPanelHelper : MonoBehaviour {
    // Session
    private static float TimeInSession = 0;
    /// <summary>
    /// Accumulated every frame; nothing in this class resets it, and it is sent as "game length".
    /// </summary>
    public static float TimeInGame = 0;

    /// <summary>
    /// Set by OnApplicationPause so that OnApplicationQuit skips tracking a session the pause has
    /// already closed.
    /// </summary>
    private bool GameIsPaused = false;
    /// <summary>
    /// While set, pause and resume send nothing; the resume clears it, so it covers a single
    /// pause/resume pair.
    /// </summary>
    public static bool IgnorePauseResumeTracking_EarningPowerup = false;

    /// <summary>
    /// Static so that only the first instance to wake in the process initializes and tracks, even
    /// across scene loads.
    /// </summary>
    private static bool init = false;

    void Awake() {
        if (!init) {
            Mixpanel.Token = "YOUR_MIXPANEL_TOKEN";
            // The device identifier serves both as the distinct id and as the "user id" property.
            Mixpanel.DistinctID = "" + SystemInfo.deviceUniqueIdentifier;

            UpdateSuperProperty("user id", SystemInfo.deviceUniqueIdentifier);
            UpdateSuperProperty("session id", GetSessionID());
            // Bumps the stored session count and reports the new value: a first launch goes from 0
            // to 1.
            UpdateSuperProperty("sessions", GetSessionNumber(1));
            UpdateSuperProperty("platform", Application.platform.ToString());
            // Falls back to today's date when no last-session date has been stored.
            UpdateSuperProperty("last session date", GetLastSessionDate());
            UpdateSuperProperty("tutorial completed", GetTutorialCompleted());

            UpdateSuperProperty("tutorial completed date", GetTutorialCompletedDate()); // once the user completed the tutorial
            // Stored on the first call only, so this keeps the date of the first open.
            UpdateSuperProperty("app opened date", GetAppOpenDate());

            // Adds the properties that change during play, after the fixed ones.
            UpdateSuperProperties();

            // Set before tracking so the one-time setup can't run again.
            init = true;
            // App opened is sent once per install through UsedOnce, while session started is sent
            // on every launch.
            TrackAppOpened();
            TrackSessionStarted();
        }
    }

    private static void UpdateSuperProperties() {
        // Calls each getter with its default change of 0, so the counters are read without being
        // changed.
        UpdateSuperProperty("total session length", TimeInSession);
        UpdateSuperProperty("total games played", GetTotalNumberOfGamesPlayed());
        UpdateSuperProperty("total turns", GetTotalTurns());
        UpdateSuperProperty("highest score", GetHighestScore());
        UpdateSuperProperty("group", "default");
        UpdateSuperProperty("level", GameStat.LoadLevel());
        UpdateSuperProperty("total coins earned", GetTotalCoinsEarned());
        UpdateSuperProperty("total coins spent", GetTotalCoinsSpent());
        UpdateSuperProperty("current coins", GameStat.Money);
        UpdateSuperProperty("dollars spent", GetDollarSpent());
    }

    /// <summary>
    /// Adds the key when absent and overwrites it otherwise, so repeated refreshes replace values.
    /// </summary>
    private static void UpdateSuperProperty(string str, object obj) {
        if (!Mixpanel.SuperProperties.ContainsKey(str))
            Mixpanel.SuperProperties.Add(str, obj);
        else
            Mixpanel.SuperProperties[str] = obj;
    }

    /// <summary>
    /// Each getter adds its argument to a stored total: with 4 games stored,
    /// GetTotalNumberOfGamesPlayed(1) stores and returns 5.
    /// </summary>
    public static int GetTotalNumberOfGamesPlayed(int change = 0) {
        return GetNumberTotal("_mixpanel_number_of_games_played", change);
    }
    /// <summary>
    /// Uses the float overload, so this total is stored with SetFloat, unlike the int counters.
    /// </summary>
    public static float GetDollarSpent(float change = 0) {
        return GetNumberTotal("ss_dollar_spent", change);
    }
    public static int GetTotalTurns(int change = 0) {
        return GetNumberTotal("ss_total_turn", change);
    }
    public static int GetTotalCoinsEarned(int change = 0) {
        return GetNumberTotal("ss_total_coins_earned", change);
    }
    public static int GetTotalCoinsSpent(int change = 0) {
        return GetNumberTotal("ss_total_coins_spent", change);
    }
    /// <summary>
    /// Keeps the maximum: with 120 stored, a test of 90 returns 120 and a test of 150 stores 150.
    /// </summary>
    public static int GetHighestScore(int test = 0) {
        return GetNumberMax("ss_highest_score", test);
    }

    /// <summary>
    /// Reads with a default of 0, adds the change, writes back and returns the new total; it writes
    /// even when the change is 0.
    /// </summary>
    private static float GetNumberTotal(string str, float change) {
        float x = PlayerPrefs.GetFloat(str, 0) + change;
        PlayerPrefs.SetFloat(str, x);
        return x;
    }
    private static int GetNumberTotal(string str, int change) {
        int x = PlayerPrefs.GetInt(str, 0) + change;
        PlayerPrefs.SetInt(str, x);
        return x;
    }
    private static int GetNumberMax(string str, int test) {
        int x = Mathf.Max(PlayerPrefs.GetInt(str, 0), test);
        PlayerPrefs.SetInt(str, x);
        return x;
    }

    /// <summary>
    /// An empty stored string means no open date has been recorded yet.
    /// </summary>
    private static string GetAppOpenDate() {
        string key = "ss_app_open_date";
        string val = PlayerPrefs.GetString(key, "");

        if (val.Equals("")) {
            // The assignment inside the call stores today's date and also returns it.
            PlayerPrefs.SetString(key, val = GetCurrentTime());
        }

        return val;
    }

    #region GAME_STARTED/COMPLETED
    // Game
    void OnApplicationQuit() {
        // The pause has already sent session completed, so quitting now would send it twice.
        if (GameIsPaused)
            return;

        // A game is only reported when one is in progress.
        if (GameStat.ActiveGame)
            TrackGameComplete();

        TrackSessionCompleted();
        // Flushes prefs to disk, counters included, because the process may end after this callback.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// pauseStatus is true when the app goes to the background and false when it returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        GameIsPaused = pauseStatus;

        // On pause the session and any active game are closed; on resume a new session is started.
        if (!IgnorePauseResumeTracking_EarningPowerup) {
            if (GameIsPaused)
                SendGameCompleted();
            else
                TrackSessionStarted();
        }
        else {
            // Pauses are ignored while the flag is set; the resume clears it so the next pause is
            // tracked.
            if (!GameIsPaused)
                IgnorePauseResumeTracking_EarningPowerup = false;
        }
    }

    /// <summary>
    /// Mirrors the quit path without the paused check.
    /// </summary>
    void SendGameCompleted() {
        if (GameStat.ActiveGame)
            TrackGameComplete();
        
        TrackSessionCompleted();
        PlayerPrefs.Save();
    }
    #endregion

    void Update() {
        // A developer's reset, kept to the editor.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.P))
            PlayerPrefs.DeleteAll();

        // Time.deltaTime is scaled by Time.timeScale, so these timers count scaled seconds.
        TimeInSession += Time.deltaTime;
        TimeInGame += Time.deltaTime;
    }

    #region LAST SESSION
    private static string GetLastSessionDate() {
        string key = "_mixpanel_last_session_date_";
        return PlayerPrefs.GetString(key, GetCurrentTime());
    }
    public static void SetLastSessionDate() {
        string key = "_mixpanel_last_session_date_";
        PlayerPrefs.SetString(key, GetCurrentTime());
    }

    /// <summary>
    /// Local date at day precision in month.day.year order, so every call on the same day gives the
    /// same string.
    /// </summary>
    private static string GetCurrentTime() {
        return string.Format("{0:MM.dd.yyyy}", DateTime.Now);
    }
    #endregion

    #region SESSION ID
    //make a unique session id from device id + timestamp
    private static string GetSessionID() {
        // A UTC timestamp in the invariant culture keeps the format independent of device locale
        // and time zone.
        return SystemInfo.deviceUniqueIdentifier + " " + System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }
    #endregion

    #region SESSION
    /// <summary>
    /// Writes the stored value plus the change and rereads it; with the default 0 it only reads.
    /// </summary>
    public static int GetSessionNumber(int change = 0) {
        string key = "_mixpanel_session_number_";
        int x = PlayerPrefs.GetInt(key, 0);
        PlayerPrefs.SetInt(key, x + change);
        return PlayerPrefs.GetInt(key, 0);
    }
    #endregion

    #region TUTORIAL
    private static string GetTutorialCompletedDate() {
        string key = "_mixpanel_tutorial_completed_date_";
        // "None" stands for a tutorial that has not been completed.
        return PlayerPrefs.GetString(key, "None");
    }
    /// <summary>
    /// Writes both PlayerPrefs and the live super property, so events later in this session carry
    /// the date.
    /// </summary>
    private static void MarkTutorialCompletedDate() {
        string key = "_mixpanel_tutorial_completed_date_";
        string data = GetCurrentTime();
        PlayerPrefs.SetString(key, data);
        Mixpanel.SuperProperties["tutorial completed date"] = data;
    }

    /// <summary>
    /// Completion is stored as the int 1; any other value, including the default 0, reads as false.
    /// </summary>
    private static bool GetTutorialCompleted() {
        string key = "_mixpanel_tutorial_completed_";
        return PlayerPrefs.GetInt(key, 0) == 1;
    }
    private static void MarkTutorialCompleted() {
        string key = "_mixpanel_tutorial_completed_";
        PlayerPrefs.SetInt(key, 1);
        Mixpanel.SuperProperties["tutorial completed"] = true;
    }
    #endregion

    #region MIXPANEL_TRACK
    public static void TrackGameComplete() {
        // Track game completed if game is completed, else don't track it
        if (GameStat.GameCompleted) {
            // Games scoring 0 or less are neither counted nor sent.
            if (GameStat.Scores <= 0)
                return;

            // Counters are bumped before the refresh so this event's super properties include this
            // game.
            GetTotalNumberOfGamesPlayed(1);
            GameStat.GetHigestScoreMode(GameLogic.currentGameMode);
            GameStat.GetGamePlayedTotal(1);
            GameStat.GetGamePlayedMode(GameLogic.currentGameMode, 1);

            // Raises the stored highest score to this game's score if it is higher.
            GetHighestScore(GameStat.Scores);
            UpdateSuperProperties();

            string event_name = "game completed";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Values are sent as strings built by concatenation.
            parameters.Add("turns", "" + GameStat.Turns);
            parameters.Add("turn parking used", "" + GameStat.ParkingFirstUsed);
            parameters.Add("total times parking used", "" + GameStat.ParkingUsed);
            parameters.Add("total times undo used", "" + GameStat.UndoUsed);
            parameters.Add("score", "" + GameStat.Scores);
            parameters.Add("rewarded video", "" + ADS.Instance.AlreadyWatchedVideoAds);
            parameters.Add("game length", "" + TimeInGame);
            parameters.Add("game mode", "" + MainMenu.SelectedMode);

            parameters.Add("number of cranes left", "" + PowerUpSlot.GetRemainingPowerUps(POWER_UP_TYPE.POWER_UP_CRANE));
            parameters.Add("number of stars left", "" + PowerUpSlot.GetRemainingPowerUps(POWER_UP_TYPE.POWER_UP_STAR));
            parameters.Add("number of shuffles left", "" + PowerUpSlot.GetRemainingPowerUps(POWER_UP_TYPE.POWER_UP_SHUFFLE));
            parameters.Add("number of bulldozers left", "" + PowerUpSlot.GetRemainingPowerUps(POWER_UP_TYPE.POWER_UP_BULLDOZER));
            parameters.Add("level 2 matches", "" + GameStat.MadeLevel2Match);
            parameters.Add("level 3 matches", "" + GameStat.MadeLevel3Match);
            parameters.Add("level 4 matches", "" + GameStat.MadeLevel4Match);
            parameters.Add("level 5 matches", "" + GameStat.MadeLevel5Match);
            // Sends -1 when no powerup was bought with coins: a counter of 0 gives "-1", a counter
            // of 3 gives "3".
            parameters.Add("purchased powerup", "" + (GameStat.BuyPowerupUsingCoinCounter > 0 ? GameStat.BuyPowerupUsingCoinCounter : -1));
            parameters.Add("number of matches", "" + GameStat.NumberOfMatches);
            parameters.Add("landmark used", "" + GameLogic.GetLandmarkName());
            parameters.Add("coins earned", "" + GameStat.CoinsEarnedDuringSingleGame);

            Mixpanel.SendEvent(event_name, parameters);
        }
    }
    public static void TrackGameStarted() {
        UpdateSuperProperties();

        string event_name = "game started";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("game mode", MainMenu.SelectedMode);
        Mixpanel.SendEvent(event_name, parameters);
    }
    public static void TrackSessionStarted() {
        // Reset before the refresh, so "total session length" reads 0 in the session started
        // event.
        TimeInSession = 0f;
        UpdateSuperProperties();
        Mixpanel.SendEvent("session started");
    }

    public static void TrackSessionCompleted() {
        UpdateSuperProperties();
        string event_name = "session completed";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("number of games", GameStat.NumberOfGamesStarted);
        Mixpanel.SendEvent(event_name, parameters);
    }

    public static void TrackAppOpened() {
        if (UsedOnce("_TrackAppOpened_")) {
            UpdateSuperProperties();
            Mixpanel.SendEvent("app opened");
        }
    }
    public static void TrackTutorialStarted() {
        if (UsedOnce("_TrackTutorialStarted_")) {
            UpdateSuperProperties();
            Mixpanel.SendEvent("tutorial started");
        }
    }
    public static void TrackTutorialCompleted() {
        if (UsedOnce("_TrackTutorialCompleted_")) {
            MarkTutorialCompleted();
            MarkTutorialCompletedDate();
            UpdateSuperProperties();
            Mixpanel.SendEvent("tutorial completed");
        }
    }

    /// <summary>
    /// Sends only during the tutorial, at turns 5, 10, 15, 20 and 25, each once per install.
    /// </summary>
    public static void TrackTutorialTurnStarted() {
        int turnNumber = GameStat.Turns;

        if (MatchCitySettings.IsTutorial) {
            if (turnNumber == 5 || turnNumber == 10 || turnNumber == 15 || turnNumber == 20 || turnNumber == 25) {

                // The key holds the turn number, for example "_TrackTutorialTurnStarted_10_" for
                // turn 10, so each turn has its own one-time flag.
                if (UsedOnce("_TrackTutorialTurnStarted_" + "" + turnNumber + "_")) {

                    UpdateSuperProperties();

                    string event_name = "tutorial turn started";
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("turn number", turnNumber);

                    Mixpanel.SendEvent(event_name, parameters);
                }
            }
        }
    }

    public static void TrackStartedSharing() {
        UpdateSuperProperties();
        Mixpanel.SendEvent("started sharing");
    }

    public static void TrackVisitStore() {
        UpdateSuperProperties();
        Mixpanel.SendEvent("visited store");
    }

    public static void TrackLevelUp() {
        UpdateSuperProperties();
        Mixpanel.SendEvent("leveled up");
    }

    public static void TrackMenuClicked() {
        if (UsedOnce("_TrackMenuClicked_")) {
            UpdateSuperProperties();
            Mixpanel.SendEvent("menu clicked");
        }
    }

    /// <summary>
    /// Sends without refreshing the super properties, so it carries the values last set.
    /// </summary>
    public static void TrackSharedCompleted(string platform) {
        string event_name = "shared successful";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("platform", platform);
        Mixpanel.SendEvent(event_name, parameters);
    }

    public static void TrackVideoAdWatched() {
        UpdateSuperProperties();
        Mixpanel.SendEvent("Video Ad Watched - Powerup");
    }
    #endregion

    #region USED_ONCE
    /// <summary>
    /// Returns true the first time a key is seen and marks it in PlayerPrefs, so later calls return
    /// false.
    /// </summary>
    private static bool UsedOnce(string key) {
        if (PlayerPrefs.GetInt(key, 0) == 0) {
            PlayerPrefs.SetInt(key, 1); // mark used
            return true;
        }

        return false;
    }
    #endregion

}
