using UnityEngine;

/// <summary>
/// Places this UI object on a cell of the 4x8 custom grid (x column, y row from the top), in the
/// UI pixels of its root's UIUtil. Placed on Start and again whenever the UI sizes change.
/// </summary>
public class UIGridPosition : MonoBehaviour
{
	public Vector2 gridPosition = Vector2.zero;

	private UIUtil _UIutil;
	private IntVector2 _CustomGrid = new IntVector2(4, 8);

	void Start()
	{
		// LevelButtons sets gridPosition right after spawning, before this Start runs.
		_UIutil = transform.root.GetComponent<UIUtil>();
		if (_UIutil == null)
			return;

		_UIutil.EventSizesSetUp += OnSizesSetUp;
		if (_UIutil.IsCustomGridSetUp)
			OnSizesSetUp();
	}

	void OnDestroy()
	{
		if (_UIutil != null)
			_UIutil.EventSizesSetUp -= OnSizesSetUp;
	}

	private void OnSizesSetUp()
	{
		Vector3 world = MonoSingleton<Grid>.Instance.GridToWorld(gridPosition, _CustomGrid);
		Vector3 pixel = _UIutil.WorldToPixelPos(world, _CustomGrid);
		pixel.x = Mathf.RoundToInt(pixel.x);
		pixel.y = Mathf.RoundToInt(pixel.y);
		pixel.z = transform.localPosition.z;
		transform.localPosition = pixel;
	}
}
