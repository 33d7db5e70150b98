/*
 * Drives the stage-select screen through handlers registered on the GSM state machine. Entering
 * the state sets StateGame to stage play on a 4x8 grid and lays out background cells, skipping
 * those in _IgnoreList. Key presses and button handlers either pick a fixed stage or load
 * Generation presets, then slide the view left and push LevelSelect. Back slides the view right
 * and pops the state. _InState gates the input handlers and AnimateToLevelSelect, so they do
 * nothing before entry, after exit or during a slide.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateStageSelect : MonoSingleton<StateStageSelect> {

    public GameObject _btn_back;

    /// <summary>
    /// x is the column count walked by IgnoreRow and y the row count, giving 4 columns by 8 rows.
    /// </summary>
    IntVector2 _GridSize = new IntVector2(4, 8);
    bool _InState;

    /// <summary>
    /// Rows 0 to 6 are ignored whole, plus cell (0,7), so 29 of the 32 cells are skipped and only
    /// columns 1 to 3 of row 7 get background cells.
    /// </summary>
    HashSet<IntVector2> _IgnoreList;

    void Awake () {
        // Gaining focus reuses the enter handler, so popping back from LevelSelect redoes the
        // setup and re-enables input; losing focus reuses the exit handler and turns input off.
        MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventEnter += OnStageSelectEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventGainedFocus += OnStageSelectEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventUpdate += OnStageSelectUpdate;
        MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventExit += OnStageSelectExit;
        MonoSingleton<GSM>.Instance[GSM.GameState.StageSelect].EventLostFocus += OnStageSelectExit;

        _IgnoreList = new HashSet<IntVector2>();
        IgnoreRow(0);
        IgnoreRow(1);
        IgnoreRow(2);
        IgnoreRow(3);
        IgnoreRow(4);
        IgnoreRow(5);
        IgnoreRow(6);
        _IgnoreList.Add(new IntVector2(0, 7));
    }

    void IgnoreRow (int row) {
        for (int i = 0; i < _GridSize.x; i++) {
            _IgnoreList.Add(new IntVector2(i, row));
        }
    }

    void OnStageSelectEnter () {
        // On first boot this returns early, so _InState stays false and no key or button on this
        // screen responds.
        if (MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot()) {
            return;
        }
        _InState = true;
        // Stage 0 is the default, so Return or Right Arrow pressed straight after entry continues
        // with stage 0.
        MonoSingleton<StateGame>.Instance.SetStage(0);
        MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Stage;
        MonoSingleton<StateGame>.Instance.SetGridSize(_GridSize);
        MonoSingleton<BackgroundView>.Instance.PlaceCells(_IgnoreList, BackgroundView.CellPadding.Horizontal);
        MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.None, false, null);
    }

    void OnStageSelectUpdate() {
        if (_InState) {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.RightArrow)) {
                AnimateToLevelSelect ();
            }
            if (Input.GetKeyDown(KeyCode.Escape)|| Input.GetKeyDown(KeyCode.LeftArrow)) {
                // Goes through the back button's OnClick with SendMessage instead of calling
                // BackPressed directly.
                _btn_back.SendMessage("OnClick");
            }
        }
    }

    void OnStageSelectExit() {
        _InState = false;
    }

    void OnStage00ButtonPressed() {
        if (_InState) {
            MonoSingleton<StateGame>.Instance.SetStage(0);
            MonoSingleton<StateGame>.Instance.SetLevel(0);
            MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Stage;
            AnimateToLevelSelect ();
        }
    }

    void OnStage01ButtonPressed() {
        if (_InState) {
            MonoSingleton<StateGame>.Instance.SetStage(1);
            MonoSingleton<StateGame>.Instance.SetLevel(0);
            MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Stage;
            AnimateToLevelSelect ();
        }
    }

    void OnRandom0Pressed () {
        if (!_InState) return;
        // Each random preset writes grid size, three line lengths and a crossing cap into
        // Generation, then switches the game type to Generate; OnRandom2Pressed sets lyne3Length
        // to 0.
        MonoSingleton<Generation>.Instance.sizex = 3;
        MonoSingleton<Generation>.Instance.sizey = 4;

        MonoSingleton<Generation>.Instance.lyne1Length = 4;
        MonoSingleton<Generation>.Instance.lyne2Length = 3;
        MonoSingleton<Generation>.Instance.lyne3Length = 3;

        MonoSingleton<Generation>.Instance.maxNumCrossing = 2;

        MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Generate;
        AnimateToLevelSelect();
    }

    void OnRandom1Pressed () {
        if (!_InState) return;
        MonoSingleton<Generation>.Instance.sizex = 4;
        MonoSingleton<Generation>.Instance.sizey = 6;

        MonoSingleton<Generation>.Instance.lyne1Length = 10;
        MonoSingleton<Generation>.Instance.lyne2Length = 8;
        MonoSingleton<Generation>.Instance.lyne3Length = 5;

        MonoSingleton<Generation>.Instance.maxNumCrossing = 2;

        MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Generate;
        AnimateToLevelSelect();
    }

    void OnRandom2Pressed () {
        if (!_InState) return;
        MonoSingleton<Generation>.Instance.sizex = 3;
        MonoSingleton<Generation>.Instance.sizey = 4;

        MonoSingleton<Generation>.Instance.lyne1Length = 7;
        MonoSingleton<Generation>.Instance.lyne2Length = 6;
        MonoSingleton<Generation>.Instance.lyne3Length = 0;

        MonoSingleton<Generation>.Instance.maxNumCrossing = 4;

        MonoSingleton<StateGame>.Instance.gameType = StateGame.GameType.Generate;
        AnimateToLevelSelect();
    }

    void BackPressed () {
        if (!_InState) return;
        AnimateToMain();
    }

    public void AnimateToLevelSelect () {
        // _InState is cleared before the slide starts, so repeated presses during the animation
        // are ignored; EnterLevelSelect runs only as the animation's completion callback.
        if (!_InState) return;
        _InState = false;
        MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Left, true, EnterLevelSelect);
    }

    void EnterLevelSelect () {
        // Before LevelSelect is pushed, the view is placed at the world point for screen position
        // (2,0,0); EnterMain mirrors this with (-2,0,0) for the opposite slide.
        Vector3 position = MonoSingleton<Grid>.Instance.ScreenToWorld (new Vector3 (2, 0, 0));
        MonoSingleton<GameView>.Instance.SetPosition (position);
        MonoSingleton<GSM>.Instance.PushState (GSM.GameState.LevelSelect);
    }

    void AnimateToMain() {
        // This has no _InState check of its own; BackPressed applies it before calling here.
        _InState = false;
        MonoSingleton<GameView>.Instance.Animate(GameView.AnimateDir.Right, true, EnterMain);
    }

    void EnterMain() {
        Vector3 position = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(-2, 0, 0));
        MonoSingleton<GameView>.Instance.SetPosition(position);
        MonoSingleton<GSM>.Instance.PopState();
    }
}
