using UnityEngine;
using priderix.jenkins;

/// <summary>
/// Draws the small line pattern for ordinary symbols (negative special id). TryteGridHintSS uses
/// the same layout for special ids 0 to 10.
/// </summary>
public class TryteGridSmall : MonoBehaviour {
	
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
			// _small must hold at least nine flags, one per line widget.
			bool[] code = current_tryte._small;
			for (int i=0; i < lyne_widgets.Length; i++) {
				lyne_widgets[i].enabled = code[i];
			}
		}		
	}
	
	void OnSizesSetUp() {
		if (cells.Length!=6) {
			Debug.Log("Cells not correct length");
			return;
		}
		
		int border = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
		// half is rounded on its own, so it can differ from border/2 by a unit.
		int half = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist * 0.5f);
				
		// Columns sit at ±border/2 and rows at -border, 0 and +border.
		Vector3 middle = new Vector3(-border*0.5f, -border, 0);
		for (int x=0; x < 2; x++) {
			for (int y=0; y < 3; y++) {
				cells[x*3 + y].localPosition = middle + new Vector3(border*x,border*y,0);
			}
		}
		
		// Lines
		// [0] top left to middle
		// [1] bottom middle to middle
		// [2] top middle to middle
		// [3] top middle to top right
		// [4] bottom left to middle left
		// [5] bottom middle to middle left
		// [6] top right to right middle
		// [7] bottom to bottom right
		// [8] middle
		if (lynes.Length!=9) {
			Debug.Log("Lynes not correct length");
			return;
		}
		// Line centres use x of -half, 0 or half, which keeps them inside the two columns.
		lynes[0].localPosition = new Vector3(-half, half,0);
		lynes[1].localPosition = new Vector3(0, -border,0);
		lynes[2].localPosition = new Vector3(0, half,0);
		lynes[3].localPosition = new Vector3(0, border,0);
		lynes[4].localPosition = new Vector3(-half, -half,0);		
		lynes[5].localPosition = new Vector3(0, -half,0);
		lynes[6].localPosition = new Vector3(half, half,0);
		lynes[7].localPosition = new Vector3(half, -half,0);
		lynes[8].localPosition = new Vector3(0, 0,0);
		
		lyne_widgets = new UIWidget[9];
		for (int i=0; i < lynes.Length; i++) {
			lyne_widgets[i] = lynes[i].GetComponent<UIWidget>();
			lyne_widgets[i].enabled = false;
		}
	}
}
