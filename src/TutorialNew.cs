/*
 * Scripts the tutorial as numbered steps. Progress sets up whichever step TutorialProgress names.
 * That means covering the screen, highlighting one board spot (RequiredSpot), power-up slot,
 * parking deck or undo button and enabling only that input, or opening free play until a turn
 * stored in ProgressAtTurn. ActiveUpdate keeps the deck slot over the spot to tap and raises the
 * draw difficulty. At step 12 it chooses where the star tile goes and advances the walkthrough
 * itself; step 14 depends on that choice.
 */
using UnityEngine;

public class TutorialNew : TutorialBase
{
    /// <summary>
    /// Filled by ActiveUpdate during step 12 with a random good empty slot, which step 14 makes the
    /// player tap; stays (0,0) until then.
    /// </summary>
    Point starPlacedPoint = new Point(0, 0);
    /// <summary>
    /// -1 until step 12 is first seen; after that it holds the turn after which EASY draws become
    /// MEDIUM.
    /// </summary>
    int turnTillNormal = -1;

    public override void Progress()
    {
        // Steps 0, 1, 4 and 8 only cover the screen, so this method enables no input for them.
        if (TutorialProgress == 0)
        {

            TutorialMisc.ShowCoverEverything();
        }

        if (TutorialProgress == 1)
        {
            TutorialMisc.ShowCoverEverything();
        }

        if (TutorialProgress == 2)
        {
            // Board steps store the spot to tap, highlight its slot and enable board input alone.
            RequiredSpot = MakePoint(1, 1);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 3)
        {

            RequiredSpot = MakePoint(1, 0);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 4)
        {
            TutorialMisc.ShowCoverEverything();
        }
        if (TutorialProgress == 5)
        {
            RequiredSpot = MakePoint(2, 5);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 6)
        {
            RequiredSpot = MakePoint(3, 2);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 7)
        {
            RequiredSpot = MakePoint(5, 1);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 8)
        {
            TutorialMisc.ShowCoverEverything();
        }

        if (TutorialProgress == 9)
        {
            // Power-up steps unlock the slot before highlighting it, so it is usable as soon as it
            // is shown.
            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_CRANE);
            RequestPowerUpSlot.Unlocked = true;
            TutorialMisc.ShowCoverPowerup(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 10)
        {
            RequiredSpot = MakePoint(5, 1);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }
        if (TutorialProgress == 11)
        {
            RequiredSpot = MakePoint(1, 4);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }
        // Step 12 leaves both board and power-ups open; ActiveUpdate ends it once 15 turns have
        // passed.
        if (TutorialProgress == 12)
        {
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;

        }

        if (TutorialProgress == 13)
        {
            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_STAR);
            RequestPowerUpSlot.Unlocked = true;
            TutorialMisc.ShowCoverPowerup(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 14)
        {
            InputManager.enableBoard = true;
            // A copy of the point chosen during step 12.
            RequiredSpot = new Point(starPlacedPoint.x, starPlacedPoint.y);
            TutorialMisc.ShowCoverFull(Board.Instance.GetBoardSlot(RequiredSpot).gameObject);
            InputManager.enableBoard = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 15)
        {
            // Free-play step: at turn 10, for example, this stores 18, eight turns ahead.
            ProgressAtTurn = GameStat.Turns + 8;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
        }

        if (TutorialProgress == 16)
        {
            // Parking step: unlocks the parking deck and enables it together with the normal deck.
            RequiredParking = true;
            DeckSlot.DeckSlotParking.Unlocked = true;
            TutorialMisc.ShowCoverParking(DeckSlot.DeckSlotParking.gameObject);
            InputManager.enableParkingDeck = true;
            InputManager.enableNormalDeck = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 17)
        {

            ProgressAtTurn = GameStat.Turns + 7;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
            InputManager.enableParkingDeck = true;
        }

        if (TutorialProgress == 18)
        {

            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_SHUFFLE);
            RequestPowerUpSlot.Unlocked = true;
            TutorialMisc.ShowCoverPowerup(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }


        if (TutorialProgress == 19)
        {
            // Undo step: the button is unlocked and highlighted, with only undo input enabled.
            RequiredUndo = true;
            UndoButton.Instance.Unlocked = true;
            TutorialMisc.ShowCoverUndo(UndoButton.Instance.gameObject);
            InputManager.enableUndo = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 20)
        {
            ProgressAtTurn = GameStat.Turns + 7;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;
        }

        if (TutorialProgress == 21)
        {

            RequestPowerUpSlot = PowerUpSlot.GetSlot(POWER_UP_TYPE.POWER_UP_BULLDOZER);
            RequestPowerUpSlot.Unlocked = true;
            TutorialMisc.ShowCoverPowerup(RequestPowerUpSlot.gameObject);
            InputManager.enablePowerUp = true;
            SoundManager.Play(SoundManager.Instance.ClipClickAppear);
        }

        if (TutorialProgress == 22)
        {
            // Only one free turn follows the bulldozer step.
            ProgressAtTurn = GameStat.Turns + 1;
            InputManager.enableBoard = true;
            InputManager.enablePowerUp = true;
            InputManager.enableParkingDeck = true;
            InputManager.enableUndo = true;

        }

        if (TutorialProgress == 23)
        {
            // Step 23 completes the tutorial; ActiveUpdate also switches draws to HARD at this
            // step.
            MainMenu.CompleteTutorial();
            SoundManager.Play(SoundManager.Instance.ClipTutorialComplete);
        }



        // Once past the last defined step, all input is restored.
        if (TutorialProgress >= TutorialSteps.Length)
        {
            InputManager.SetEnabledAllInput(true, true);
        }
    }

