using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One step of the tryte reward: moves a target (local position) to a point over a duration.
/// GameView queues these and plays them one after another while the reward board shows.
/// </summary>
public class RewardAnimation
{
	private Transform	_Target;
	private Vector3		_To;
	private float		_Duration;
	private Tweener		_Tweener;
	private bool		_Done;

	public RewardAnimation(Transform a_Target, Vector3 a_To, float a_Duration)
	{
		_Target = a_Target;
		_To = a_To;
		_Duration = a_Duration;
	}

	public void Play()
	{
		if (_Target == null || _Duration <= 0f)
		{
			if (_Target != null)
				_Target.localPosition = _To;
			_Done = true;
			return;
		}

		TweenParms parms = new TweenParms();
		parms.NewProp("localPosition", _To);
		parms.Ease(EaseType.EaseOutCubic);
		_Tweener = HOTween.To(_Target, _Duration, parms);
	}

	/// <summary>
	/// False until played and finished; a target destroyed meanwhile counts as finished.
	/// </summary>
	public bool IsComplete()
	{
		if (_Done)
			return true;
		if (_Tweener == null)
			return false;
		return _Tweener.isComplete || _Target == null;
	}
}
