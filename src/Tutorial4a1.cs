/*
 * Drives one tutorial level. Progress runs the setup for whichever step TutorialProgress holds,
 * and ActiveUpdate keeps step 3's deck position in place. Early steps put the normal deck slot on
 * chosen board slots and ask for a press at a given point. Later steps unlock the parking deck and
 * undo for a few turns each, and every step from 13 on opens the board, parking deck and undo. All
 * step state lives on the walkthrough through TutorialBase, so each branch only sets flags and
 * positions there or on shared singletons.
 */
using UnityEngine;

public class Tutorial4a1 : TutorialBase {

    public override void Progress()
    {
        // Steps 0, 6 and 12 have no setup here, so nothing changes on entering them.
        if(TutorialProgress == 0){

        }

        if(TutorialProgress == 1){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(1,1)));
            RequirePressedAt_NoCover(new Point(1,1));
        }

        if(TutorialProgress == 2){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(1,0)));
            RequirePressedAt_NoCover(new Point(1,0)); 
        }

        if(TutorialProgress == 3){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,3)));
        }

        // The deck slot sits at (2,3) while the required press is at (4,3); the no-cover variant
        // neither moves the deck nor covers the board.
        if(TutorialProgress == 4){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,3)));
            RequirePressedAt_NoCover(new Point(4,3));
        }

        if(TutorialProgress == 5){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,0)));
            RequirePressedAt_NoCover(new Point(2,4));
        }

        if(TutorialProgress == 7){
            DeckSlot.DeckSlotParking.Unlocked = true;
            InputManager.enableParkingDeck = true;
            InputManager.enableBoard = true;
            // The deadline is relative: at turn 10 this gives 16, six turns of free play from now.
            ProgressAtTurn = GameStat.Turns + 6;
        }

        if(TutorialProgress == 8){
            InputManager.enableParkingDeck = true;
            RequiredParking = true;
        }

        if(TutorialProgress == 9){
            InputManager.enableParkingDeck = true;
            InputManager.enableBoard = true;
            ProgressAtTurn = GameStat.Turns + 6;
        }

        if(TutorialProgress == 10){
            UndoButton.Instance.Unlocked = true;
            InputManager.enableUndo = true;
            RequiredUndo = true;
        }

        if(TutorialProgress == 11){
            InputManager.enableUndo = true;
            InputManager.enableParkingDeck = true;
            InputManager.enableBoard = true;
            ProgressAtTurn = GameStat.Turns + 6;
        }

        // Uses >= so every later step re-applies the full unlock, not only step 13.
        if(TutorialProgress >= 13){
            DeckSlot.DeckSlotParking.Unlocked = true;
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;
            InputManager.enableBoard = true;

            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;
            UndoButton.Instance.Unlocked = true;
        
            HudManager.Instance.ButtonOptions.interactable = true;
        }
    }

    public override void ActiveUpdate()
    {
        base.ActiveUpdate();

        if(TutorialProgress == 3){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,3)));
        }
    }

}
