/*
 * Drives the daily-select loading panel. It resets when the DailySelect state is entered, shows a
 * spinner while the stage count is fetched, then grows a bar as OnlineManager reports generation
 * progress. Each progress report retargets one linear tween of _loading_length. Once progress
 * reaches 1, that tween's completion starts a chain of fades ending in OnFadeOutPanelComplete,
 * which sets isLoadingComplete and raises EventLoadingComplete. Fade tweens are kept in
 * _tweener_list so CleanTweens can stop them when the state is left or re-entered.
 */
using UnityEngine;
using Delegates;
using Holoville.HOTween;

/// @class DailyLoadingView
/// @brief Loading panel functions for daily loading 
public class DailyLoadingView : MonoBehaviour   
{
	/// <summary>
	/// Bar widths: an empty bar is 0.5 wide and a full one 3.0, so progress p maps to a width of
	/// 0.5 + 2.5p.
	/// </summary>
	private const float LOAD_BAR_START   		= 0.5f;
	private const float LOAD_BAR_TARGET 		= 3.0f;
	/// <summary>
	/// Seconds the bar takes to grow from start to full width; shorter moves take a proportional
	/// share of this time.
	/// </summary>
	public const float LOAD_BAR_MIN_TIME 	= 0.5f;
		
	public UIPanel      loading_panel  = null;
	public UIPanel		loading_bar_panel = null;
	public UIWidget     loading_spinner = null;
	
	public UIWidget     loading_prep 	= null;
	public UIWidget     loading_done 	= null;	

	public UIMeshCell	loading_bar		= null;
	
	/// <summary>
	/// Switched on when the state is entered, and off when loading finishes or the state is left.
	/// </summary>
	public GameObject[] disable_on_loading_complete;
	
	private Tweener		_tweener_loading		= null;
	private BetterList<Tweener> _tweener_list 	= new BetterList<Tweener>();
	
	[HideInInspector]
	public  float		_loading_length		= 0;
	
	
	private bool _is_loading_complete 			= false;
	
	
	public event VoidDelegate      EventLoadingComplete;
	
	public bool isLoadingComplete
	{
		get{ return _is_loading_complete; }
	}
	
	void Awake()
	{
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += OnDailyEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventGainedFocus += OnDailyGainedFocus;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventExit  += OnDailyExit;
		// Losing focus is handled like an exit, and regaining focus skips the loading sequence
		// (see OnDailyGainedFocus).
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventLostFocus  += OnDailyExit;
		
		MonoSingleton<OnlineManager>.Instance.EventFetchNumStagesStarted += OnFetchNumStagesStarted;
		MonoSingleton<OnlineManager>.Instance.EventLevelGenerationStarted += OnGenerationStarted;
		MonoSingleton<OnlineManager>.Instance.EventGenerationProgressed += OnGenerationProgressed;
		
		loading_panel.enabled = false;
		loading_bar_panel.enabled = false;
	}
	
	
	private void OnDailyEnter()
	{
		_is_loading_complete = false;
		
		loading_panel.enabled = true;
		loading_bar_panel.enabled = false;
		
		CleanTweens();
		
		for(int i = 0; i < disable_on_loading_complete.Length; ++i)
		{
			disable_on_loading_complete[i].SetActive(true);
		}
		
		loading_prep.alpha = 1.0f;
		loading_done.alpha = 0.0f;
		
		loading_panel.alpha = 1.0f;
		loading_spinner.alpha = 0.0f;
		
		loading_bar_panel.alpha = 0.0f;
		
		// Resetting to the start width before retargeting makes the first tween grow from an empty
		// bar to whatever progress already stands at.
		_loading_length 	= LOAD_BAR_START;
		OnLoadingBarAnimUpdate();
		OnGenerationProgressed();
	}
	
	
	private void OnDailyGainedFocus()
	{
		// Reports completion at once, so listeners rebuild their views after focus returns without
		// replaying the loading animation.
		OnFadeOutPanelComplete();
	}
	
	
	private void OnDailyExit()
	{
		CleanTweens();
		
		for(int i = 0; i < disable_on_loading_complete.Length; ++i)
		{
			disable_on_loading_complete[i].SetActive(false);
		}
		
		loading_prep.alpha = 0.0f;
		loading_done.alpha = 0.0f;
		loading_panel.alpha = 0.0f;
		loading_spinner.alpha = 0.0f;
		loading_bar_panel.alpha = 0.0f;
		
		loading_panel.enabled = false;
		loading_bar_panel.enabled = false;
	}
	
