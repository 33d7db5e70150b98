/*
 * A toggle button whose foreground triangle is hidden when on and shown when off. Both triangles
 * are offset by a distance given in grid cells. A click only raises EventClicked, so press and
 * release keep the base colour changes.
 */
using UnityEngine;

public class LyneButtonToggle : LyneButton 
{
    public UIMeshTri tri_bg;
    public UIMeshTri tri_fg;

    public Vector2 tri_offset = Vector2.zero;

    private UIUtil _UIutil;

    protected override void Awake()
    {
        _UIutil = transform.root.GetComponent<UIUtil>();
        tri_bg.enabled = true;
        _UIutil.EventSizesSetUp += OnSizeSet;
        base.Awake();
    }

    void OnSizeSet()
    {
        IntVector2 _cells = new IntVector2(4, 8);
        float _cell_size = _UIutil.GetPixelWorldUnitSize(_cells);
        // tri_offset is measured in cells of a 4 by 8 grid. With a cell size of 37, an offset of
        // (0.3, -0.5) gives 11.1 and -18.5, which round to 11 and -18 because RoundToInt rounds
        // halves to even. The z position is kept.
        Vector2 _new_offset = tri_offset * _cell_size;
        _new_offset.x = Mathf.RoundToInt(_new_offset.x);
        _new_offset.y = Mathf.RoundToInt(_new_offset.y);
        Vector3 _new_off = tri_bg.transform.localPosition;
        _new_off.x = _new_offset.x;
        _new_off.y = _new_offset.y;
        tri_bg.transform.localPosition = _new_off;
        _new_off = tri_fg.transform.localPosition;
        _new_off.x = _new_offset.x;
        _new_off.y = _new_offset.y;
        tri_fg.transform.localPosition = _new_off;
    }

    public void ToggleOn()
    {
        tri_fg.enabled = false;
    }

    public void ToggleOff()
    {
        tri_fg.enabled = true;
    }

    protected override void EnterDownState()
    {
        base.EnterDownState();
    }

    protected override void ExitDownState()
    {
        base.ExitDownState();
    }

    protected override void OnLyneClick(GameObject go)
    {
        SendClickedEvent();
    }
}
