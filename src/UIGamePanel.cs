/*
 * Fades this panel in when the Game state is entered and out when that state is exited or loses
 * focus; the panel starts invisible. After the pause slide finishes hiding, the panel fades back
 * in, but only if Game is again the current state.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIGamePanel : MonoBehaviour
{
    public PanelSlide pauseSlide;
    public float _AnimTime = 0.1f;

    UIPanel _Panel;

    TweenParms _TParamFadeOut;
    TweenParms _TParamFadeIn;
    Tweener _tweener;

    void Awake()
    {
        _Panel = GetComponent<UIPanel>();
        _Panel.alpha = 0;
        _TParamFadeOut = new TweenParms();
        _TParamFadeOut.NewProp("alpha", 0.0f);
        _TParamFadeOut.Ease(EaseType.EaseOutCubic);

        _TParamFadeIn = new TweenParms();
        _TParamFadeIn.NewProp("alpha", 1.0f);
        _TParamFadeIn.Ease(EaseType.EaseOutCubic);

        pauseSlide.EventHideAnimFinished += OnPauseSlideFinished;
        MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit += OnGameExit;
        MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventLostFocus += OnGameExit;
    }

    void OnGameEnter()
    {
        FadeIn();
    }

    void OnGameExit()
    {
        FadeOut();
    }

    void OnPauseSlideFinished()
    {
        if(MonoSingleton<GSM>.Instance.CurrentState() == MonoSingleton<GSM>.Instance[GSM.GameState.Game])
            FadeIn();
    }

    void FadeIn()
    {
        // Finishing the previous tween first jumps alpha to that tween's end value, so a fade-in
        // and a fade-out never run on the panel at once.
        if(_tweener != null)
            _tweener.Complete();
        _tweener = HOTween.To(_Panel, _AnimTime, _TParamFadeIn);
    }

    void FadeOut()
    {
        if(_tweener != null)
            _tweener.Complete();
        _tweener = HOTween.To(_Panel, _AnimTime, _TParamFadeOut);
    }
}
