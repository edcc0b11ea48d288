using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A one-shot sound on its own persistent GameObject. SoundManager updates it each frame and
/// destroys it once it is dead.
/// </summary>
public class AWrap {
    public bool dead = false;
    public bool fadeAway = false;

    GameObject go;
    AudioSource source;

    float volume;
    bool played = false;

    public AWrap(AudioClip clip, float _volume = 1f, float pitch = 1f, bool ignoreAL = false) {
        _volume = Mathf.Clamp01(_volume);
        dead = false;

        go = new GameObject("Audio: " + clip.name);
        GameObject.DontDestroyOnLoad(go);

        source = (AudioSource)go.AddComponent(typeof(AudioSource));
        source.clip = clip;
        source.volume = volume = _volume;
        source.pitch = pitch;
        source.loop = false;

        if (ignoreAL)
            source.ignoreListenerPause = true;

        // If the clip data is not loaded yet, playback is left to Update, which starts it once
        // loading finishes.
        if (source.clip.loadState == AudioDataLoadState.Loaded) {
            source.Play();
            played = true;
        }
    }

    #region MANAGE_AUDIO
    public void Update() {
        if (played) {
            if (fadeAway) {
                // Fades at 2 per second, so a sound at full volume is silent after 0.5 s.
                source.volume = volume = Mathf.Clamp01(volume - Time.deltaTime * 2);
            }
            // A sound that stops only because the listener is paused is kept alive; reaching zero
            // volume also ends it.
            dead = ((!source.isPlaying) && (!AudioListener.pause)) || (volume == 0);
        }
        else {
            if (source.clip.loadState == AudioDataLoadState.Loaded) {
                source.Play();
                played = true;
            }
            
            dead = false;
        }
    }

    public void Destroy() {
        GameObject.Destroy(go);
    }
    #endregion
}

/// <summary>
/// Persistent singleton that crossfades between two music sources: each new track starts on the
/// idle source while the previous one fades out.
/// </summary>
public class SoundManager : MonoBehaviour {

    List<AWrap> aWraps = new List<AWrap>();

    AudioSource BGMSourceFade;
    public AudioSource BGMSourceMain;
    public AudioSource BGMSource1, BGMSource2;

    public static SoundManager Instance;

    [HideInInspector]
    public string BGM_MENU = "BGM_MENU";
    [HideInInspector]
    public string BGM_GAME_1 = "BGM_GAME_1";
    [HideInInspector]
    public string BGM_GAME_2 = "BGM_GAME_2";

    #region SFX
    [HideInInspector] public string ClipButtonClick = "ButtonClick";
    [HideInInspector] public string ClipCityComplete = "CityComplete";
    [HideInInspector] public string ClipClickAppear = "ClickAppear";
    [HideInInspector] public string ClipClickDown = "ClickDown";
    [HideInInspector] public string ClipClickUp = "ClickUp";
    [HideInInspector] public string ClipCombine = "Combine";
    [HideInInspector] public string ClipFire = "Fire";
    [HideInInspector] public string ClipGameOver = "GameOver";
    [HideInInspector] public string ClipLaugh = "Laugh";
    [HideInInspector] public string ClipShuffle = "Shuffle";
    [HideInInspector] public string ClipShuffle2 = "Shuffle2";
    [HideInInspector] public string ClipTrash = "Trash";
    [HideInInspector] public string ClipTutorialComplete = "TutorialComplete";
    [HideInInspector] public string ClipUFO = "UFO";
    [HideInInspector] public string ClipUndo = "Undo";
    [HideInInspector] public string ClipCowMoo = "CowMoo";
    [HideInInspector] public string ClipDinoFire = "DinoFire";
    [HideInInspector] public string ClipDinoStomp = "DinoStomp";
    [HideInInspector] public string ClipMeteorStrike = "MeteorStrike";
    [HideInInspector] public string ClipMeteorFall = "MeteorFall";
    [HideInInspector] public string ClipPaperFlip = "PaperFlip";
    #endregion

