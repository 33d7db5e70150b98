/*
 * Slides a panel into view at local position zero when a chosen game state is entered or regains
 * focus, and back out one screen away when it exits or loses focus. Awake subscribes to that
 * state's events and Start parks the panel off screen. Each slide replaces any running tween, and
 * only the outward slide raises EventHideAnimFinished when it finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class PanelSlide : MonoBehaviour 
{
	public enum SlideDirection
	{
		Up,
		Down,
		Left,
		Right,
	}
	
	public GSM.GameState _ActiveState;
	public SlideDirection _SlideDir;
	Tweener _tweener;
	UIPanel _panel;
	
	void Awake()
	{
		_panel = GetComponent<UIPanel>();
		_panel.alpha = 1.0f;
		
		// Handlers are bound in Awake, so _ActiveState must already be set, for example in the
		// inspector, before this object wakes.
		MonoSingleton<GSM>.Instance[_ActiveState].EventEnter += OnEnter;
		MonoSingleton<GSM>.Instance[_ActiveState].EventGainedFocus += OnEnter;
		MonoSingleton<GSM>.Instance[_ActiveState].EventExit += OnExit;
		MonoSingleton<GSM>.Instance[_ActiveState].EventLostFocus += OnExit;
		
	}

	void Start () 
	{
		transform.localPosition = GetStartPos();
	}
	
	
	public bool isAnimating
	{
		get
		{
			if(_tweener != null && !_tweener.isComplete)
			{
				return true;
			}
			return false;
		}
	}
	
	public event Delegates.VoidDelegate EventHideAnimFinished;

	void OnEnter()
	{
		AnimateIn();
	}

	void OnExit()
	{
		AnimateOut();
	}
	
	
	
	
	void AnimateIn()
	{
		// Killing the previous tween stops an unfinished slide in the other direction from still
		// moving the panel.
		if(_tweener != null)
			_tweener.Kill();
		TweenParms parm = new TweenParms();
		parm.NewProp("localPosition", Vector3.zero);
		parm.Ease(EaseType.EaseInOutCubic);
		
		_tweener = HOTween.To(transform, 0.35f, parm);
	}
	
	void AnimateOut()
	{
		if(_tweener != null)
			_tweener.Kill();
		Vector3 dest = GetStartPos();
		TweenParms parm = new TweenParms();
		parm.NewProp("localPosition", dest);
		parm.Ease(EaseType.EaseInOutCubic);
		parm.OnComplete(OnAnimOutComplete);
		
		_tweener = HOTween.To(transform, 0.35f, parm);
	}
	
	void OnAnimOutComplete()
	{
		if(EventHideAnimFinished != null)
		{
			EventHideAnimFinished();
		}
	}
	
	Vector3 GetStartPos()
	{
		Vector3 vec = Vector3.zero;
		switch(_SlideDir)
		{
		case SlideDirection.Up:
		default:
			// Up is also the fallback for any other value; on a 1080-pixel-high screen the panel
			// rests at y = 1080.
			vec = new Vector3(0, Screen.height, 0);
			break;
		case SlideDirection.Down:
			vec = new Vector3(0, -Screen.height, 0);
			break;
		case SlideDirection.Left:
			vec = new Vector3(-Screen.width, 0, 0);
			break;
		case SlideDirection.Right:
			vec = new Vector3(Screen.width, 0, 0);
			break;
		}
		return vec;
	}
	
}
