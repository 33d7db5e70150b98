using UnityEngine;
using priderix.jenkins;

/// <summary>
/// Draws the small line pattern for special symbols with ids 0 to 10. For any other id it hides
/// itself.
/// </summary>
public class TryteGridHintSS : MonoBehaviour {
	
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
		
		// Negative ids are drawn by TryteGridSmall and TryteGridLarge, and id 11 by
		// TryteGridHintCellSmall.
		if (current_tryte._special_id >= 0 && current_tryte._special_id < 11) { // SS
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
			
			if (current_tryte._special_id < 11) {
				bool[] code = MonoSingleton<TryteManager>.Instance.code._codes[MonoSingleton<StateTryteView>.Instance._selected_tryte]._small;
				// _small must hold at least nine flags, one per line in the order listed in
				// OnSizesSetUp.
				for (int i=0; i < lyne_widgets.Length; i++) {
					lyne_widgets[i].enabled = code[i];
				}
			}
			
		} else {
			if (gameObject.activeSelf) {
				gameObject.SetActive(false);
			}
		}		
	}
	
	void OnSizesSetUp() {
		if (cells.Length!=6) {
			Debug.Log("Cells not correct length");
			return;
		}
		
		int border = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist);
		// half is rounded on its own rather than taken as border/2, so they can disagree by a
		// unit. For example, a size of 46 gives a border of 23 and a half of 12.
		int half = Mathf.RoundToInt(_UIutil.GetPixelWorldUnitSize(new IntVector2(4,8)) * dist * 0.5f);
				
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
		// These are line centres. A ±half offset falls midway between two cells, and a ±border
		// offset falls on an outer row.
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
			// All lines stay hidden until a symbol is selected.
			lyne_widgets[i].enabled = false;
		}
	}
}