    private Point MakePoint(int x, int y)
    {
        return new Point(x, y);
    }

    /// <summary>
    /// Board and deck work needs the tutorial on and both the board and normal deck slot present;
    /// the star-placement check at the end sits outside that guard.
    /// </summary>
    public override void ActiveUpdate()
    {
        if (MatchCitySettings.IsTutorial && Board.Instance != null && DeckSlot.DeckSlotNormal != null)
        {
            {
                if (TutorialProgress == 0)
                {

                    // Step 0 re-applies the full cover every frame rather than once.
                    TutorialMisc.ShowCoverEverything();
                }
            }
            {
                // The deck slot follows RequiredSpot, but the step checks below run afterward and
                // override it. Steps 0 and 1 put it over (1,1), step 2's spot, and step 4 over
                // (2,5), step 5's spot, so it already sits where the next tap will be asked for.
                if (RequiredSpot != null)
                {
                    DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(RequiredSpot));
                }

                if (TutorialProgress == 0)
                {
                    DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(1, 1)));
                }

                if (TutorialProgress == 1)
                {
                    DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(1, 1)));
                }

                if (TutorialProgress == 4)
                {
                    DeckSlot.DeckSlotNormal.SetPosition(Board.Instance.GetBoardSlot(new Point(2, 5)));
                }
            }

            {
                if (TutorialProgress == 12 && turnTillNormal == -1)
                {
                    // For example, reaching step 12 at turn 9 stores 14, and MEDIUM draws begin at
                    // turn 15.
                    turnTillNormal = GameStat.Turns + 5;
                }

                // Draws stay EASY until five turns after step 12.
                if (turnTillNormal != -1 && GameStat.Turns > turnTillNormal && DeckSlot.DrawType == DeckSlot.DRAW_TYPE.EASY)
                {
                    // The EASY check makes this a one-way switch that never lowers a harder draw
                    // type.
                    DeckSlot.DrawType = DeckSlot.DRAW_TYPE.MEDIUM;
                }
                if (TutorialProgress == 23)
                {
                    DeckSlot.DrawType = DeckSlot.DRAW_TYPE.HARD;

                }
            }
        }

        // Waits until at least 15 turns have passed; if no good empty slot exists yet, it tries
        // again on a later frame.
        if (TutorialProgress == 12 && GameStat.Turns >= 15)
        {
            var emptyslots = GameLogic.GetAllGoodEmpty();
            if (emptyslots.Count > 0)
            {

                Debug.Log("Possible Count" + emptyslots.Count);
                // Integer Random.Range excludes Count, so the index always names an element.
                var rdmSlot = emptyslots[Random.Range(0, emptyslots.Count)];

                starPlacedPoint = new Point(rdmSlot.xPos, rdmSlot.yPos);

                // starPlacedPoint is set just before advancing, so step 14 can read it.
                walkthrough.Progress();
            }
        }
    }
}
