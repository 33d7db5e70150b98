/*
 * Draws the large tryte pattern: a three-by-three grid of cells with sixteen connecting line
 * pieces. Each piece is switched on or off from the selected tryte's _large flags. The pattern is
 * shown only for trytes with a negative special id and is hidden for the rest. UIUtil's size event
 * positions everything and fetches the line widgets that OnTryteChanged needs, so that setup must
 * happen before the first selection change.
 */
using UnityEngine;
using priderix.jenkins;

public class TryteGridLarge : MonoBehaviour {
	
	public Transform[] cells;
	public Transform[] lynes;
	
	public float dist=0.5f; // in graph units, ie number of cells
	
	private UIUtil _UIutil;
	
	private UIWidget[] lyne_widgets;

	// Use this for initialization
	void Awake () {
		_UIutil = transform.root.GetComponent<UIUtil>();
		_UIutil.EventSizesSetUp += OnSizesSetUp;
		
		MonoSingleton<StateTryteView>.Instance.EventSelectedTryteChanged += OnTryteChanged;
	}
	
	void OnTryteChanged() {
		TryteCodeObject current_tryte = MonoSingleton<TryteManager>.Instance.code._codes[MonoSingleton<StateTryteView>.Instance._selected_tryte];
		
		if (current_tryte._special_id >= 0) { // SS
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			}
		} else {
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			// code needs at least sixteen entries; flag i enables line i.
			bool[] code = current_tryte._large;
			for (int i=0; i < lyne_widgets.Length; i++) {
				lyne_widgets[i].enabled = code[i];
			}
		}		
	}
	
	void OnSizesSetUp() {
		if (cells.Length!=9) {
			Debug.Log("Cells not correct length");
			return;
		}
		
		// half is rounded on its own rather than taken from border, so it can differ from border/2
		// by rounding. With a pixel size of 40, border is 20 and half is 10.
		int border = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
		int half = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist * 0.5f);
				
		// Starting at (-border, -border) centres the grid: cell x*3+y sits at column x, row y, so
		// cell 4 is the centre, at the origin.
		Vector3 middle = new Vector3(-border, -border, 0);
		for (int x=0; x < 3; x++) {
			for (int y=0; y < 3; y++) {
				cells[x*3 + y].localPosition = middle + new Vector3(border*x,border*y,0);
			}
		}
		
		// Lines
		// [0 - 3] outside lines
		// [4 - 7] inner to corners
		// [8] left corner to bottom left
		// [9] bottom left corner to left
		// [10] top right corner to right
		// [11] right corner to bottom right
		// [12] center to top
		// [13] corner to top left
		// [14] corner to bottom right
		// [15] corner to left
		
		if (lynes.Length!=16) {
			Debug.Log("Lynes not correct length");
			return;
		}
		
		// Each piece sits at the midpoint between two cell centres, with one coordinate at a half
		// step. In the example, lynes[0] at (20, -10) lies between the bottom and middle cells of
		// the right column.
		lynes[0].localPosition= new Vector3(border, -half,0);
		lynes[1].localPosition= new Vector3(-half, border,0);
		lynes[2].localPosition= new Vector3(0, -half,0);
		lynes[3].localPosition= new Vector3(half, 0,0);
		
		lynes[4].localPosition= new Vector3(-half, -half,0);		
		lynes[5].localPosition= new Vector3(half, half,0);
		lynes[6].localPosition= new Vector3(half, -half,0);
		lynes[7].localPosition= new Vector3(-half, half,0);
		
		lynes[8].localPosition= new Vector3(-half, -border,0);
		lynes[9].localPosition= new Vector3(-border, -half,0);
		lynes[10].localPosition= new Vector3(border, half,0);
		lynes[11].localPosition= new Vector3(half, border,0);
		lynes[12].localPosition= new Vector3(0, half,0);
		
		lynes[13].localPosition= new Vector3(-border, half,0);
		lynes[14].localPosition= new Vector3(half, -border,0);
		lynes[15].localPosition= new Vector3(-half, 0,0);
		
		// All lines start disabled until a tryte selection turns them on.
		lyne_widgets = new UIWidget[lynes.Length];
		for (int i=0; i < lynes.Length; i++) {
			lyne_widgets[i] = lynes[i].GetComponent<UIWidget>();
			lyne_widgets[i].enabled = false;
		}
	}
}