    #region MANAGE_SOUND_INSTANCE_CREATION
    /// <summary>
    /// Only the most recent music request is applied; a slower load that finishes later is dropped.
    /// </summary>
    static string latestBGMRequest = "";
    public static List<string> JunkBox = new List<string>();
    static int JunkBoxIndex = 0;
    /// <summary>
    /// Clips are cached by key for the life of the process; "loading" marks keys in flight, so
    /// concurrent requests wait instead of loading twice.
    /// </summary>
    static Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    static Dictionary<string, bool> loading = new Dictionary<string, bool>();
    static bool LoadedAllSFX = false;

    public static void Play(string clip) {
        if (PanelOptions.IsSFXEnable && Instance != null) {
            Instance.StartCoroutine(Instance._Play(clip, 1.0f, 1.0f, false));
        }
    }

    public IEnumerator _Play(string clip, float volume = 1f, float pitch = 1f, bool ignoreAL = false) {
        if (!MatchCitySettings.IsSoundOn()) {
            yield break;
        }

        AudioClipHandler handler = new AudioClipHandler();
        yield return StartCoroutine(GrabSound(clip, handler));
        // Volume is scaled by 0.8, so a request of 1.0 plays at 0.8.
        AWrap sound = new AWrap(handler.clip, volume * 0.8f, pitch, ignoreAL);
        aWraps.Add(sound);
    }

    /// <summary>
    /// JunkBox must not be empty.
    /// </summary>
    public static void PlayJunkBox() {
        JunkBoxIndex = 0;
        PlayBGM(JunkBox[JunkBoxIndex]);
    }

    public static void PlayBGM(string _BGM) {
        // The source that was playing becomes the fading one, and the idle source takes over as
        // main.
        Instance.BGMSourceFade = Instance.BGMSourceMain;
        if (Instance.BGMSourceMain == Instance.BGMSource2)
            Instance.BGMSourceMain = Instance.BGMSource1;
        else
            Instance.BGMSourceMain = Instance.BGMSource2;

        Instance.BGMSourceMain.time = 0;
        Instance.BGMSourceMain.clip = null;
        // The main source stays silent with no clip until loading finishes, so Update will not
        // start it early.
        Instance.BGMSourceMain.volume = 0;

        latestBGMRequest = _BGM;
        Instance.StartCoroutine(_PlayBGM(_BGM));
    }

    static IEnumerator _PlayBGM(string _BGM) {
        AudioClipHandler handler = new AudioClipHandler();
        yield return Instance.StartCoroutine(GrabSound(_BGM, handler));
        if (latestBGMRequest.Equals(_BGM)) {
            Instance.BGMSourceMain.clip = handler.clip;
            Instance.BGMSourceMain.volume = 1;
            if (PanelOptions.IsBGMEnable) {
                Instance.BGMSourceMain.Play();
            }
        }

        // Runs even when this request was superseded.
        ScreenHider.Show();
    }

    /// <summary>
    /// Keys starting with "BGM_" load from the BGM folder as .mp3, and all others load from SFX as
    /// .wav: "Combine" resolves to Audio/SFX/Combine.wav.
    /// </summary>
    public static IEnumerator GrabSound(string key, AudioClipHandler source = null) {
        if (!audioClips.ContainsKey(key)) {
            if (!loading.ContainsKey(key)) {
                loading.Add(key, true);
                
                string path = Application.dataPath;
                path = System.IO.Path.Combine(path, "StreamingAssets");

                #region ANDROID patch for WWW not finding the path
#if UNITY_ANDROID && !UNITY_EDITOR
                path = "jar:file://" + Application.dataPath + "!/assets/";
#endif
                #endregion

                path = System.IO.Path.Combine(path, "Audio");
                path = System.IO.Path.Combine(path, key.StartsWith("BGM_") ? "BGM" : "SFX");

                path = System.IO.Path.Combine(path, key + (key.StartsWith("BGM_") ? ".mp3" : ".wav"));
                WWW www = new WWW(path);
                #region ANDROID patch? wait for all strings to load
                www.threadPriority = ThreadPriority.Low;
                yield return www;
                #endregion

                AudioClip clip = www.GetAudioClip(false);
                yield return clip;
                audioClips.Add(key, clip);
                loading.Remove(key);
            }
            else {
                // Callers that find the key already loading poll every 50 ms until the first
                // loader stores the clip.
                while (!audioClips.ContainsKey(key)) {
                    yield return new WaitForSeconds(0.05f);
                }
            }
        }

        if (source != null)
            source.clip = audioClips[key];
    }
    #endregion