	private void CleanTweens()
	{
		if(_tweener_list != null && 0 < _tweener_list.size)
		{
			for(int i = 0; i < _tweener_list.size; ++i)
			{
				if(_tweener_list[i] != null)
				{
					_tweener_list[i].Kill();
				}
			}
		}
		_tweener_list.Clear();
		
		if(_tweener_loading != null)
		{
			_tweener_loading.Kill();
		}
	}
	
	
	private void OnFetchNumStagesStarted()
	{
		loading_spinner.alpha = 1.0f;
	}

	
	private void OnGenerationStarted()
	{
		loading_spinner.alpha = 0.0f;
		loading_bar_panel.alpha = 1.0f;
		loading_bar_panel.enabled = true;	
	}
	
	
	private void OnGenerationProgressed()
	{
		// Any running bar tween is killed so only one tween writes _loading_length at a time.
		if(_tweener_loading != null){ _tweener_loading.Kill(); }
		
		// Example: with progress 0.4 the target is 2.5 * 0.4 + 0.5 = 1.5. From a bar at 0.5 the
		// change is 1.0, time is 1.0 / 2.5 = 0.4, and the tween lasts 0.4 * 0.5 = 0.2 s.
		float generatedLoadTarget = ((LOAD_BAR_TARGET - LOAD_BAR_START) * MonoSingleton<OnlineManager>.Instance.generationProgress) + LOAD_BAR_START;
		
		float loadChange = generatedLoadTarget - _loading_length;
		float time = loadChange / (LOAD_BAR_TARGET - LOAD_BAR_START);
		
		float tweenTime = time * LOAD_BAR_MIN_TIME;
		
		TweenParms parms = new TweenParms();

		parms.NewProp("_loading_length", generatedLoadTarget);
		parms.OnUpdate(OnLoadingBarAnimUpdate);
		parms.OnComplete(OnLoadingBarAnimComplete);
		parms.Ease( EaseType.Linear );
		
		_tweener_loading = HOTween.To( this, tweenTime, parms);
}
	

	private void OnLoadingBarAnimUpdate()
	{
		// Copies the tweened length into the bar width on every tween step.
		loading_bar.buttonWidth = _loading_length;
		loading_bar.MarkAsChanged();
	}
	
	
	private void OnLoadingBarAnimComplete()
	{
		// When an intermediate tween completes, nothing happens; the finishing sequence only
		// starts after a tween that ended at full progress.
		if(MonoSingleton<OnlineManager>.Instance.generationProgress < 1.0f)
		{
			return;
		}
		
		_loading_length 	= LOAD_BAR_TARGET;
		OnLoadingBarAnimUpdate();
		
		for(int i = 0; i < disable_on_loading_complete.Length; ++i)
		{
			disable_on_loading_complete[i].SetActive(false);
		}
		
		TweenParms parms = new TweenParms();
		
		parms.NewProp("alpha", 0.0f);
		parms.OnComplete(OnFadeOutPrepComplete);

		// First fade of the chain: the preparation widget fades out, then the done widget fades
		// in, then both panels fade out after a pause.
		Tweener loading_prep_tween = HOTween.To(loading_prep, 0.175f, parms);
		_tweener_list.Add(loading_prep_tween);
	}
	
	private void OnFadeOutPrepComplete()
	{
		TweenParms parms = new TweenParms();
		
		parms.NewProp("alpha", 1.0f);
		parms.OnComplete(OnFadeOutDoneComplete);

		Tweener loading_done_tween = HOTween.To(loading_done, 0.175f, parms);
		_tweener_list.Add(loading_done_tween);
	}
	
	private void OnFadeOutDoneComplete()
	{
		TweenParms parms = new TweenParms();
		
		parms.NewProp("alpha", 0.0f);
		// Both panels wait 0.35 s and then fade out over 0.35 s; only the main panel's tween
		// reports completion.
		parms.Delay(0.35f);
		parms.OnComplete(OnFadeOutPanelComplete);
		
		Tweener loading_tween = HOTween.To(loading_panel, 0.35f, parms);
		_tweener_list.Add(loading_tween);
		
		parms = new TweenParms();
		parms.NewProp("alpha", 0.0f);
		parms.Delay(0.35f);
		Tweener loading_tween2 = HOTween.To(loading_bar_panel, 0.35f, parms);
		
		_tweener_list.Add(loading_tween2);
	}
	
	
	private void OnFadeOutPanelComplete()
	{
		loading_panel.enabled = false;
		_is_loading_complete 	= true;
		
		if(EventLoadingComplete != null){ EventLoadingComplete(); }
	}
}
