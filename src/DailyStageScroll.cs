/*
 * Shows the daily stage buttons. The panel is enabled but transparent while DailySelect is entered
 * or focused. Once the loading view reports completion, one StageButton is activated per fetched
 * stage and the panel is made visible.
 */
using UnityEngine;

/// @class DailyStageScroll
/// @brief Negotiate scrolling stage list for daily view
public class DailyStageScroll : MonoBehaviour
{  
	public GameObject[] stage_buttons;
	public DailyLoadingView load_view;

	private UIPanel _Panel;
	
	private bool 	_InState 	= false;
	
	
	private void Awake()
	{
		_Panel = GetComponent<UIPanel>();
		
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += OnDailyEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventGainedFocus += OnDailyEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventExit  += OnDailyExit;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventLostFocus  += OnDailyExit;
		
		load_view.EventLoadingComplete += OnLoadingComplete;
	}
	
	private void OnDailyEnter()
	{
		_InState 			= true;
		
		_Panel.alpha 		= 0.0f;
		_Panel.enabled = true;
	}
	
	private void OnDailyExit()
	{
		_InState 			= false;
		
		_Panel.alpha 		= 0.0f;
		
		_Panel.enabled 		= false;
	}
	
	private void OnLoadingComplete()
	{
		// Ignores completion reported after the state was left or lost focus.
		if(!_InState)
		{
			return;
		}
		
		for(int i = 0; i < stage_buttons.Length; ++i)
		{		
			stage_buttons[i].SetActive(false);
		}
		
		int numStages = MonoSingleton<OnlineManager>.Instance.progression._Stages.Length;

		// Shows as many buttons as there are stages, capped at the button count; with 3 stages and
		// 5 buttons, buttons 0 to 2 appear.
		for(int stageIndex = 0; stageIndex < numStages && stageIndex < stage_buttons.Length; ++stageIndex)
		{
			stage_buttons[stageIndex].SetActive(true);
			stage_buttons[stageIndex].GetComponent<StageButton>().gameType = StateGame.GameType.Daily;
			stage_buttons[stageIndex].GetComponent<StageButton>().SetStage(stageIndex);
		}
		
		_Panel.alpha 	= 1.0f;
	}
}
