/*
 * Plays game music by subscribing in Init to cell touches, menu updates and game enter and exit
 * events. Outside a game, focused and unfocused menu updates both advance one shared timer that
 * plays ambient notes at random intervals. Entering a game pauses that timer and hooks the
 * level-load and level-end events; exiting unhooks them, so each enter must pair with an exit.
 */
using System.Xml.Serialization;
using UnityEngine;

public class MusicController : MonoSingleton<MusicController> {
  const float _amb_min_time = 6.5f;
  const float _amb_time_var = 3.5f;

  private CMajorModes _CMajor;
  /// <summary>
  /// Seconds until the first ambient note; later gaps are 6.5 plus a random 0 to 3.5, so 6.5 to 10
  /// seconds.
  /// </summary>
  private float _next_amb_note = 1f;
  private float _amb_timer;
  private bool _in_game;
  private Transform _this_transform;
  private bool mode1;
  private string _glamour = "glamour";
  private string _menu_amb = "_menu_amb";


  public override void Init() {
    _this_transform = transform;
    _CMajor = new CMajorModes();

    TargetManager.Instance.EventCellTouched += OnCellTouched;
    GSM.Instance[GSM.GameState.Menu].EventUpdate += OnMenuUpdate;
    GSM.Instance[GSM.GameState.Menu].EventUnfocusedUpdate += OnMenuUnfocusedUpdate;
    GSM.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
    GSM.Instance[GSM.GameState.Game].EventExit += OnGameExit;
  }

  void OnMenuUpdate() {
    UpdateMenuAmb();
  }

  void OnMenuUnfocusedUpdate() {
    UpdateMenuAmb();
  }

  void OnGameEnter() {
    _in_game = true;
    StateGame.Instance.EventLevelLoaded += OnLevelLoaded;
    StateGame.Instance.GetState(StateGame.GameStage.EndingLevel).EventEnter += OnLevelComplete;
  }

  void OnGameExit() {
    _in_game = false;
    // After leaving a game, the menu waits 10 seconds before its next ambient note.
    _next_amb_note = 10f;
    _amb_timer = 0f;

    StateGame.Instance.EventLevelLoaded -= OnLevelLoaded;
    StateGame.Instance.GetState(StateGame.GameStage.EndingLevel).EventEnter -= OnLevelComplete;
  }

  void UpdateMenuAmb() {
    if (_in_game) {
      return;
    }

    _amb_timer += Time.deltaTime;

    if (_amb_timer >= _next_amb_note) {
      PlayMenuAmbNote();
      // Reset to zero rather than subtracting, so any overshoot past the interval is dropped.
      _amb_timer = 0;
      _next_amb_note = _amb_min_time + UnityEngine.Random.Range(0f, _amb_time_var);
    }
  }

  public void PlayNote(bool lowpass = false) {
    _CMajor.PlayNote(lowpass);
  }

  private void OnLevelLoaded() {
    // mode1 starts false, so the first loaded level uses IONIAN, the second DORIAN, and so on
    // alternately.
    if (mode1) {
      _CMajor.SetMode(_CMajor.DORIAN);
    } else {
      _CMajor.SetMode(_CMajor.IONIAN);
    }
    mode1 = !mode1;
  }

  private void OnLevelComplete() {
    AudioController.Play(_glamour, _this_transform);
  }

  public void PlayMenuAmbNote() {
    AudioController.Play(_menu_amb, _this_transform);
  }

  private void Update() {
  }

  void OnCellTouched() {
    _CMajor.PlayNote(false);
  }
}
