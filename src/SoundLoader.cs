/*
 * Caps the frame rate at 60 and, when no SoundManager instance exists yet, instantiates the prefab
 * and initializes the AppsFlyer, CrossLeaderboard and Everyplay helpers.
 */
using UnityEngine;

public class SoundLoader : MonoBehaviour {
    public GameObject prefab;

    #region INIT
    void Awake() {
		// 60fps is good enough!!!
		Application.targetFrameRate = 60;

        if (SoundManager.Instance == null) {
            Instantiate(prefab);
            AppsFlyerHelper.Init();
            CrossLeaderboard.Init();

            EveryplayHelper.Initialize();
        }
    }
    #endregion
}
