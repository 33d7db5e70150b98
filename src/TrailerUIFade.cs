/*
 * Fades a group of UI widgets in when one configured level of one stage loads in stage mode, and
 * out again when the ending-level state is entered or the game is exited. The level-loaded and
 * ending-level handlers set or clear _Active and call Show or Hide, which start HOTween tweens on
 * this component; OnAnimUpdate copies _FadeVar onto every widget's alpha.
 */
using UnityEngine;
using Holoville.HOTween;

public class TrailerUIFade : MonoBehaviour
{
	public int levelID;
	public int stageID = 2;
    public float fadeTime;
    public float delay;
    private UIWidget[] _Widgets;
    private bool _Active;

	// Tweening
    private TweenParms _FadeIn;
    private TweenParms _FadeOut;
    [HideInInspector] 
    public float _FadeVar;

    private void Awake()
    {
		gameObject.SetActive ( false );
    }

    private void Start()
    {
    }

    private void OnGameEnter()
    {
		MonoSingleton<StateGame>.Instance.EventLevelLoaded += OnLevelLoaded;
		
		MonoSingleton<StateGame>.Instance
			.GetState(StateGame.GameStage.EndingLevel)
			.EventEnter += OnEndLevelEnter;
    }

	private void OnGameExit()
	{
		MonoSingleton<StateGame>.Instance.EventLevelLoaded -= OnLevelLoaded;
		if(_Active)
			{
				_Active = false;
				Hide ();
			}
	}

    private void OnLevelLoaded()
    {
		// All three must hold: the current stage and level equal the inspector values, and the
		// game type is Stage.
		if ( MonoSingleton<StateGame>.Instance.GetCurrentStage() == stageID
			&& MonoSingleton<StateGame>.Instance.GetCurrentLevel() == levelID
			&& MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Stage )
		{
			_Active = true;
			Show();
		}
    }

    private void OnEndLevelEnter()
    {
        // _Active lets a fade-out happen only after a fade-in for this level.
        if (_Active)
        {
            _Active = false;
            Hide();
        }
    }
    
    private void Show()
	{
        HOTween.To(this, fadeTime, _FadeIn);
	}

    private void Hide()
	{
        HOTween.To(this, fadeTime, _FadeOut);
	}

    private void OnAnimUpdate()
    {
        for (int i = 0; i < _Widgets.Length; i++)
        {
            _Widgets[i].alpha = _FadeVar;
        }
    }
}
