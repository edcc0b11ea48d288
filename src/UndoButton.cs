/*
 * Undo button whose interactable state follows its lock flag and whether any previous game states
 * exist; outside the tutorial it unlocks on Start. A press, when undo input is enabled, hides
 * warnings and advances the tutorial if it is waiting for an undo. Unless an animation is running,
 * the press also sets the static RequestUndo flag and redraws.
 */
using UnityEngine;

public class UndoButton : MonoBehaviour {
    public static UndoButton Instance;

    public static bool RequestUndo = false;

    void Awake() {
        Instance = this;
    }

    #region INIT
    private bool _Unlocked;

    void Start () {
        if (!MatchCitySettings.IsTutorial) {
            Unlocked = true;
        }

        UpdateRenderer();
	}
    #endregion

    #region TAP
	public void OnButtonPressed() {
        if (InputManager.enableUndo) {

            PopUps.HideWarnings();
            
            #region TUTORIAL_ PROGRESS
            if(TutorialWalkthrough.Instance.RequiredUndo)
                TutorialWalkthrough.Instance.Progress();
            #endregion

            if (!GameLogic.InAnimation()) {
                RequestUndo = true;

                UpdateRenderer();
            }
        }
	}
    #endregion

    #region LOCK/UNLOCK
	public bool Unlocked {
		get { return _Unlocked; }
		set { 
			_Unlocked = value;
			UpdateRenderer();
		}
	}
	
	public void UpdateRenderer() {
		bool enabled = true;
		if(!Unlocked)
			enabled = false;

        if (GameStateManager.previousStates.Count == 0)
            enabled = false;

        GetComponent<UnityEngine.UI.Button>().interactable = enabled;
    }
    #endregion
}
