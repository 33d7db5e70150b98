/*
 * Builds 25 level buttons from a pool at start, places them on a grid, numbers them and passes any
 * button's level index on through one event. Each time level select is entered or regains focus,
 * it reads how many levels the current stage has in Stage or Daily mode. It then resets that many
 * buttons so they show the right completion state. The button list is filled in Start, so the
 * level-select handlers depend on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelButtons : MonoBehaviour 
{
    public Transform levelButtonPrefab;
    private SpawnPool _Pool;

    private List<LyneButtonLevel> _Buttons;

    /// <summary>
    /// Four columns per row; x sets where each row wraps.
    /// </summary>
    private IntVector2 _GridSize = new IntVector2(4, 8);
    private const int MAX_BUTTONS = 25;

    public event Delegates.IntDelegate EventLevelButtonPressed;

    void Awake()
    {
        MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventEnter += OnLevelSelectEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventGainedFocus += OnLevelSelectEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventExit += OnLevelSelectExit;
        MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventLostFocus += OnLevelSelectExit;
        _Pool = GetComponent<SpawnPool>();
    }

    void Start()
    {
        _Buttons = new List<LyneButtonLevel>();
        Transform _new = null;
        UIGridPosition _new_gridPos = null;
        IntVector2 _gridPos = new IntVector2(0, 0);
        UILabel _newLabel = null;
        LevelButton _newButton = null;
        for (int i = 0; i < MAX_BUTTONS; i++)
        {
            // The first button gets a row of its own. i = 0 sits at (0,0), then i = 1 jumps to
            // (0,1). Buttons 2 to 5 fill that row, and the next button wraps to (0,2).
            if (i == 1)
            {
                _gridPos.x = 0;
                _gridPos.y++;
            }

            _new = _Pool.Spawn(levelButtonPrefab);
            _new.localScale = Vector3.one;

            _new_gridPos = _new.GetComponent<UIGridPosition>();
            _new_gridPos.gridPosition = new Vector2(_gridPos.x, _gridPos.y);

            _newLabel = _new.GetComponentInChildren<UILabel>();
            _newLabel.text = (i + 1).ToString();
            // Pads to two digits, so labels run 01 to 09 and then 10 to 25.
            if (i < 9)
                _newLabel.text = "0" + _newLabel.text;

            _newButton = _new.GetComponent<LevelButton>();
            _newButton.levelID = i;
            _newButton.EventButtonPressed += OnLevelButtonPressed;

            _gridPos.x++;
            if (_gridPos.x >= _GridSize.x)
            {
                _gridPos.x = 0;
                _gridPos.y++;
            }

            _Buttons.Add(_new.GetComponent<LyneButtonLevel>());
            _new.gameObject.SetActive(true);
        }
    }

    void OnLevelSelectEnter()
    {
        int numLevels = 0;
        // Any other game type leaves the count at zero, so no button is reset.
        switch (MonoSingleton<StateGame>.Instance.gameType)
        {
            case StateGame.GameType.Stage:
                numLevels = MonoSingleton<GSM>.Instance.progression[MonoSingleton<StateGame>.Instance.GetCurrentStage()]._Levels.Length;
                break;
            case StateGame.GameType.Daily:
                numLevels = MonoSingleton<OnlineManager>.Instance.progression[MonoSingleton<StateGame>.Instance.GetCurrentStage()]._Levels.Length;
                break;
        }

        // Capped at MAX_BUTTONS because only that many buttons exist; levels past 25 get no
        // button.
        for (int i = 0; i < numLevels && i < MAX_BUTTONS; i++)
        {
            _Buttons[i].Init();
        }
    }

    void OnLevelSelectExit()
    {
        for (int i = 0; i < MAX_BUTTONS; i++)
        {
            
        }
    }

    void OnLevelButtonPressed(int a_levelID)
    {
        if (EventLevelButtonPressed != null)
            EventLevelButtonPressed(a_levelID);
    }
}
