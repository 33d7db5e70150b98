/*
 * Shows a looping hint on a six-cell grid while the selected tryte has special id 11, and hides
 * and pauses it for any other tryte. Awake hooks three events: the size setup lays out the cells
 * and builds the animation, a change of selected tryte switches the hint on or off, and leaving
 * the TryteView state pauses it. OnSizesSetUp has to run before the first selection change or view
 * exit, since both of those handlers use the sequence it creates.
 */
using UnityEngine;
using priderix.jenkins;
using Holoville.HOTween;

public class TryteGridHintCellSmall : MonoBehaviour {
	
	public Transform[] cells;
	/// <summary>
	/// Cell spacing as a fraction of the pixel size returned by UIUtil; with a size of 40 this
	/// gives a spacing of 30.
	/// </summary>
	public float dist=0.75f; // in graph units, ie number of cells
	
	private UIUtil _UIutil;
	
	private Sequence _cell_animation;
	private UIWidget[] _cell_widgets;

	// Use this for initialization
	void Awake () {
		_UIutil = transform.root.GetComponent<UIUtil>();
		_UIutil.EventSizesSetUp += OnSizesSetUp;
		
		MonoSingleton<StateTryteView>.Instance.EventSelectedTryteChanged += OnTryteChanged;
		MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventExit += OnTryteViewExit;
	}
	
	void OnTryteViewExit() {
		_cell_animation.Pause();
	}
	
	void OnTryteChanged() {
		TryteCodeObject current_tryte = MonoSingleton<TryteManager>.Instance.code._codes[MonoSingleton<StateTryteView>.Instance._selected_tryte];
		
		// Only special id 11 shows this hint; every other id hides it.
		if (current_tryte._special_id >= 0 && current_tryte._special_id==11) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			// The sequence is restarted only when it is paused, so selecting another id-11 tryte
			// while it runs leaves it going. Before restarting, every cell goes back to the dim
			// 0.25 alpha, so a cell that was lit when the sequence paused does not stay bright.
			if (_cell_animation.isPaused) {
				ResetCells ();
				_cell_animation.Rewind();
				_cell_animation.Play();
			}
		} else {
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			}
			_cell_animation.Pause();
		}		
	}
	
	void ResetCells() {
		for (int i=0; i < _cell_widgets.Length; i++) {
			_cell_widgets[i].alpha = 0.25f;
		}
	}
	
	void OnSizesSetUp() {
		if (cells.Length!=6) {
			Debug.Log("Cells not correct length");
			return;
		}
		
		// With a pixel size of 40 and dist 0.75, border is 30, so the cells sit at x -15 and 15
		// and at y -30, 0 and 30, centred on the parent. Index x*3+y makes cells 0-2 the left
		// column and cells 3-5 the right column, bottom to top.
		int border = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
		
		_cell_widgets = new UIWidget[cells.Length];
		
		Vector3 middle = new Vector3(-border*0.5f, -border, 0);
		for (int x=0; x < 2; x++) {
			for (int y=0; y < 3; y++) {
				cells[x*3 + y].localPosition = middle + new Vector3(border*x,border*y,0);
			}
		}
		
		for (int i=0; i < cells.Length; i++) {
			_cell_widgets[i] = cells[i].GetComponent<UIWidget>();
			_cell_widgets[i].alpha = 0.25f;
		}
	
		// Loops(-1) repeats the sequence without end, so it only stops when it is paused.
		SequenceParms sparm = new SequenceParms().Loops(-1); // loop
		
		_cell_animation = new Sequence(sparm);
		
		const int I = 1;
		const float inter = 0.25f;
		
		TweenParms parms;
		
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*1,HOTween.To(_cell_widgets[1],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*2-inter,HOTween.To(_cell_widgets[1],0.25f,parms));
		
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*3,HOTween.To(_cell_widgets[0],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*4-inter,HOTween.To(_cell_widgets[0],0.25f,parms));
		
		
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*5,HOTween.To(_cell_widgets[5],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*7-inter,HOTween.To(_cell_widgets[5],0.25f,parms));
		
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*8,HOTween.To(_cell_widgets[1],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*10-inter,HOTween.To(_cell_widgets[1],0.25f,parms));
		

		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*11,HOTween.To(_cell_widgets[5],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*12-inter,HOTween.To(_cell_widgets[5],0.25f,parms));

		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*13,HOTween.To(_cell_widgets[3],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*14-inter,HOTween.To(_cell_widgets[3],0.25f,parms));

		
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",1f);
		_cell_animation.Insert(I*15,HOTween.To(_cell_widgets[4],0.25f,parms));
				
		_cell_animation.AppendCallback(LogTime);
		parms = new TweenParms();
		parms.NewProp("alpha",0.25f);
		_cell_animation.Insert(I*16-inter,HOTween.To(_cell_widgets[4],0.25f,parms));
		
		_cell_animation.AppendCallback(LogTime);
		
		// The last fade ends at 16 s, and this adds a two-second gap after it before the loop
		// starts again.
		_cell_animation.AppendInterval(I*2);
	}
	
	void LogTime() {
	}
}
