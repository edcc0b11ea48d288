/*
 * Base class for tutorial levels. Subclasses override Progress for one-off setup on entering a
 * step and ActiveUpdate for repeated checks; both are empty here. Every property stores its value
 * on the walkthrough object rather than in this component, so walkthrough must be assigned before
 * any of them is read or written. The Require helpers bundle the common step setups: a board press
 * with or without a cover, or a power-up use.
 */
using UnityEngine;

public class TutorialBase : MonoBehaviour {

    public TutorialWalkthrough walkthrough;

    public GameObject[] TutorialSteps; // Tutorial things that opens up for this tutorial

    /// <summary>
    /// Reads and writes go straight to the walkthrough, so the step number is shared between it and
    /// any tutorial using it.
    /// </summary>
    public int TutorialProgress {
        get {
            return walkthrough.TutorialProgress;
        }
        set {
            walkthrough.TutorialProgress = value;
        }
    }

    #region Required Stuffs
    public Point RequiredSpot {
        get {
            return walkthrough.RequiredSpot;
        }
        set {
            walkthrough.RequiredSpot = value;
        }
    }

    public bool RequiredParking {
        get {
            return walkthrough.RequiredParking;
        }
        set {
            walkthrough.RequiredParking = value;
        }
    }

    public bool RequiredUndo {
        get {
            return walkthrough.RequiredUndo;
        }
        set {
            walkthrough.RequiredUndo = value;
        }
    }

    public int ProgressAtTurn {
        get {
            return walkthrough.ProgressAtTurn;
        }
        set {
            walkthrough.ProgressAtTurn = value;
        }
    }
    #endregion

    public PowerUpSlot RequestPowerUpSlot {
        get {
            return walkthrough.RequestPowerUpSlot;
        }
        set {
            walkthrough.RequestPowerUpSlot = value;
        }
    }

    #region Required Inputs
    /// <summary>
    /// These write the walkthrough's own flags, which are separate from the static InputManager
    /// flags that the subclasses in this document set.
    /// </summary>
    public bool enableNormalDeck {
        get {
            return walkthrough.enableNormalDeck;
        }
        set {
            walkthrough.enableNormalDeck = value;
        }
    }

    public bool enableParkingDeck {
        get {
            return walkthrough.enableParkingDeck;
        }
        set {
            walkthrough.enableParkingDeck = value;
        }
    }

    public bool enablePowerUp {
        get {
            return walkthrough.enablePowerUp;
        }
        set {
            walkthrough.enablePowerUp = value;
        }
    }

    public bool enableUndo {
        get {
            return walkthrough.enableUndo;
        }
        set {
            walkthrough.enableUndo = value;
        }
    }

     public bool enableHome {
        get {
            return walkthrough.enableHome;
        }
        set {
            walkthrough.enableHome = value;
        }
    }
    #endregion

    public virtual void Progress(){ }

    public virtual void ActiveUpdate(){

    }

    #region Required Actions
    /// <summary>
    /// RequiredSpot is set first because the board lookup reads it back through the walkthrough.
    /// </summary>
    public void RequirePressedAt(Point p){
        RequiredSpot = p;
        BoardSlot bs = Board.Instance.GetBoardSlot(RequiredSpot);
        DeckSlot.DeckSlotNormal.SetPosition(bs);
        TutorialMisc.ShowCoverFull(bs.gameObject);
        InputManager.enableBoard = true;
        SoundManager.Play(SoundManager.Instance.ClipClickAppear);
    }

    /// <summary>
    /// Records the spot and opens board input but leaves the deck slot and covers as they are, so
    /// callers position the deck themselves.
    /// </summary>
    public void RequirePressedAt_NoCover(Point p){
        RequiredSpot = p;
        InputManager.enableBoard = true;
        SoundManager.Play(SoundManager.Instance.ClipClickAppear);
    }

    /// <summary>
    /// Unlocks the requested slot after storing it on the walkthrough; the cover uses the power-up
    /// shape rather than a full cover.
    /// </summary>
    public void RequirePowerUp(POWER_UP_TYPE t){
        TutorialMisc.ShowCoverPowerup(PowerUpSlot.GetSlot(t).gameObject);
        InputManager.enablePowerUp   = true;
        RequestPowerUpSlot = PowerUpSlot.GetSlot(t);
        RequestPowerUpSlot.Unlocked = true;
    }
    #endregion

}
