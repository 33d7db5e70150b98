/*
 * Runs the tryte viewer screen. Show slides two full-screen splash meshes in from each side,
 * tweens their colour from the palette's positive colour to the splash background, and only then
 * pushes TryteView on GSM. Entering that state fades in the UI panel and, two frames later,
 * selects the first clue tryte. Hide reverses the sequence: it fades the UI, tweens the colour
 * back, pops the state, slides the halves off and finally disables everything. SetSelectedTryte
 * stores the id, raises EventSelectedTryteChanged and updates the label with the code GetTryteName
 * builds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class StateTryteView : MonoSingleton<StateTryteView> {

    public const float _anim_base_time = 1f;
    public const float _anim_fade_time = 0.25f;
    public const float _anim_alpha_out = 0.25f;

    private const float _time_tween_half_pos = 1.5f;		// speed of half-bg animating into screen centre
    private const float _time_tween_colour = 1.0f;		// speed of splash bg actually changing to new colour
    private const float _time_tween_panel_alpha = 0.5f;	// speed of UI fading in/out

    public GameObject _btn_back;
    public UIPanel[] panels;
    public UIMeshSplash sprite_bg_half_0;
    public UIMeshSplash sprite_bg_half_1;
    public UIScrollView scroll_view;
    public UIPanel panel_ui;
    public UILabel selected_label;

    bool _InState;

    [HideInInspector]
    public int _selected_tryte = -1;

    /// <summary>
    /// OnTryteExit is empty, so exit and lost focus leave _InState as it is; only Hide and
    /// OnHideComplete clear it.
    /// </summary>
    public override void Init () {
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventEnter += OnTryteEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventGainedFocus += OnTryteEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventUpdate += OnTryteUpdate;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventExit += OnTryteExit;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventLostFocus += OnTryteExit;

        // first turn things off
        panel_ui.enabled = false;
        panel_ui.alpha = 0f;
        for (int i = 0; i < panels.Length; i++) {
            panels[i].enabled = false;
        }
        scroll_view.enabled = false;
        sprite_bg_half_0.enabled = false;
        sprite_bg_half_1.enabled = false;
        sprite_bg_half_0.alpha = 0f;
        sprite_bg_half_1.alpha = 0f;
        // Each half is a full screen wide and 10 units taller than the screen, and it is parked
        // one full width off its side, so both start off-screen.
        sprite_bg_half_0.scale_vec = new Vector2(Screen.width, Screen.height + 10f);
        sprite_bg_half_1.scale_vec = new Vector2(Screen.width, Screen.height + 10f);
        sprite_bg_half_0.transform.localPosition = new Vector3(-Screen.width, 0f, 5);
        sprite_bg_half_1.transform.localPosition = new Vector3(Screen.width, 0f, 5);
        sprite_bg_half_0.MarkAsChanged();
        sprite_bg_half_1.MarkAsChanged();
    }

    void OnTryteEnter () {
        _InState = true;
        panel_ui.enabled = true;

        TweenParms parms = new TweenParms();
        parms.NewProp("alpha", 1f);
        // Fades the UI panel from its current alpha to 1 over 0.5 seconds.
        HOTween.To(panel_ui, _time_tween_panel_alpha, parms);
        StartCoroutine(WaitAndSelectFirst());
    }

    IEnumerator WaitAndSelectFirst () {
        // Waits until the end of two frames before selecting, so the selection happens after the
        // panel has been enabled for two rendered frames.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SetSelectedTryte(MonoSingleton<TryteManager>.Instance.GetTryteClueID(0));
    }

    void OnTryteUpdate () {
        if (!_InState) {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            _btn_back.SendMessage("OnClick");
        }
    }

    void OnTryteExit () {

    }

    public void SetSelectedTryte (int tryte_id) {
        _selected_tryte = tryte_id;
        // Subscribers run before the label text changes.
        if (EventSelectedTryteChanged != null) {
            EventSelectedTryteChanged();
        }
        selected_label.text = GetTryteName(tryte_id);
    }

    public string GetTryteName (int tryte_id) {
        // The id indexes _codes directly, so an id outside the array throws
        // IndexOutOfRangeException.
        TryteCodeObject code_object = MonoSingleton<TryteManager>.Instance.code._codes[tryte_id];
        bool is_special = false;
        if (code_object._special_id >= 0) {
            is_special = true;
        }
        string return_value = string.Empty;
        // Shown numbers are one-based: id 0 is displayed as 001.
        tryte_id ++;
        string _letter = "A";
        // A _special_id below 0 keeps "A"; 0 to 10 gives "Z", 11 to 12 "X" and 13 to 14 "Y"; 15
        // and above fall through and keep "A".
        if (is_special) {
            if (code_object._special_id < 11) {
                _letter = "Z";
            } else if (code_object._special_id < 13) {
                _letter = "X";
            } else if (code_object._special_id < 15) {
                _letter = "Y";
            }
        }
        return_value = tryte_id.ToString();
        // Zero-pads to three digits: id 41 becomes 42, which gives "042", and with _special_id 12
        // the result is "X042". Id 999 becomes 1000 and keeps four digits.
        if (tryte_id < 100) {
            return_value = "0" + return_value;
            if (tryte_id < 10) {
                return_value = "0" + return_value;
            }
        }
        return_value = _letter + return_value;
        return return_value;
    }

    public void OnReturnPressed () {
        if (!_InState) {
            return;
        }
        Hide();
    }

    public void Show () {
        for (int i = 0; i < panels.Length; i++) {
            panels[i].enabled = true;
        }
        scroll_view.enabled = true;
        sprite_bg_half_0.enabled = true;
        sprite_bg_half_1.enabled = true;
        // Alpha goes back to 1 because Init set it to 0. Both halves start at the palette's
        // positive colour, so the later colour tween runs from there.
        sprite_bg_half_0.alpha = 1f;
        sprite_bg_half_1.alpha = 1f;
        sprite_bg_half_0.custom_colour = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
        sprite_bg_half_1.custom_colour = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
        sprite_bg_half_0.MarkAsChanged();
        sprite_bg_half_1.MarkAsChanged();

        TweenParms parms = new TweenParms();
        // Each half moves to half a screen width from centre, so together they cover the screen.
        // On a 1920-wide screen the left half stops at -960. Both tweens share one duration, so
        // only the second needs the completion callback.
        parms.NewProp("localPosition", new Vector3(-Screen.width * 0.5f, 0f, 5));
        parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(sprite_bg_half_0.transform, _time_tween_half_pos, parms);
        parms = new TweenParms();
        parms.NewProp("localPosition", new Vector3(Screen.width * 0.5f, 0f, 5));
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnComplete(OnShowHalfAnimComplete);
        HOTween.To(sprite_bg_half_1.transform, _time_tween_half_pos, parms);
    }

    void OnShowHalfAnimComplete() {
        TweenParms parms = new TweenParms();
        // Only the second colour tween carries OnUpdate, which marks both meshes as changed on
        // each step so both redraw while their colours change.
        parms.NewProp("custom_colour", MonoSingleton<GameView>.Instance.splash_bg);
        parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(sprite_bg_half_0, _time_tween_colour, parms);
        parms = new TweenParms();
        parms.NewProp("custom_colour", MonoSingleton<GameView>.Instance.splash_bg);
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnUpdate(OnMeshColourTweenUpdate);
        parms.OnComplete(OnShowComplete);
        HOTween.To(sprite_bg_half_1, _time_tween_colour, parms);
    }

    void OnMeshColourTweenUpdate() {
        sprite_bg_half_0.MarkAsChanged();
        sprite_bg_half_1.MarkAsChanged();
    }

    void OnShowComplete() {
        // The state is pushed only after the whole show sequence, so OnTryteEnter's UI fade and
        // first selection follow the animation.
        MonoSingleton<GSM>.Instance.PushState(GSM.GameState.TryteView);
    }

    void Hide () {
        // Input is turned off at once, before any of the hide tweens run.
        _InState = false;

        TweenParms parms = new TweenParms();
        parms.NewProp("alpha", 0f);
        HOTween.To(panel_ui, _time_tween_panel_alpha, parms);

        parms = new TweenParms();
        parms.NewProp("custom_colour", MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
        parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(sprite_bg_half_0, _time_tween_colour, parms);
        parms = new TweenParms();
        parms.NewProp("custom_colour", MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnUpdate(OnMeshColourTweenUpdate);
        parms.OnComplete(OnHideColourTweenComplete);
        HOTween.To(sprite_bg_half_1, _time_tween_colour, parms);
    }

    void OnHideColourTweenComplete() {
        // The state is popped as soon as the colour is back to the palette colour, before the
        // halves slide off-screen.
        MonoSingleton<GSM>.Instance.PopState();
        TweenParms parms = new TweenParms();
        parms.NewProp("localPosition", new Vector3(-Screen.width, 0f, 5));
        parms.Ease(EaseType.EaseInOutQuad);
        HOTween.To(sprite_bg_half_0.transform, _time_tween_half_pos, parms);
        parms = new TweenParms();
        parms.NewProp("localPosition", new Vector3(Screen.width, 0f, 5));
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnComplete(OnHideComplete);
        HOTween.To(sprite_bg_half_1.transform, _time_tween_half_pos, parms);
    }

    void OnHideComplete() {
        _InState = false;
        for (int i = 0; i < panels.Length; i++) {
            panels[i].enabled = false;
        }
        scroll_view.enabled = false;
        panel_ui.enabled = false;
        sprite_bg_half_0.enabled = false;
        sprite_bg_half_1.enabled = false;
    }

    /// <summary>
    /// Raised by SetSelectedTryte with no arguments; listeners read _selected_tryte themselves.
    /// </summary>
    public event Delegates.VoidDelegate EventSelectedTryteChanged;
}
