/*
 * Fades the level name on the game screen. Each time a level within the Game state begins, the
 * label shows StateGame's level name and sits below its origin by a quarter of its font size. It
 * then fades in slowly after a delay, and leaving the level fades it out. The single tweener field
 * is killed before each new fade so the two fades never run together.
 */
using UnityEngine;
using Delegates;
using Holoville.HOTween;



/// @fn LevelNumLabel
/// @brief Controls level num label on in game view
public class LevelNumLabel : MonoBehaviour 
{
	private const float _FadeInDelay	= 4.0f;
	private const float _FadeInTime	 	= 14.0f;
	private const float _FadeOutTime	= 0.5f;
	
	private      UILabel _label 			= null;
	private      FontLyne _font 			= null;
	
	private TweenParms  _FadeIn 			= null;
	private TweenParms 	_FadeOut 			= null;
	
	private Tweener 	_tweener 			= null;
		
	private string 		_end_str 			= string.Empty;
	
	private void Awake() 
	{
		_label = GetComponent<UILabel>();
		_font  = GetComponent<FontLyne>();
		
		MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
		
		_end_str = "/" + StateGame.MAX_STAGE_LEVEL.ToString();
		
		_FadeIn = new TweenParms();
		_FadeIn.NewProp("alpha",0.6f);
		// The fade in waits 4 s, then takes 14 s to reach 0.6 alpha.
		_FadeIn.Delay(_FadeInDelay);
		
		_FadeOut = new TweenParms();
		_FadeOut.NewProp("alpha",0.0f);
	}
	
	private void OnGameEnter()
	{
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.WithinLevel).EventEnter += OnWithinLevelEnter;
		MonoSingleton<StateGame>.Instance.GetState(StateGame.GameStage.WithinLevel).EventExit  += OnWithinLevelExit;
	}
	
	private void OnWithinLevelEnter()
	{
		_label.text  = MonoSingleton<StateGame>.Instance.GetLevelName();
		
		if(_font != null)
		{
			// The font size is recomputed here before it feeds the offset below.
			_font.UpdateFont();
		}
		
		_label.alpha = 0.0f;
		
		Vector3 pos  = transform.localPosition;
		
		// For a font size of 40, the label sits at y = -10.
		pos.y 		 = - _label.fontSize * 0.25f;
		pos.y 		 = Mathf.RoundToInt(pos.y);
		
		transform.localPosition = pos;
	
		if(_tweener != null){ _tweener.Kill(); }
		
		_tweener = HOTween.To(_label, _FadeInTime, _FadeIn);
	}
	
	private void OnWithinLevelExit()
	{
		if(_tweener != null){ _tweener.Kill(); }
		
		_tweener = HOTween.To(_label, _FadeOutTime, _FadeOut);
	}
}
