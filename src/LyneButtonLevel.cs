/*
 * A level-select button that shows completion instead of a pressed look. Init reads whether its
 * level is complete, then hides the down background and recolours the label to match; palette
 * swaps reapply that colour. Pressing spins both backgrounds with a tween instead of changing
 * colours. A click only plays a note and marks the button clicked.
 */
using UnityEngine;
using Holoville.HOTween;

public class LyneButtonLevel : LyneButton 
{
    private LevelButton _btn;

    [HideInInspector]
    public Vector3 _AnimVec = Vector3.zero;
    private Tweener _Tweener;
    private TweenParms _tParams;

    private Transform _bg_trans;
    private Transform _bg_down_trans;

    private bool _level_complete;

    protected override void Awake()
    {
        base.Awake();

        MonoSingleton<GameView>.Instance.EventPaletteSwapped += UpdateLabelColour;

        _bg_trans = bg.transform;
        _bg_down_trans = bg_down.transform;
        _btn = GetComponent<LevelButton>();
        _tParams = new TweenParms();
        _tParams.NewProp("_AnimVec", new Vector3(0f,0f,90f));
        _tParams.Ease(EaseType.EaseInOutQuad);
        _tParams.OnUpdate(OnAnimUpdate);
        _tParams.OnComplete(OnAnimComplete);
    }

    public void Init() 
    {
        _clicked = false;

        _level_complete = false;

        switch(MonoSingleton<StateGame>.Instance.gameType)
        {
            case StateGame.GameType.Stage:
                // Completion is looked up by the current stage and this button's level index. Game
                // types other than Stage and Daily leave it false.
                _level_complete = MonoSingleton<PlayerPrefsManager>.Instance.IsLevelComplete(MonoSingleton<StateGame>.Instance.GetCurrentStage(), _btn.levelID);
                break;
            case StateGame.GameType.Daily:
                _level_complete = MonoSingleton<PlayerPrefsManager>.Instance.IsDailyLevelComplete(MonoSingleton<StateGame>.Instance.GetCurrentStage(), _btn.levelID);
                break;
        }

        if (_level_complete)
            bg_down.enabled = false;
        else
            bg_down.enabled = true;

        UpdateLabelColour();
    }

    void UpdateLabelColour()
    {
        if(_level_complete)
            label.color = MonoSingleton<GameView>.Instance.currentPalette.GetBackgroundColour();
        else
            label.color = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
    }

    protected override void OnLyneClick(GameObject go)
    {
        MonoSingleton<MusicController>.Instance.PlayNote(true);
        _clicked = true;
    }

    protected override void EnterDownState()
    {
        Animate();
    }

    protected override void ExitDownState()
    {
    }

    void Animate()
    {
        // Finishing any running tween before starting a new one keeps two tweens from driving
        // _AnimVec at once. Each press spins the backgrounds on z from 0 to 90 degrees over half a
        // second.
        if (_Tweener != null)
            _Tweener.Complete();

        _AnimVec = Vector3.zero;
        _Tweener = HOTween.To(this, 0.5f, _tParams);
    }

    private void OnAnimUpdate()
    {
        _bg_trans.localRotation = Quaternion.Euler(_AnimVec);
        _bg_down_trans.localRotation = Quaternion.Euler(_AnimVec);
    }

    private void OnAnimComplete()
    {
        // The end rotation is dropped, and both backgrounds return to zero rotation.
        _AnimVec = Vector3.zero;
        OnAnimUpdate();
    }
}
