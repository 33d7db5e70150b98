using UnityEngine;

/// <summary>
/// Sits on the root of a UI tree and converts board (world) sizes and positions to UI pixels. The
/// UI root is pixel-perfect with its origin at the screen centre, so one UI unit is one screen
/// pixel. Positions go through Grid's screen matrix, which Grid sets to the target zoom before it
/// raises EventOnSizeChanged, so the sizes are final while the camera is still animating.
/// </summary>
public class UIUtil : MonoBehaviour
{
	#region Events

	/// <summary>
	/// Raised once the 4x8 custom grid exists, and again on every later grid size change.
	/// </summary>
	public event Delegates.VoidDelegate EventSizesSetUp;

	#endregion

	#region Public properties

	/// <summary>
	/// True once sizes were computed after Grid built its custom grid.
	/// </summary>
	public bool IsCustomGridSetUp { get { return _IsCustomGridSetUp; } }

	/// <summary>
	/// UI pixels per world unit at the camera's current orthographic size.
	/// </summary>
	public float PixelWorldUnitLen
	{
		get
		{
			Camera cam = GetCamera();
			if (cam == null || cam.orthographicSize <= 0f)
				return 0f;
			return Screen.height / (2f * cam.orthographicSize);
		}
	}

	#endregion

	#region Private properties

	private bool	_IsCustomGridSetUp	= false;
	private bool	_Subscribed			= false;

	#endregion

	#region MonoBehaviour functions

	void Start()
	{
		if (_Subscribed)
			return;
		_Subscribed = true;

		MonoSingleton<Grid>.Instance.EventCustomGridSetUp += OnCustomGridSetUp;
		MonoSingleton<Grid>.Instance.EventOnSizeChanged += OnSizeChanged;

		// Grid may have finished before this root started.
		if (MonoSingleton<Grid>.Instance.IsCustomGridSetup)
			OnCustomGridSetUp();
	}

	#endregion

	#region Public functions

	/// <summary>
	/// UI pixel height of one cell of the given custom grid (only 4x8 is valid, as in Grid).
	/// </summary>
	public float GetPixelWorldUnitSize(IntVector2 a_Grid)
	{
		Vector3 p0 = WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(0f, 0f), a_Grid));
		Vector3 p1 = WorldToPixelPos(MonoSingleton<Grid>.Instance.GridToWorld(new Vector2(0f, 1f), a_Grid));
		return Mathf.Abs(p0.y - p1.y);
	}

	/// <summary>
	/// World position to UI pixels, (0,0) being the screen centre.
	/// </summary>
	public Vector3 WorldToPixelPos(Vector3 a_WorldPos)
	{
		// Grid's screen space runs -1..1 across the screen on both axes.
		Vector3 screen = MonoSingleton<Grid>.Instance.WorldToScreen(a_WorldPos);
		return new Vector3(screen.x * Screen.width * 0.5f, screen.y * Screen.height * 0.5f, 0f);
	}

	/// <summary>
	/// A position of the custom grid's world space (Grid.GridToWorld(Vector2, IntVector2)) to UI
	/// pixels. Custom grid cells are world units like the board's, so the mapping is the same.
	/// </summary>
	public Vector3 WorldToPixelPos(Vector3 a_WorldPos, IntVector2 a_Grid)
	{
		if (a_Grid != new IntVector2(4, 8))
			Debug.LogWarning("UIUtil: only the 4x8 custom grid is valid.");
		return WorldToPixelPos(a_WorldPos);
	}

	#endregion

	#region Private functions

	private Camera GetCamera()
	{
		if (MonoSingleton<Grid>.Exists && MonoSingleton<Grid>.Instance.gameCamera != null)
			return MonoSingleton<Grid>.Instance.gameCamera;
		return Camera.main;
	}

	private void OnCustomGridSetUp()
	{
		_IsCustomGridSetUp = MonoSingleton<Grid>.Instance.IsCustomGridSetup;
		if (_IsCustomGridSetUp)
			RaiseSizesSetUp();
	}

	private void OnSizeChanged()
	{
		// Size changes before the custom grid exists would give custom-grid sizes from an unset
		// matrix, so they wait for OnCustomGridSetUp.
		if (_IsCustomGridSetUp)
			RaiseSizesSetUp();
	}

	private void RaiseSizesSetUp()
	{
		if (EventSizesSetUp != null)
			EventSizesSetUp();
	}

	#endregion
}
