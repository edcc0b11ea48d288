/*
 * Runs a tutorial level whose steps alternate between full-screen covers, presses required at
 * fixed board points and stretches of free play. Progress sets up a step once. ActiveUpdate
 * re-applies the step 0 cover and the step 3 deck position, and it advances steps 5 and 8 by
 * itself, on a mouse click and when the quest menu opens. Step 9 ends with the medium draw type
 * and all four power-ups unlocked.
 */
using UnityEngine;

public class Tutorial4b1 : TutorialBase {

    public override void Progress()
    {
        if(TutorialProgress == 0){
            TutorialMisc.ShowCoverEverything();
        }

        if(TutorialProgress == 1){

            RequirePressedAt(new Point(1,1));
        }

        if(TutorialProgress == 2){
            // RequirePressedAt has already put a full cover on (1,0); HideAll then clears it so
            // the match-3 cover drawn next stands alone.
            RequirePressedAt(new Point(1,0));
            TutorialMisc.HideAll();
            BoardSlot bs = Board.Instance.GetBoardSlot(RequiredSpot);
            TutorialMisc.ShowCoverMatch3(bs.gameObject);
        }

        if(TutorialProgress == 3){
            TutorialMisc.ShowCoverEverything();
        }

        if(TutorialProgress == 4){
            RequirePressedAt(new Point(4,3));
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,3)));
        }

        if(TutorialProgress == 5){
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,1)));
        }

        if(TutorialProgress == 6){
            RequirePressedAt(new Point(2,4));
        }

        if(TutorialProgress == 7){
            InputManager.enableBoard     = true;
            // Five turns of free play, counted from the current turn.
            ProgressAtTurn = GameStat.Turns + 5;
        }


        if(TutorialProgress == 8){
            // Clearing both flags before the step starts waiting means an earlier menu opening
            // cannot advance it at once.
            TutorialWalkthrough.OpenQuestMenu = false;
            TutorialWalkthrough.CloseQuestMenu = false;
            HudManager.Instance.ButtonGoal.interactable = true;
            TutorialMisc.ShowCoverFull(HudManager.Instance.ButtonGoal.gameObject);
        }


        if(TutorialProgress == 9){
            TutorialMisc.ShowCoverEverything();

            DeckSlot.DrawType = DeckSlot.DRAW_TYPE.MEDIUM;
            UndoButton.Instance.Unlocked = true;

            HudManager.Instance.ButtonOptions.interactable = true;

            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_BULLDOZER).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_SHUFFLE).Unlocked = true;
            PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_STAR).Unlocked = true;
        }
    }

    public override void ActiveUpdate()
    {
        base.ActiveUpdate();
        if(TutorialProgress == 0){
            TutorialMisc.ShowCoverEverything();
        }

        if(TutorialProgress == 3){
            // Guards against the normal deck slot not existing yet.
            if(DeckSlot.DeckSlotNormal != null){
                DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,3)));
            }
        }

        if(TutorialProgress == 5){
            
            DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2,1)));
            // Any left-button press during step 5 advances; no spot is required.
            if (Input.GetMouseButtonDown(0))
            {
                TutorialWalkthrough.Instance.Progress();
            }
        }

        if(TutorialProgress == 8){
            if(TutorialWalkthrough.OpenQuestMenu){
                TutorialWalkthrough.Instance.Progress();
            }
        }
    }

}
