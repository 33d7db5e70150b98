/*
 * Sets the title when LevelSelect is entered or regains focus: the current stage's stage_id from
 * the Daily or main progression for Stage and Daily games, and an empty string for any other type.
 */
using UnityEngine;

public class StageTitle : MonoBehaviour {
	
	public UILabel label;
	public UIWidget background;
	
	// Use this for initialization
	void Awake () {
		background.enabled = true;
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventEnter += OnLevelSelectEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.LevelSelect].EventGainedFocus += OnLevelSelectEnter;
	}
	
	void OnLevelSelectEnter()
	{
		if(
			MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Stage
			|| MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Daily
		)
		{
			label.text =
				(MonoSingleton<StateGame>.Instance.gameType == StateGame.GameType.Daily ? MonoSingleton<OnlineManager>.Instance.progression : MonoSingleton<GSM>.Instance.progression)[MonoSingleton<StateGame>.Instance.GetCurrentStage()].stage_id;
		}
		else
		{
			label.text = string.Empty;
		}
	}
}
