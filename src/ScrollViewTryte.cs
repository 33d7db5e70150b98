/*
 * Keeps a scrolling grid panel sized to the screen and scrolled back to its start whenever the
 * TryteView game state is entered or regains focus. Awake collects the components on this object
 * and subscribes to the UI size event and both state events. OnSizesSetUp gives the grid its
 * per-unit pixel size and stretches the drag collider. OnTryteEnter resets the scroll, recomputes
 * the clip window, shows one cell per tryte, and resets again, once more after the frame ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollViewTryte : MonoBehaviour
{
    // References:
    public BoxCollider scroll_collider;
    private UIPanel _panel;
    private UIScrollView _scroll_view;
    private ScrollGridsView _grid_view;
    private UIUtil _UIutil;

    // Display Settings:
    private IntVector2 _grid_size = new IntVector2(4, 8);

    ////////////////////////////////////////////////////////////////////////////////////////////////
    // Monobehavior
    ////////////////////////////////////////////////////////////////////////////////////////////////

    ////////////////////////////////////////////////////////////////////////////////////////////////
    void Awake(
        ) {
        // UIUtil is taken from the hierarchy root, so this object must sit under a root that has
        // one, or the subscription below throws a NullReferenceException.
        _UIutil = transform.root.GetComponent<UIUtil>();
        _panel = GetComponent<UIPanel>();
        _scroll_view = GetComponent<UIScrollView>();
        _grid_view = GetComponent<ScrollGridsView>();

        _UIutil.EventSizesSetUp += OnSizesSetUp;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventEnter += OnTryteEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.TryteView].EventGainedFocus += OnTryteEnter;
    }


    ////////////////////////////////////////////////////////////////////////////////////////////////
    void Start(
        ) {
    }    
    
    
    ////////////////////////////////////////////////////////////////////////////////////////////////
    // Event handlers
    ////////////////////////////////////////////////////////////////////////////////////////////////

    ////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Called when a the size of the UI has been updated. </summary>
    void OnSizesSetUp(
        ) {
        _grid_view._pixel_world_unit = _UIutil.GetPixelWorldUnitSize(_grid_size);

        // resize collider
        float pwu = _UIutil.GetPixelWorldUnitSize(_grid_size);
        // The collider is 5 units wide and 1000 tall, centred 400 units down. For example, pwu 10
        // gives size (50, 10000, 10) and centre (0, -4000, 1), a long column reaching well below
        // the top rows.
        scroll_collider.size = new Vector3(pwu * 5, pwu * 1000, 10);
        scroll_collider.center = new Vector3(0, -pwu * 400, 1);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////    
    /// <summary> Called when the Tryte state is entered. </summary>
    void OnTryteEnter(
        ) {

        _scroll_view.ResetPosition();
        UpdatePanelSizes();
        _grid_view.Show(MonoSingleton<TryteManager>.Instance.GetTryteCount());
        // Resetting again after Show lets the scroll position account for the content just
        // created.
        _scroll_view.ResetPosition();

        // this is kind of a dumb hack - without doing this, the scroll collider doesnt update for at least a frame.
        scroll_collider.enabled = false;
        scroll_collider.enabled = true;
        // A last reset after the frame ends, once the re-enabled collider and the new grid have
        // settled.
        StartCoroutine(WaitAndReset());
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    IEnumerator WaitAndReset() {
        yield return new WaitForEndOfFrame();
        _scroll_view.ResetPosition();
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Update the sizes of the UI panel and scroll grid. </summary>
    void UpdatePanelSizes(
        ) {

        // The corners (-1, 0.5) and (3.5, 6) in grid coordinates are turned into pixels, so the
        // clip window spans 4.5 cells across and 5.5 cells down.
        Vector3 top_left = _UIutil.WorldToPixelPos(Grid.Instance.GridToWorld(new Vector2(-1.0f, 0.5f), _grid_size), _grid_size);
        Vector3 bot_right = _UIutil.WorldToPixelPos(Grid.Instance.GridToWorld(new Vector2(3.5f, 6), _grid_size), _grid_size);

        transform.localPosition = Vector3.zero;

        // create and set clip range
        Vector4 clip_range = _panel.clipRange;
        // The clip centre is zeroed along with the panel's local position, so the window sits on
        // the panel origin.
        clip_range.x = 0;
        clip_range.y = 0;
        clip_range.z = Mathf.Abs(top_left.x - bot_right.x);
        clip_range.w = Mathf.Abs(top_left.y - bot_right.y);
        // The clip range is written back only when it differs from the current one.
        if (_panel.clipRange != clip_range) {
            _panel.clipRange = clip_range;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////    
}
