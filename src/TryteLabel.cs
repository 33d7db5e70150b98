/*
 * Shows the current tryte count as three digits. Once the count reaches 50 and show_total is set,
 * the maximum is added after a slash. The label refreshes on the count event and once in Start.
 */
using UnityEngine;
using priderix.jenkins;

public class TryteLabel : MonoBehaviour {
	
	private UILabel _label;
	
	public bool show_total=true;

	// Use this for initialization
	void Awake () {
		_label = GetComponent<UILabel>();
		
		MonoSingleton<TryteManager>.Instance.EventTryteCountUpdated += OnTryteCountUpdated;
	}
	
	void Start() {
		OnTryteCountUpdated();
	}
	
	
	void OnTryteCountUpdated() {
		int cnt = MonoSingleton<TryteManager>.Instance.GetTryteCount();
		string cntstr = cnt.ToString();
		// Pads the count to three digits: 7 becomes 007 and 42 becomes 042.
		if (cnt < 100) {
			cntstr = "0" + cntstr;
			if (cnt < 10) {
				cntstr = "0" + cntstr;
			}
		}
		
		if (show_total && MonoSingleton<TryteManager>.Instance.GetTryteCount() >= 50) {
			cntstr = cntstr + "/" + TryteManager.MAX_TRYTES.ToString();
		}
		
		_label.text = cntstr;
	}
}
