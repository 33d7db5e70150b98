using UnityEngine;

/// <summary>
/// One item of the tryte list (on ScrollGridsView's item prefab): shows the tryte's name, and a
/// click selects that tryte in the tryte view.
/// </summary>
public class TryteViewLabel : MonoBehaviour {

	private int _tryte_id = -1;
	private UILabel _label;

	public void SetTryte(int a_TryteId, float a_PixelWorldUnit) {
		_tryte_id = a_TryteId;

		if (_label == null) {
			_label = GetComponentInChildren<UILabel>();
		}
		if (_label != null) {
			_label.text = MonoSingleton<StateTryteView>.Instance.GetTryteName(a_TryteId);
			// Sized like the other small labels, from the list's pixel size of a grid unit.
			if (a_PixelWorldUnit > 0f) {
				_label.fontSize = FontLyne.GetFontSize(FontLyne.FontSize.Small, a_PixelWorldUnit);
			}
		}
	}

	/// <summary>
	/// NGUI click message. Only while the tryte view is the current state.
	/// </summary>
	void OnClick() {
		if (_tryte_id < 0) {
			return;
		}
		if (MonoSingleton<GSM>.Instance.CurrentState() != MonoSingleton<GSM>.Instance[GSM.GameState.TryteView]) {
			return;
		}
		MonoSingleton<StateTryteView>.Instance.SetSelectedTryte(_tryte_id);
	}
}
