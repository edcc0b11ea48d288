/*
 * Walks the player through the four power-ups and undo, with runs of free play in between. Each
 * teaching step asks for one power-up, a press at a point or an undo. Steps 7, 10 and 12 set a
 * deadline seven turns past the current turn and open more input. ActiveUpdate ends step 4 by
 * itself once turn 7 is reached and a good empty slot exists, which step 6 needs to pick its
 * target.
 */
using UnityEngine;

public class Tutorial4b3 : TutorialBase {

    public override void Progress()
    {
        if(TutorialProgress == 1){
            RequirePowerUp(POWER_UP_TYPE.POWER_UP_CRANE);
        }

        if(TutorialProgress == 2){
            RequirePressedAt(new Point(4,4));
        }

        if(TutorialProgress == 3){
            RequirePressedAt(new Point(3,3));
        }

        if(TutorialProgress == 4){
            InputManager.enableBoard = true;
        }

        if(TutorialProgress == 5){
            RequirePowerUp(POWER_UP_TYPE.POWER_UP_STAR);
        }

        if(TutorialProgress == 6){
            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.POCKET_GAMER;

            // Random.Range with int bounds excludes the upper one, so with 3 good slots the index
            // is 0, 1 or 2; step 4 only advanced when this list had entries.
            System.Collections.Generic.List<BoardSlot> good = GameLogic.GetAllGoodEmpty();
            BoardSlot bs = good[Random.Range(0, good.Count)];
            RequirePressedAt(bs.GetPoint());
        }

        if(TutorialProgress == 7){
            // Starting at turn 12, for example, the deadline becomes 19.
            ProgressAtTurn = GameStat.Turns + 7;
            InputManager.enableBoard     = true;
            InputManager.enablePowerUp   = true;
        }

        if(TutorialProgress == 8){
            RequirePowerUp(POWER_UP_TYPE.POWER_UP_SHUFFLE);
        }

        if(TutorialProgress == 9){
            TutorialMisc.ShowCoverUndo(UndoButton.Instance.gameObject);
            RequiredUndo = true;
            InputManager.enableUndo = true;
            UndoButton.Instance.Unlocked = true;
        }

        if(TutorialProgress == 10){
            // Harder draws start with this round of free play.
            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.HARD;

            ProgressAtTurn = GameStat.Turns + 7;
            InputManager.enableBoard     = true;
            InputManager.enablePowerUp   = true;
            InputManager.enableUndo      = true;
            InputManager.enableParkingDeck = true;
            DeckSlot.DeckSlotParking.Unlocked = true;

        }

        if(TutorialProgress == 11){
            RequirePowerUp(POWER_UP_TYPE.POWER_UP_BULLDOZER);
        }

        if(TutorialProgress == 12){
            ProgressAtTurn = GameStat.Turns + 7;
            InputManager.enableBoard     = true;
            InputManager.enablePowerUp   = true;
            InputManager.enableUndo      = true;
            InputManager.enableParkingDeck = true;
        }

        if(TutorialProgress == 13){
            // Steps 13 and 14 only cover the screen.
            TutorialMisc.ShowCoverEverything();
        }

        if(TutorialProgress == 14){

            TutorialMisc.ShowCoverEverything();
        }

        // Final setup: random draws, every input and the parking slot are opened.
        if(TutorialProgress == 15){
            HudManager.Instance.ButtonOptions.interactable = true;
            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.RANDOM;
            InputManager.enableBoard     = true;
            InputManager.enablePowerUp   = true;
            InputManager.enableUndo      = true;
            InputManager.enableParkingDeck = true;
            DeckSlot.DeckSlotParking.Unlocked = true;

        }
    }

    public override void ActiveUpdate()
    {
        base.ActiveUpdate();
        if(TutorialProgress == 4){
            // Compares against an absolute turn count, unlike the relative deadlines that Progress
            // sets.
            if(GameStat.Turns >= 7){
                System.Collections.Generic.List<BoardSlot> goodEmpty = GameLogic.GetAllGoodEmpty();
                if(goodEmpty.Count > 0){
                    TutorialWalkthrough.Instance.Progress();
                }
            }
        }

    }
}
