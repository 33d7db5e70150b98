/*
 * Runs a looping hint animation that opens and closes lines of a grid one at a time, shown only
 * while the selected tryte has special id 14. Awake gathers the UIMeshRect2 widget of each line
 * and hooks three events: the UI size setup builds the HOTween sequence, a tryte selection change
 * shows or hides the object and starts or pauses the loop, and leaving the TryteView state pauses
 * it. Each line's scale_vec is tweened between a closed and an open width, and during playback
 * every widget is flagged as changed on each update.
 */
using UnityEngine;
using Holoville.HOTween;

public class TryteGridHintBitLarge : MonoBehaviour
{
	/// <summary>
	/// The sequence addresses indices 0 to 7, so at least eight transforms are needed, each
	/// carrying a UIMeshRect2.
	/// </summary>
	public Transform[] lynes;

	public float dist = 0.75f;
	
	private UIMeshRect2[] lyne_widgets;

	private UIUtil _UIutil;

	/// <summary>
	/// Closed and open differ only in x (0 versus 1); y stays at 0.08.
	/// </summary>
	private Vector2 _closed = new Vector2(0, 0.08f);
	private Vector2 _open = new Vector2(1, 0.08f);
	private Vector2 _open_d = new Vector2(1.4f, 0.08f);

	private Sequence _cell_animation;

	private void Awake()
	{
		lyne_widgets = new UIMeshRect2[lynes.Length];

		for(int i = 0; i < lynes.Length; i++)
		{
			lyne_widgets[i] = lynes[i].GetComponent<UIMeshRect2>();
		}

		// UIUtil is read from the root of the hierarchy, so that object must carry it.
		_UIutil = transform.root.GetComponent<UIUtil>();

		// _cell_animation exists only after OnSizesSetUp has run, so this event has to fire before
		// any tryte change or TryteView exit reaches the handlers below.
		_UIutil.EventSizesSetUp += OnSizesSetUp;
		MonoSingleton<StateTryteView>.Instance.EventSelectedTryteChanged += OnTryteChanged;

		MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventExit += OnTryteViewExit;
	}

	private void OnTryteViewExit()
	{
		// Pausing keeps the loop's position; OnTryteChanged restarts it from the beginning only
		// when it finds it paused.
		_cell_animation.Pause();
	}

	private void OnTryteChanged()
	{
		TryteCodeObject tryte = MonoSingleton<TryteManager>.Instance.code._codes[MonoSingleton<StateTryteView>.Instance._selected_tryte];

		// Only id 14 turns the hint on; any other id, negative ones included, hides the object and
		// pauses the loop.
		bool special = tryte._special_id >= 0 && tryte._special_id == 14;

		if(special)
		{
			if(!gameObject.activeSelf)
				gameObject.SetActive(true);

			// A loop that is already playing keeps its place; only a paused one is collapsed,
			// rewound to its start and played again.
			if(_cell_animation.isPaused)
			{
				ResetCells();
				_cell_animation.Rewind();
				_cell_animation.Play();
			}
		}else{
			if(gameObject.activeSelf)
				gameObject.SetActive(false);

			_cell_animation.Pause();
		}
	}

	private void ResetCells()
	{
		for(int i = 0; i < lynes.Length; i++)
		{
			// Collapses every line, so a restart does not begin with a line left part-open by an
			// earlier pause.
			lyne_widgets[i].scale_vec = _closed;
		}
	}

	private void OnSizesSetUp()
	{
		float d = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4, 8)) * dist);

		// Loops(-1) repeats forever, restarting from time zero each cycle.
		SequenceParms seqParms = new SequenceParms().Loops(-1, LoopType.Restart);
		
		_cell_animation = new Sequence( seqParms);
		
		float wait_time = 1;
		float hide_time = 0.25f;

		// Runs on every update of the sequence, flagging all widgets so their changing scale
		// values are picked up.
		_cell_animation.ApplyCallback(CallbackType.OnUpdate, OnMeshAnimUpdate);
		_cell_animation.AppendCallback(LogTime);

		TweenParms tp =  new TweenParms().NewProp("scale_vec", _open);
		// Each step inserts a 0.25 s open tween at wait_time*n and a 0.25 s close tween ending at
		// wait_time*(n+1): here lyne_widgets[2] opens from 1.0 to 1.25 s, stays open, closes from
		// 1.75 to 2.0 s, and every line stays closed until lyne_widgets[4] opens at 3 s.
		_cell_animation.Insert(wait_time*1, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*2 - hide_time, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*3, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*4 - hide_time, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		// Openings keep a two-second spacing through widgets 6, 0, 5, 1, 3 and 7, at 5, 7, 9, 11,
		// 13 and 15 s.
		_cell_animation.Insert(wait_time*5, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*6 - hide_time, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*7, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*8 - hide_time, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*9, HOTween.To(lyne_widgets[5], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*10 - hide_time, HOTween.To(lyne_widgets[5], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*11, HOTween.To(lyne_widgets[1], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*12 - hide_time, HOTween.To(lyne_widgets[1], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*13, HOTween.To(lyne_widgets[3], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*14 - hide_time, HOTween.To(lyne_widgets[3], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*15, HOTween.To(lyne_widgets[7], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*16 - hide_time, HOTween.To(lyne_widgets[7], 0.25f, tp));
		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*17, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*18 - hide_time, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		// Here the two-second spacing breaks: widget 6 opens at 18 s, just as widget 0 finishes
		// closing, and later openings fall at 20, 21, 23, 25, 27 and 29 s.
		_cell_animation.Insert(wait_time*18, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*19 - hide_time, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*20, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*21 - hide_time, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		// Widget 4 opens at 21 s, the moment widget 2's close tween ends.
		_cell_animation.Insert(wait_time*21, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*22 - hide_time, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*23, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*24 - hide_time, HOTween.To(lyne_widgets[6], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*25, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*26 - hide_time, HOTween.To(lyne_widgets[2], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*27, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		_cell_animation.Insert(wait_time*28 - hide_time, HOTween.To(lyne_widgets[4], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _open);
		_cell_animation.Insert(wait_time*29, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		tp =  new TweenParms().NewProp("scale_vec", _closed);
		// This close ends at 30 s, the end of all inserted tweens.
		_cell_animation.Insert(wait_time*30 - hide_time, HOTween.To(lyne_widgets[0], 0.25f, tp));

		_cell_animation.AppendCallback(LogTime);

		// Adds two seconds with every line closed, so one cycle lasts 32 s before the loop
		// restarts at time zero.
		_cell_animation.AppendInterval(wait_time*2);
	}

	private void OnMeshAnimUpdate()
	{
		for(int i = 0; i < lynes.Length; i++)
		{
			lyne_widgets[i].MarkAsChanged();
		}
	}

	private void LogTime()
	{ }
}
