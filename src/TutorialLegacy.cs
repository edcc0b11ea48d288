/*
 * Runs a self-contained tutorial of 24 steps that sets up most steps inline instead of through the
 * Require helpers. Teaching steps cover one target, record a required spot, power-up slot, parking
 * use or undo, and play a click sound. Free-play steps open input until a fixed turn number. Step
 * 23 marks the tutorial complete, and any step after it enables all input. ActiveUpdate is empty,
 * so no step advances from inside this class.
 */
using UnityEngine;

public class TutorialLegacy : TutorialBase {

    #region TUTORIAL PROGRESS
    public override void Progress()
    {
        if(TutorialProgress == 0){
            TutorialMisc.ShowCoverEverything();
        }

        // Step 1 only covers the normal deck; it records no requirement.
        if(TutorialProgress == 1){
            TutorialMisc.ShowCoverFull(DeckSlot.DeckSlotNormal.gameObject);
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);

        }

        if(TutorialProgress == 2){
            // The spot is set directly, so unlike with RequirePressedAt the deck slot is not moved
            // here.
            RequiredSpot = new Point(1, 1);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;

            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 3){
            RequiredSpot = new Point(1, 0);
            // Same press requirement as step 2, shown with the match-3 cover shape.
            TutorialMisc.ShowCoverMatch3(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        // Re-covers (1,0) without setting a new spot, so the step waits for its panel.
        if(TutorialProgress == 4){
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(new Point(1, 0)).gameObject);


        }

        if(TutorialProgress == 5){
            RequiredSpot = new Point(4, 1);
            // Match-5 cover on (4,1); step 6 then re-covers it the way step 4 does for (1,0).
            TutorialMisc.ShowCoverMatch5(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 6){
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(new Point(4, 1)).gameObject);
        }

        if(TutorialProgress == 7){
            RequiredSpot = new Point(0, 1);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 8){
            // Turn numbers are absolute: this phase ends at turn 7 however many turns earlier
            // steps took, and later phases end at 14, 19, 24, 28 and 30.
            ProgressAtTurn = 7;
            InputManager.enableBoard = true;
        }

        if(TutorialProgress == 9){
            // Power-up steps store the slot on the walkthrough and unlock it before covering it,
            // using a full cover rather than the power-up shape that RequirePowerUp uses.
            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_STAR);
            RequestPowerUpSlot.Unlocked = true;

            TutorialMisc.ShowCoverFull(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp   = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 10){
            RequiredSpot = new Point(1, 1);
            // The star-match cover shape marks the target after the star power-up was requested in
            // step 9.
            TutorialMisc.ShowCoverStarMatch(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            // Clears the board slot at the required spot while it waits for the press; step 13
            // does the same at (2,4).
            Board.Instance.KillBoardSlotAt(RequiredSpot);
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);

        }

        if(TutorialProgress == 11){

            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE);
            RequestPowerUpSlot.Unlocked = true;

            TutorialMisc.ShowCoverFull(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp   = true;
            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 12){
            RequiredSpot = new Point(1, 1);
            // (1,1) is asked for again, after the crane request of step 11.
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 13){
            RequiredSpot = new Point(2, 4);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            Board.Instance.KillBoardSlotAt(RequiredSpot);
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);

        }

        if(TutorialProgress == 14){
            // Ends at turn 14, with power-ups usable alongside the board.
            ProgressAtTurn = 14;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp   = true;
        }

        if(TutorialProgress == 15){
            // Unlike the other steps, this one also opens the normal deck input.
            RequiredParking = true;
            // Unlock Slot
            DeckSlot.DeckSlotParking.Unlocked = true;
            // Point to It
            TutorialMisc.ShowCoverParking(DeckSlot.DeckSlotParking.gameObject);

            InputManager.enableParkingDeck = true;
            InputManager.enableNormalDeck = true;
            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);

        }

        if(TutorialProgress == 16){
            ProgressAtTurn = 19;
            InputManager.enableBoard = true;
            InputManager.enableParkingDeck = true;
            InputManager.enablePowerUp = true;
        }

        if(TutorialProgress == 17){
            // The undo step covers the button with the undo-specific shape.
            RequiredUndo = true;
            UndoButton.Instance.Unlocked = true;
            TutorialMisc.ShowCoverUndo(UndoButton.Instance.gameObject);
            InputManager.enableUndo = true;

            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 18){
            ProgressAtTurn = 24;
            InputManager.enableBoard = true;
            InputManager.enableParkingDeck = true;
            InputManager.enablePowerUp = true;
            InputManager.enableUndo = true;
        }

        if(TutorialProgress == 19){

            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_BULLDOZER);
            RequestPowerUpSlot.Unlocked = true;

            TutorialMisc.ShowCoverFull(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp   = true;
            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);

        }

        if(TutorialProgress == 20){
            ProgressAtTurn = 28;
            InputManager.enableBoard = true;
            InputManager.enableParkingDeck = true;
            InputManager.enablePowerUp = true;
            InputManager.enableUndo = true;
        }

        if(TutorialProgress == 21){

            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_SHUFFLE);
            RequestPowerUpSlot.Unlocked = true;

            TutorialMisc.ShowCoverFull(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp   = true;

            
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if(TutorialProgress == 22){
            // The last free-play phase, ending at turn 30.
            ProgressAtTurn = 30;
            InputManager.enableBoard = true;
            InputManager.enableParkingDeck = true;
            InputManager.enablePowerUp = true;
            InputManager.enableUndo = true;
        }

        if(TutorialProgress == 23){
            TutorialMisc.ShowCoverEverything();
            // Completion is recorded on entering step 23, before the final sound.
            MainMenu.CompleteTutorial();
            SoundManager.Play( SoundManager.Instance.ClipTutorialComplete );
        }

        // Each step past 23 re-enables every input.
        if(TutorialProgress > 23){
            InputManager.SetEnabledAllInput(true, true);
        }

    }

    /// <summary>
    /// Empty and without a base call, so nothing is checked or advanced here.
    /// </summary>
    public override void ActiveUpdate()
    {
    }
    #endregion

}