    #region STANDARD_METHODS
    /// <summary>
    /// The sound manager survives scene loads, and the last instance to wake becomes Instance.
    /// </summary>
    public void Awake() {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void Start() {
        Debug.Log("Facebook's Init() called");
    }
    #endregion

    #region OTHER_METHODS
    public void LoadAllSFX() {
        LoadedAllSFX = true;
    }

    bool killAllRequest = false;
    /// <summary>
    /// The request is only carried out on the next Update.
    /// </summary>
    public void KillAllRequest() { killAllRequest = true; }
    public void KillAll() {
        killAllRequest = false;
        for (int i = 0; i < aWraps.Count; ++i) {
            aWraps[i].fadeAway = true;
        }
    }
    #endregion

    #region MANAGE_PLAY_AND_PAUSE
    public void Update() {

        #region MANAGE_JUNKBOX
        // Moves to the next track 3 s before the current one ends so the fades overlap, wrapping
        // after the last track: with 3 tracks, index 2 goes to 0.
        if (PanelOptions.IsBGMEnable && BGMSourceMain.clip != null && BGMSourceMain.time > BGMSourceMain.clip.length - 3.0f && JunkBox.Count > 0) {
            JunkBoxIndex = (JunkBoxIndex + 1) % JunkBox.Count;
            PlayBGM(JunkBox[JunkBoxIndex]);
        }
        #endregion

        #region MANAGE_BGM_VOLUME
        if (BGMSourceFade != null) {
            // The outgoing source loses 1 volume per second, so it is silent 1 s after starting
            // from full.
            BGMSourceFade.volume -= Time.deltaTime;
        }
        #endregion

        #region KILLALL
        if (killAllRequest) {
            KillAll();
        }
        #endregion

        #region MANAGE_SFX
        for (int i = 0; i < aWraps.Count; ++i) {
            aWraps[i].Update();
            if (aWraps[i].dead) {
                aWraps[i].Destroy();
                // Decrementing i after removal stops the next element, which shifts into slot i,
                // from being skipped.
                aWraps.RemoveAt(i--);
            }
        }
        #endregion

        #region MANAGE_BGM_PLAY_AND_PAUSE
        if (PanelOptions.IsBGMEnable && BGMSourceMain.clip != null && !BGMSourceMain.isPlaying) {
            BGMSourceMain.Play();
        }
        // With music off, both sources are paused, including the one still fading.
        if (!PanelOptions.IsBGMEnable && BGMSource1.clip != null && BGMSource1.isPlaying) {
            BGMSource1.Pause();
        }
        if (!PanelOptions.IsBGMEnable && BGMSource2.clip != null && BGMSource2.isPlaying) {
            BGMSource2.Pause();
        }
        #endregion
    }

    public void Pause() {
        // A global pause; sounds created with ignoreAL keep playing.
        AudioListener.pause = true;
    }

    public void Resume() {
        AudioListener.pause = false;
    }

    public class AudioClipHandler {
        public AudioClip clip;
        public AudioClipHandler() { clip = null; }
    }
    #endregion
}
