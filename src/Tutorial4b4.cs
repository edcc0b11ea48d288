/*
 * Grants a one-time coin reward, then steers the player to the city option menu and to a landmark
 * purchase before opening all controls. A PlayerPrefs flag records the reward, so it survives
 * restarts and is paid only once. ActiveUpdate advances step 1 when the city option menu opens and
 * step 2 when a landmark is bought. It advances step 3 once the normal deck holds a tile of type
 * none, com, res or ind.
 */
using UnityEngine;

public class Tutorial4b4 : TutorialBase {

    /// <summary>
    /// PlayerPrefs key marking that the reward was paid.
    /// </summary>
    static string earnCoinString = "_AlreadyEarned100CoinsTutorial_";

    public static bool AlreadyEarnedCoins(){
        // An unset key reads as 0, so only a stored 1 counts as earned.
        return (PlayerPrefs.GetInt(earnCoinString, 0) == 1);
    }

    public override void Progress()
    {
        if(TutorialProgress == 0){
        }

        if(TutorialProgress == 1){
            // When the reward was already paid, none of this block runs, including the flag reset
            // and the cover on the city option button.
            if(!AlreadyEarnedCoins()){
                HudManager.Instance.ButtonCoins.interactable = true;
                int coins = 100;
                GameStat.AddMoney(coins, false);
                // The coin popup rises from the goal button, not from the coins button.
                TextPopupManager.Instance.SpawnMoneyCollect(HudManager.Instance.ButtonGoal.gameObject, "+" + coins, Color.yellow, 0.8f);
                SoundManager.Play( SoundManager.Instance.ClipTutorialComplete );

                TutorialWalkthrough.OpenCityOptionMenu = false;
                TutorialWalkthrough.CloseCityOptionMenu = false;
                TutorialMisc.ShowCoverFull(HudManager.Instance.ButtonCityOption.gameObject);
                HudManager.Instance.ButtonCityOption.interactable = true;

                // Written last, after the coins have been added.
                PlayerPrefs.SetInt(earnCoinString, 1);
            }
        }

        if(TutorialProgress == 2){
            // Reset so that a landmark bought earlier cannot end step 2 at once.
            TutorialWalkthrough.BoughtLandmark = false;
        }

        if(TutorialProgress == 3){
            InputManager.enableBoard = true;
        }

        if(TutorialProgress == 4){
            TutorialMisc.ShowCoverEverything();
        }

        if(TutorialProgress == 5){
            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
            UndoButton.Instance.Unlocked = true;

            HudManager.Instance.ButtonOptions.interactable = true;
            HudManager.Instance.ButtonGoal.interactable = true;

            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_BULLDOZER).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_SHUFFLE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_STAR).Unlocked = true;

            DeckSlot.DeckSlotParking.Unlocked = true;

            GameLogic.CheckLandmark();

        }
    }

    public override void ActiveUpdate()
    {
        base.ActiveUpdate();

        if(TutorialProgress == 1){
            if(TutorialWalkthrough.OpenCityOptionMenu){
                TutorialWalkthrough.Instance.Progress();
            }
        }

        if(TutorialProgress == 2){
            if(TutorialWalkthrough.BoughtLandmark){
                TutorialWalkthrough.Instance.Progress();
            }
        }

        if(TutorialProgress == 3){
            if(DeckSlot.DeckSlotNormal != null){
                TILE_TYPE t = DeckSlot.DeckSlotNormal.TileType;
                if(t == TILE_TYPE.none || t == TILE_TYPE.com || t == TILE_TYPE.res || t == TILE_TYPE.ind){
                    TutorialWalkthrough.Instance.Progress();
                }
            }
        }

    }



}
