/*
 * Drives the in-game popups through a static Instance set in Awake. These are three short warnings
 * that hide themselves after 3 seconds, one-time powerup tips, an ad error, and a retry offer with
 * a 5-second countdown. Update advances both kinds of timer each frame and maps Escape to closing
 * or ending. OnButtonPressedOk closes the popups and tips and turns input back on; EndGame stops
 * the countdown, closes them the same way and marks the game over. Most static Show methods use
 * Instance without a null check, so a live PopUps must exist in the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopUps : MonoBehaviour
{
    [HideInInspector]
    public static PopUps Instance;

    public GameObject ArcadeModePopup;
    public GameObject WatchVideoPopup;
    public GameObject AdErrorPopup;
    public GameObject MoveableWarningPopup;
    public GameObject PowerupWarningPopup;
    public RectTransform RetryTimeLimitBar;
    public Text RetryTimeLimitText;
    /// <summary>
    /// Seconds left on the retry offer; 0 means no countdown is running.
    /// </summary>
    private float RetryTimeLimit;
    private float RetryTimeLimitStart = 5f;
    private float MoveableWarningPopupTimer = 0;
    private float PowerupWarningPopupTimer = 0;
    private float PowerupLockedPopupTimer = 0;

    public Text FreeGiftCoinCountText;

    public GameObject PanelCoins;
    public GameObject PanelShuffle;
    public GameObject PanelCrane;
    public GameObject PanelHammer;
    public GameObject PanelTipHammer;
    public GameObject PanelTipCrane;
    public GameObject PanelTipShuffle;
    public GameObject PanelPowerupLocked;
    public Text PanelPowerupLockedText;

    /// <summary>
    /// Acts only in the GameSimple scene, and only when an Instance exists.
    /// </summary>
    public static void HideWarnings()
    {
        if(Application.loadedLevelName.Equals("GameSimple") && Instance != null)
        {
            Instance.MoveableWarningPopup.SetActive(false);
            Instance.PowerupWarningPopup.SetActive(false);
            Instance.PanelPowerupLocked.SetActive(false);
        }
    }

    /// <summary>
    /// True while any of the three powerup tips is showing; false when there is no Instance.
    /// </summary>
    public static bool ShouldBlockInput()
    {
        if(Instance == null)
            return false;
        bool tipShowing = false;
        tipShowing = tipShowing || Instance.PanelTipCrane.activeSelf;
        tipShowing = tipShowing || Instance.PanelTipHammer.activeSelf;
        tipShowing = tipShowing || Instance.PanelTipShuffle.activeSelf;
        return tipShowing;
    }
    /// <summary>
    /// Shows at most one tip per call, checking crane, then star (the hammer panel), then shuffle.
    /// A later type's flag is read, and so used up, only when the earlier checks return false.
    /// Showing the crane tip also sets the crane slot's remaining uses to 0.
    /// </summary>
    public static void TryShowPowerupTips()
    {
        if(ShouldShowPowerupTip(POWER_UP_TYPE.POWER_UP_CRANE))
        {
            Instance.PanelTipCrane.SetActive(true);
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE).RemainingPowerUps = 0;
        }
        else if(ShouldShowPowerupTip(POWER_UP_TYPE.POWER_UP_STAR))
        {
            Instance.PanelTipHammer.SetActive(true);
        }
        else if(ShouldShowPowerupTip(POWER_UP_TYPE.POWER_UP_SHUFFLE))
        {
            Instance.PanelTipShuffle.SetActive(true);
        }
    }

    /// <summary>
    /// Each tip shows only once. The PlayerPrefs flag defaults to 1 and is cleared the first time
    /// this check runs with the powerup's slot unlocked, after which it stays 0.
    /// </summary>
    private static bool ShouldShowPowerupTip(POWER_UP_TYPE type)
    {
        PowerUpSlot slot = PowerUpSlot.GetSlot(type);
        if(slot.IsLevelUnlocked())
        {
            string key = "_ShouldShowPowerupTip_" + type.ToString();
            if(PlayerPrefs.GetInt(key, 1) == 1)
            {
                PlayerPrefs.SetInt(key, 0);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The crane tip check must run before the panels are turned off, or the tutorial would never
    /// start. The three timed warnings are not closed here.
    /// </summary>
    public void OnButtonPressedOk()
    {
        if(PanelTipCrane.activeSelf)
        {
            SimpleTutorial.StartTutorial();
        }
        ArcadeModePopup.SetActive(false);
        WatchVideoPopup.SetActive(false);
        AdErrorPopup.SetActive(false);
        AdErrorPopup.SetActive(false); 
        PanelTipCrane.SetActive(false); 
        PanelTipHammer.SetActive(false); 
        PanelTipShuffle.SetActive(false); 
        PanelCoins.SetActive(false);
        PanelCrane.SetActive(false);
        PanelHammer.SetActive(false);
        PanelShuffle.SetActive(false);
        InputManager.SetEnabledAllInput(true);
        SoundManager.Play(SoundManager.Instance.ClipButtonClick);
    }

	/// <summary>
	/// Waits for the end of two frames before turning the object off.
	/// </summary>
	private IEnumerator DelayedSetInactive(GameObject go)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		go.SetActive(false);
	}
	
    /// <summary>
    /// Moves the warning to the given position and hides it after 3 seconds; calling again restarts
    /// the timer.
    /// </summary>
    public static void ShowMoveableWarningPopup(Vector3 pos)
    {
        Instance.MoveableWarningPopup.transform.position = pos;
        Instance.MoveableWarningPopup.SetActive(true);
        Instance.MoveableWarningPopupTimer = 3f;
        Instance.UpdateAllTimeLimits();
    }
    public static void ShowPowerupWarningPopup(Vector3 pos)
    {
        Instance.PowerupWarningPopup.transform.position = pos;
        Instance.PowerupWarningPopup.SetActive(true);
        Instance.PowerupWarningPopupTimer = 3f;
        Instance.UpdateAllTimeLimits();
    }

    public static void ShowPowerupLockedPopup(int level, Vector3 pos)
    {
        Instance.PanelPowerupLockedText.text = "UNLOCKED\nAT LEVEL " + level;
        Instance.PanelPowerupLocked.transform.position = pos;
        Instance.PanelPowerupLocked.SetActive(true);
        Instance.PowerupLockedPopupTimer = 3f;
        Instance.UpdateAllTimeLimits();
    }

	/// <summary>
	/// Input stays off until the popup closes through OnButtonPressedOk or EndGame.
	/// </summary>
	public static void ShowAdErrorPopup()
	{
		Instance.AdErrorPopup.SetActive(true);
		InputManager.SetEnabledAllInput(false);
    }


    public void CloseAdErrorPopup()
    {
        EndGame();
    }
    /// <summary>
    /// Starts the 5-second retry countdown and hides the normal deck slot. If the player does
    /// nothing, UpdateTimeLimit calls EndGame when the countdown reaches 0.
    /// </summary>
    public static void ShowWatchVideoPopup()
    {
        Instance.WatchVideoPopup.SetActive(true);
        InputManager.SetEnabledAllInput(false);
        Instance.RetryTimeLimit = Instance.RetryTimeLimitStart;
        Instance.UpdateTimeLimit();
        DeckSlot.DeckSlotNormal.gameObject.SetActive(false);
    }

    public void Update()
    {
        UpdateTimeLimit();
        UpdateAllTimeLimits();
        // Escape on the coin or powerup panels acts as the OK button; the tip panels are not in
        // this list, so Escape leaves them open.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            bool shouldClose = false;
            shouldClose = shouldClose || PanelCoins.activeSelf;
            shouldClose = shouldClose || PanelCrane.activeSelf;
            shouldClose = shouldClose || PanelHammer.activeSelf;
            shouldClose = shouldClose || PanelShuffle.activeSelf;
            shouldClose = shouldClose || AdErrorPopup.activeSelf;
            shouldClose = shouldClose || WatchVideoPopup.activeSelf;
            // Escape on the video offer counts as declining it, and on the ad error as closing it;
            // both end the game, and EndGame closes them.
            if(WatchVideoPopup.activeSelf || AdErrorPopup.activeSelf)
            {
                EndGame();
            }
            else if(shouldClose)
            {
                OnButtonPressedOk();
            }
        }
    }

    /// <summary>
    /// Each warning timer runs only while it is above 0 and is clamped at 0. On the frame it
    /// reaches 0 it hides its popup, and after that it is skipped.
    /// </summary>
    void UpdateAllTimeLimits()
    {
        if(MoveableWarningPopupTimer > 0f)
        {
            MoveableWarningPopupTimer = Mathf.Max(MoveableWarningPopupTimer - Time.deltaTime, 0f);
            if(MoveableWarningPopupTimer <= 0f)
            {
                MoveableWarningPopup.SetActive(false);
            }
        }

        if(PowerupWarningPopupTimer > 0f)
        {
            PowerupWarningPopupTimer = Mathf.Max(PowerupWarningPopupTimer - Time.deltaTime, 0f);
            if(PowerupWarningPopupTimer <= 0f)
            {
                PowerupWarningPopup.SetActive(false);
            }
        }

        if(PowerupLockedPopupTimer > 0f)
        {
            PowerupLockedPopupTimer = Mathf.Max(PowerupLockedPopupTimer - Time.deltaTime, 0f);
            if(PowerupLockedPopupTimer <= 0f)
            {
                PanelPowerupLocked.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The label shows whole seconds rounded down, and the bar shrinks along x in proportion: with
    /// 4.3 of 5 seconds left, the text is 4 and the scale is 0.86.
    /// </summary>
    void UpdateTimeLimit()
    {
        if(RetryTimeLimit > 0)
        {
            RetryTimeLimit = Mathf.Max(0f, RetryTimeLimit - Time.deltaTime);
            RetryTimeLimitText.text = "" + Mathf.FloorToInt(RetryTimeLimit);
            RetryTimeLimitBar.transform.localScale = new Vector3(RetryTimeLimit / RetryTimeLimitStart, 1f, 1f);
            if(RetryTimeLimit <= 0f)
            {
                EndGame();
            }
        }
    }

    public void EndGame()
    {
        // Setting the limit to 0 first stops UpdateTimeLimit from counting down and calling
        // EndGame again on later frames.
        RetryTimeLimit = 0f;
        UpdateTimeLimit();
        OnButtonPressedOk();
        GameLogic.MarkGameOver();
    }

    /// <summary>
    /// Accepting closes the popups, pauses recording, and stops the countdown so it cannot end the
    /// game. It also sets the tile-destruction request before the reward ad starts. Declining ends
    /// the game.
    /// </summary>
    public void OnWatchVideoPopupClick(bool showAd)
    {
        if(showAd)
        {
            OnButtonPressedOk();
		    EveryplayHelper.PauseRecording();
            RetryTimeLimit = 0f;
            ADS.Instance.RequestDestroySomeTiles = true;
            ADS.Instance.PlayRewardVideoAd();
        }
        else
        {
            EndGame();
        }
    }

    private void Awake()
    {
        Instance = this;
    }
}
