/*
 * Drives a looping hint animation that opens and closes line meshes one at a time while the
 * selected tryte has special id 13. Awake caches a UIMeshRect2 for each entry in lynes and
 * subscribes to three events. The size-setup event builds the HOTween sequence. The selected-tryte
 * event shows or hides the object and starts or pauses the loop, and leaving the TryteView state
 * pauses it. The sequence exists only after the size-setup event has fired, so the other two
 * handlers depend on that event coming first.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class TryteGridHintBitSmall : MonoBehaviour 
{
    /// <summary>
    /// Line transforms assigned in the Unity inspector; the sequence addresses them by index up to
    /// 6, so at least seven entries are needed.
    /// </summary>
    public Transform[] lynes;
    /// <summary>
    /// Parallel to lynes: entry i is the UIMeshRect2 on lynes[i], filled once in Awake, and these
    /// are the targets of every tween.
    /// </summary>
    private UIMeshRect2[] lyne_widgets;

    private UIUtil _UIutil;
    /// <summary>
    /// Built in OnSizesSetUp and null until then; it loops without end, so the handlers only pause,
    /// rewind and play it.
    /// </summary>
    private Sequence _cell_animation;

    public float dist = 0.75f;

    /// <summary>
    /// These are scale_vec targets. Only the x component changes, 0 when closed and 1 when open,
    /// while y stays at .08.
    /// </summary>
    private Vector2 _closed = new Vector2 (0,.08f);
    private Vector2 _open = new Vector2(1,.08f);
    private Vector2 _open_d = new Vector2(1.4f,.08f);

    void Awake()
    {
        lyne_widgets = new UIMeshRect2[lynes.Length];
        for (int i = 0; i < lynes.Length; ++i)
        {
            lyne_widgets[i] = lynes[i].GetComponent<UIMeshRect2>();
        }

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
        // Only special id 13 shows this hint; any other id, negative ones included, takes the hide
        // branch.
        bool special = (current_tryte._special_id >= 0 && current_tryte._special_id == 13);
       
        if(special == true){

            if(!gameObject.activeSelf){
                gameObject.SetActive(true);
            }
            
            // The loop restarts only from a paused state, so switching between two special trytes
            // leaves a running loop untouched. From paused, every line is closed first, then the
            // sequence jumps back to time 0 and plays.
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
            // Pausing here is what lets the next special selection pass the isPaused check and
            // restart from the beginning.
            _cell_animation.Pause();
        }   
    }

    void ResetCells()
    {
        for(int i = 0; i < lynes.Length; ++i)
        {
            lyne_widgets[i].scale_vec = _closed;
        }
    }

    void OnSizesSetUp()
    {
        float cell_size = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
        

        // HOTween  
        SequenceParms seq_parms = new SequenceParms();
        TweenParms animate_parms; 
        // A loop count of -1 repeats without end, restarting from time 0 each cycle.
        seq_parms.Loops(-1, LoopType.Restart);
        _cell_animation = new Sequence(seq_parms);

        float loop_length = 1.0f;
        float tween_time = 0.25f;


        // On every sequence update OnMeshAnimUpdate calls MarkAsChanged on every line widget, so
        // the tweened scale_vec values are picked up.
        _cell_animation.ApplyCallback(CallbackType.OnUpdate, OnMeshAnimUpdate);

        // AppendCallback places LogTime at the sequence's current end, which after each Insert is
        // where the latest tween finishes.
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*1.0f, HOTween.To(lyne_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*2 - tween_time, HOTween.To(lyne_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*3.0f, HOTween.To(lyne_widgets[0], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*4 - tween_time, HOTween.To(lyne_widgets[0], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*5.0f, HOTween.To(lyne_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*6 - tween_time, HOTween.To(lyne_widgets[3], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*6.0f, HOTween.To(lyne_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*7 - tween_time, HOTween.To(lyne_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*8.0f, HOTween.To(lyne_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*9 - tween_time, HOTween.To(lyne_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*9.0f, HOTween.To(lyne_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*10 - tween_time, HOTween.To(lyne_widgets[1], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*11.0f, HOTween.To(lyne_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*12 - tween_time, HOTween.To(lyne_widgets[2], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*13.0f, HOTween.To(lyne_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*14 - tween_time, HOTween.To(lyne_widgets[6], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _open);
        _cell_animation.Insert(loop_length*15.0f, HOTween.To(lyne_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        animate_parms = new TweenParms();
        animate_parms.NewProp("scale_vec", _closed);
        _cell_animation.Insert(loop_length*16 - tween_time, HOTween.To(lyne_widgets[4], tween_time, animate_parms));
        _cell_animation.AppendCallback(LogTime);
        // The last close ends at 16, so this pause makes each cycle 18 seconds, with every line
        // closed for the final 2.
        _cell_animation.AppendInterval(loop_length*2);
    }


    void OnMeshAnimUpdate()
    {
        for(int i = 0; i < lynes.Length; ++i)
        {
            lyne_widgets[i].MarkAsChanged();
        }
    }

    void LogTime()
    {
    }
}
