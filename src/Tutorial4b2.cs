/*
 * Teaches the parking deck. Steps 0 to 2 cover and unlock the parking slot and require its use,
 * and step 3 asks for a press where the parked tile can legally go. ActiveUpdate keeps the step 0
 * setup applied and moves on from step 1 as soon as such a slot exists. Steps 4 and 5 open the
 * inputs again.
 */
using UnityEngine;

public class Tutorial4b2 : TutorialBase {

    public override void Progress()
    {
        if(TutorialProgress == 0){

        }

        if(TutorialProgress == 1){
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
            UndoButton.Instance.Unlocked = true;

            HudManager.Instance.ButtonOptions.interactable = true;
            HudManager.Instance.ButtonGoal.interactable = true;
            UndoButton.Instance.Unlocked = true;

            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_BULLDOZER).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_SHUFFLE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_STAR).Unlocked = true;
   
        }

        if(TutorialProgress == 2){
            TutorialMisc.ShowCoverFull(DeckSlot.DeckSlotParking.gameObject);
            DeckSlot.DeckSlotParking.Unlocked = true;
            RequiredParking = true;
            InputManager.enableParkingDeck = true;
        }

        if(TutorialProgress == 3){

            // Candidate slots come from the parking tile's type and level; only the first one is
            // used.
            System.Collections.Generic.List<BoardSlot> availables = GameLogic.GetLegitTutorialSlot(
                DeckSlot.DeckSlotParking.TileType, DeckSlot.DeckSlotParking.TileLevel );
            // With no candidate, no spot is required and the deck is not moved, so the step sets
            // nothing up.
            if(availables.Count > 0){
                Point p = availables[0].GetPoint();
                BoardSlot bs = Board.Instance.GetBoardSlot(p);
                DeckSlot.DeckSlotNormal.SetPosition(bs);
                RequirePressedAt(p);
            }
        }

        if(TutorialProgress == 4){
            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
        }

        if(TutorialProgress == 5){
            InputManager.SetEnabledAllInput(true,true);
        }

    }

    public override void ActiveUpdate()
    {
        base.ActiveUpdate();
        if(TutorialProgress == 0){
            // The parking slot may not exist yet, so the cover and unlock wait for it, while the
            // required-parking and input flags are set on every call.
            if(DeckSlot.DeckSlotParking != null){
                TutorialMisc.ShowCoverFull(DeckSlot.DeckSlotParking.gameObject);
                DeckSlot.DeckSlotParking.Unlocked = true;
            }
            RequiredParking = true;
            InputManager.enableParkingDeck = true;
        }

        if(TutorialProgress == 1){
            if(DeckSlot.DeckSlotParking != null){
                System.Collections.Generic.List<BoardSlot> availables = GameLogic.GetLegitTutorialSlot(DeckSlot.DeckSlotParking.TileType, DeckSlot.DeckSlotParking.TileLevel);
                // Advances only once the parked tile has at least one legal slot; step 3 looks
                // that list up again.
                if(availables.Count > 0){
                    TutorialWalkthrough.Instance.Progress();
                }
            }
        }
    }
}
