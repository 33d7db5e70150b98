/*
 * Spins this object's transform in repeated steps while the DailySelect state is active or
 * focused. It snaps back to the first frame when that state exits or loses focus. Awake builds the
 * sequence before hooking the handlers, so it exists when they fire.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Xml.Serialization;
using System.Xml.Schema;

public class DailyLoadSpin : MonoBehaviour
{
	private Sequence _CursorAnimation;

	public DailyLoadSpin()
	{
	}

	private void Awake()
	{
		this.SetupAnimation();
		// Entering and regaining focus both play the spin; exiting and losing focus both stop and
		// reset it.
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventEnter += OnDailyEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventGainedFocus += OnDailyEnter;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventExit += OnDailyExit;
		MonoSingleton<GSM>.Instance[GSM.GameState.DailySelect].EventLostFocus += OnDailyExit;
	}

	private void OnDailyEnter()
	{
		_CursorAnimation.Play();
	}

	private void OnDailyExit()
	{
		// Restart rewinds to the start and begins playing; the Pause right after holds it there,
		// so the next Play starts from the first step.
		_CursorAnimation.Restart();
		_CursorAnimation.Pause();
	}

	private void SetupAnimation()
	{
		SequenceParms sequenceParms = new SequenceParms();
		// A loop count of -1 repeats the sequence without end.
		sequenceParms.Loops(-1, LoopType.Restart);
		this._CursorAnimation = new Sequence(sequenceParms);
		this._CursorAnimation.AppendInterval(0.5f);
		TweenParms tweenParms = new TweenParms();
		tweenParms.Ease(EaseType.EaseInOutQuad);
		// Each pass waits 0.5 s, then turns by 119.988 degrees about z, relative to the starting
		// value, over 0.5 s.
		tweenParms.NewProp("localRotation", new Vector3(0f, 0f, 119.988f), true);
		this._CursorAnimation.Append(HOTween.To(base.transform, 0.5f, tweenParms));
	}


	public DailyLoadSpin(System.UIntPtr dummy) : base(dummy)
	{
	}
	
	public override void UnityFastInvoke_Awake()
	{
		try
		{
			this.Awake();
		}
		catch (System.Exception e)
		{
			UnityEngine.MonoBehaviour.HandleFastCallException(e);
		}
	}
	
	public override void Unity_Serialize()
	{
	}
	
	public override void Unity_Deserialize()
	{
	}
	
	public override void Unity_RemapPPtrs()
	{
	}
}
