/*
 * Lays out nine widgets as a 3x3 grid and plays a looping sequence that lights them one at a time,
 * fading alpha from .25 to 1 and back. The grid is shown only while the selected tryte has special
 * id 12. Awake subscribes to size setup, selected-tryte changes and TryteView exit. The size-setup
 * handler positions the cells, caches their UIWidgets and builds the sequence, and the other two
 * handlers show, hide, restart or pause it. Both _cell_widgets and _cell_animation are created in
 * that handler, so it must run before the others.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TryteGridHintCellLarge : MonoBehaviour 
{
    /// <summary>
    /// Exactly nine cells are expected; OnSizesSetUp stops early for any other count.
    /// </summary>
    public Transform[] cells;
    private UIUtil _UIutil;
    private Sequence _cell_animation;

    /// <summary>
    /// Filled in OnSizesSetUp rather than Awake; entry i is the UIWidget on cells[i].
    /// </summary>
    private UIWidget[] _cell_widgets;

    /// <summary>
    /// Multiplies the measured size to give the grid spacing.
    /// </summary>
    public float dist = 0.75f;

    void Awake()
    {
        _UIutil = transform.root.GetComponent<UIUtil>();
        _UIutil.EventSizesSetUp += OnSizesSetUp;
        
        MonoSingleton<StateTryteView>.Instance.EventSelectedTryteChanged += OnTryteChanged;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventExit += OnTryteViewExit;
    }

    void OnTryteViewExit()
    {
        _cell_animation.Pause();
    }

    void OnTryteChanged()
    { 
        TryteCodeObject current_tryte = MonoSingleton<TryteManager>.Instance.code._codes[MonoSingleton<StateTryteView>.Instance._selected_tryte];
        // Only special id 12 shows this grid; other ids, negatives included, hide it and pause the
        // loop.
        bool special = (current_tryte._special_id >= 0 && current_tryte._special_id == 12);

        if(special == true){

            if(!gameObject.activeSelf){
                gameObject.SetActive(true);
            }

            // The loop restarts only from a paused state, so a running loop is not restarted by
            // picking another special tryte. Before replaying, every cell is dimmed and the
            // sequence is rewound to time 0.
            if(_cell_animation.isPaused == true)
            {
                ResetCells();
                _cell_animation.Rewind();
                _cell_animation.Play();
            }
        }else{  

            if(gameObject.activeSelf){
                gameObject.SetActive(false);
            }
            // Pausing here is what lets a later special selection pass the isPaused check above.
            _cell_animation.Pause();
        }   
    }

    /// <summary>
    /// Depends on _cell_widgets from OnSizesSetUp. It dims every cell so the restarted loop begins
    /// from the same state as the first run.
    /// </summary>
    void ResetCells()
    {
        for(int i = 0; i < _cell_widgets.Length; ++i)
        {
            _cell_widgets[i].alpha = .25f;
        }
    }

    void OnSizesSetUp()
    {
        // With the wrong count it logs and returns before creating _cell_widgets and
        // _cell_animation, leaving both null.
        if(cells.Length != 9)
        {
            Debug.Log("Cells not correct length");
            return;
        }

        // RoundToInt makes the spacing a whole number of world units. For example, if the call
        // returns 13.6 and dist is .75, the product is 10.2, which rounds to 10.
        float cell_size = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
        // Starting one spacing down and to the left centres the grid on this object's origin.
        Vector3 start_pos = new Vector3(-cell_size,-cell_size,0);

        for(int i = 0; i < 3; ++i)
        {
            for(int j = 0; j < 3; ++j)
            {
                // Index i*3+j puts i on x and j on y. With spacing 10, cell 0 is at (-10,-10),
                // cell 4 at (0,0), cell 5 at (0,10), cell 7 at (10,0) and cell 8 at (10,10).
                cells[i * 3 + j].localPosition = start_pos + new Vector3(cell_size*i,cell_size*j,0);
            }
        }

        _cell_widgets = new UIWidget[cells.Length];
        for(int i = 0; i < cells.Length; ++i)
        {
            _cell_widgets[i] = cells[i].GetComponent<UIWidget>();
            // Every cell starts at the dim .25 alpha that the fade-out tweens also return to.
            _cell_widgets[i].alpha = .25f;
        }


        // HOTween  
        SequenceParms seq_parms = new SequenceParms();
        TweenParms animate_parms; 
        // A loop count of -1 repeats without end, restarting at time 0 each cycle.
        seq_parms.Loops(-1, LoopType.Restart);
        _cell_animation = new Sequence(seq_parms);

        float loop_length = 1.0f;
        float tween_time = 0.25f;


        // AppendCallback puts LogTime at the sequence's current end, which after each Insert is
        // the end of the latest tween.
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        // Each highlight is a pair of tweens: fade up starting at a whole second n, and fade down
        // starting tween_time before the next whole second. So cell 7 is fully bright from 1.25 to
        // 1.75 and dim again at 2. The order is cells 7, 5, 3, 4, 3, 5, 7, 1, 0, 8, 4, 2, 6, 1.
        _cell_animation.Insert(loop_length*1.0f, HOTween.To(_cell_widgets[7], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*2 - tween_time, HOTween.To(_cell_widgets[7], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*3.0f, HOTween.To(_cell_widgets[5], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*4 - tween_time, HOTween.To(_cell_widgets[5], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*5.0f, HOTween.To(_cell_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*6 - tween_time, HOTween.To(_cell_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*7.0f, HOTween.To(_cell_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*8 - tween_time, HOTween.To(_cell_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*9.0f, HOTween.To(_cell_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*10 - tween_time, HOTween.To(_cell_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*11.0f, HOTween.To(_cell_widgets[5], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*12 - tween_time, HOTween.To(_cell_widgets[5], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*13.0f, HOTween.To(_cell_widgets[7], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*14 - tween_time, HOTween.To(_cell_widgets[7], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*15.0f, HOTween.To(_cell_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*16 - tween_time, HOTween.To(_cell_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        // Cells 0 and 8 stay lit for two seconds instead of one. Cell 0 rises at 17 and falls from
        // 18.75 to 19, and cell 8 rises at 20 and is dim again by 22, with one-second gaps around
        // both.
        _cell_animation.Insert(loop_length*17.0f, HOTween.To(_cell_widgets[0], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*19 - tween_time, HOTween.To(_cell_widgets[0], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*20.0f, HOTween.To(_cell_widgets[8], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*22 - tween_time, HOTween.To(_cell_widgets[8], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*23.0f, HOTween.To(_cell_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*24 - tween_time, HOTween.To(_cell_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*25.0f, HOTween.To(_cell_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*26 - tween_time, HOTween.To(_cell_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*27.0f, HOTween.To(_cell_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*28 - tween_time, HOTween.To(_cell_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 1.0f);
        _cell_animation.Insert(loop_length*29.0f, HOTween.To(_cell_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("alpha", 0.25f);
        _cell_animation.Insert(loop_length*30 - tween_time, HOTween.To(_cell_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        // The final fade ends at 30, so this pause makes each cycle 32 seconds, ending with all
        // cells dim.
        _cell_animation.AppendInterval(loop_length*2);
    }

    void LogTime()
    {
    }
}
