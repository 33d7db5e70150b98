using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Singleton that maps board cells to world positions and fits the camera zoom to the board. Grid
/// space runs from -1 to 1 on both axes, with row 0 at the top.
/// </summary>
public class Grid : MonoSingleton<Grid>
{
	#region Unity serialized properties

	public Camera gameCamera;

	#endregion

	#region Public properties

	// Has the custom grid been set up?
	public bool IsCustomGridSetup { get { return _IsCustomGridSetup; } }

	// The left/right limit for the main game grid
	public Vector3 LeftMostPosition { get { return _LeftMostPosition; } }
	public Vector3 RightMostPosition { get { return _RightMostPosition; } }

	#endregion

	#region Private properties

	private const	float			ep						= 0.01f;
	private const	float			_GridScale				= 1.1f;
	private	Matrix4x4			m_MatGrid				= Matrix4x4.identity;			// Grid Size -> Screen Size matrix excluding camera transform
	private	Matrix4x4			m_MatScreen				= Matrix4x4.identity;			// Grid Size -> Screen Size based on camera

	// Sizes are set on the first update
	private	bool				_HasSetOnFirstUpdate	= false;

	// Custom grid matrix
	private	IntVector2			_CustomGridSize			= new IntVector2(4, 8);
	private bool				_IsCustomGridSetup		= false;
	private Matrix4x4			_CustomGridMat			= Matrix4x4.identity;

	private Vector2 			m_SetScreenSize			= Vector2.zero;

	// Animation
	private Tweener				_Tweener;
	/// <summary>
	/// Public so HOTween can tween it by name; the string passed to NewProp must match this field's
	/// name exactly.
	/// </summary>
	[HideInInspector]
	public float				_AnimatedOrth			= 1.0f;

	// Left/Right limits for the main game grid
	private Vector3				_LeftMostPosition		= Vector3.zero;
	private Vector3				_RightMostPosition		= Vector3.zero;

	#endregion

	#region Events

	// Camera?
	public event Delegates.VoidDelegate EventOnSizeChanged;
	public event Delegates.VoidDelegate EventOnCameraOrthAnimStart;
	public event Delegates.VoidDelegate EventOnCameraOrthUpdate;
	public event Delegates.VoidDelegate EventOnCameraOrthAnimComplete;
	// Grid
	public event Delegates.VoidDelegate EventCustomGridSetUp;

	#endregion

	#region MonoBehaviour functions

	// METHODS
	public override void Init()
	{
		StartCoroutine(DelaySetUpCustomGrid());
	}

	private IEnumerator DelaySetUpCustomGrid()
	{
		// Waits two frames before building the 4x8 matrix, so EventCustomGridSetUp fires at the
		// earliest two frames after Init.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// Custom grid that's 4x8 used for linear Menu tile grid
		SetUpCustomGridMat();

		// Temporarily alter the current state size to the custom grid size, and determine left/right most positions
		IntVector2 origSize = new IntVector2(MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY);
		// The left/right limits are taken while the state holds the 4x8 size, and the original
		// size is put back right after.
		MonoSingleton<StateGame>.Instance.SetGridSize(_CustomGridSize, false);
		// m_MatScreen maps ±1 to the target view's half-width, so ±2 lands twice that distance
		// from the centre.
		_LeftMostPosition = ScreenToWorld(new Vector3(-2f, 0f, 0f));
		_RightMostPosition = ScreenToWorld(new Vector3(2f, 0f, 0f));
		// Return back the original state size, so we don't screw anything up
		MonoSingleton<StateGame>.Instance.SetGridSize(origSize);

		// Notify that the custom grid is set up
		if (EventCustomGridSetUp != null)
			EventCustomGridSetUp();
	}

	private void Update()
	{
		// Check refresh upon first update
		if (!_HasSetOnFirstUpdate)
		{
			// The flag is set first so the first frame always rebuilds once; after that CheckSize
			// rebuilds only when the pixel size changes.
			_HasSetOnFirstUpdate = true;
			SetSizes();
		}

		// Check screen size
		CheckSize();
	}

	#endregion

	#region Public functions

	/// <summary>
	/// Range with int bounds excludes the maximum, so x is 0..SizeX-1 and y is 0..SizeY-1.
	/// </summary>
	public void RndGridPos(out int x, out int y)
	{
		x = UnityEngine.Random.Range(0, MonoSingleton<StateGame>.Instance.SizeX);
		y = UnityEngine.Random.Range(0, MonoSingleton<StateGame>.Instance.SizeY);
	}

	public Vector3 GridToWorld(int a_X, int a_Y)
	{
		return GridToWorld(new Vector2(a_X, a_Y));
	}
	public Vector3 GridToWorld(IntVector2 a_GridPos)
	{
		return GridToWorld(new Vector2(a_GridPos.x, a_GridPos.y));
	}

	/// <summary>
	/// Same cell mapping as the overload below, but it uses the given custom size and the fixed 4x8
	/// matrix.
	/// </summary>
	public Vector3 GridToWorld(Vector2 a_GridPos, IntVector2 a_CustomGrid) {
		// Custom grid is defined by -1,-1 = start, 1,1 = end (this is the camera ortho)
		float modX = 1f / a_CustomGrid.x;
		float modY = 1f / a_CustomGrid.y;
		float dbl_modX = modX * 2f;
		float dbl_modY = modY * 2f;
		// -1 + (half a cell size) + (cell size x index)
		a_GridPos.x = -1f + (modX + a_GridPos.x * dbl_modX);
		// 1 + (half a cell size) + (cell size x index) - (inverted y)
		a_GridPos.y = 1f + (modY + a_GridPos.y * dbl_modY) * -1f;
		// To Vector3
		Vector3 gridPos = new Vector3(a_GridPos.x, a_GridPos.y, 0f);
		// Get world pos
		return GridToWorld(gridPos, a_CustomGrid);
	}

	/// <summary>
	/// With SizeX 4, column 0 gives -0.75 and column 3 gives 0.75. With SizeY 8, row 0 gives 0.875.
	/// </summary>
	public Vector3 GridToWorld(Vector2 a_GridPos)
	{
		// Grid is defined by -1,-1 = start, 1,1 = end (this is the camera ortho)
		float modX = 1f / MonoSingleton<StateGame>.Instance.SizeX;
		float modY = 1f / MonoSingleton<StateGame>.Instance.SizeY;
		float dbl_modX = modX * 2f;
		float dbl_modY = modY * 2f;
		// -1 + (half a cell size) + (cell size x index)
		a_GridPos.x = -1f + (modX + a_GridPos.x * dbl_modX);
		// 1 + (half a cell size) + (cell size x index) - (inverted y)
		a_GridPos.y = 1f + (modY + a_GridPos.y * dbl_modY) * -1f;
		// To Vector3
		Vector3 gridPos = new Vector3(a_GridPos.x, a_GridPos.y, 0f);
		// Get world pos
		return GridToWorld(gridPos);
	}

	/// <summary>
	/// m_MatGrid scales by half the grid size, so each cell is one world unit wide. For example,
	/// -0.75 on a 4-wide grid becomes -1.5.
	/// </summary>
	public Vector3 GridToWorld(Vector3 a_GridPos)
	{
		return m_MatGrid.MultiplyPoint(a_GridPos);
	}

	/// <summary>
	/// A mismatched size only logs a warning and still uses the 4x8 matrix.
	/// </summary>
	public Vector3 GridToWorld(Vector3 a_GridPos, IntVector2 a_CustomGrid) {
		// Check grid is correct
		if (a_CustomGrid != _CustomGridSize)
			Debug.LogWarning("Tried to get invalid custom grid.");
		return _CustomGridMat.MultiplyPoint(a_GridPos);
	}

	public Vector3 WorldToGrid(Vector3 a_WorldPos)
	{
		return m_MatGrid.inverse.MultiplyPoint(a_WorldPos);
	}

	public Vector3 ScreenToWorld(Vector3 a_ScreenPos)
	{
		return m_MatScreen.MultiplyPoint(a_ScreenPos);
	}

	public Vector3 WorldToScreen(Vector3 a_WorldPos)
	{
		return m_MatScreen.inverse.MultiplyPoint(a_WorldPos);
	}

	#endregion

	#region Private functions

	/// <summary>
	/// ep is a pixel tolerance on the camera's pixel size.
	/// </summary>
	public void CheckSize()
	{
		// Check existing match
		if (Mathf.Abs(m_SetScreenSize.x - gameCamera.pixelWidth) > ep ||
		    Mathf.Abs(m_SetScreenSize.y - gameCamera.pixelHeight) > ep)
		{
			SetSizes();
			return;
		}
	}

	// Set the grid/screen size for the current state
	public void SetSizes(bool animate = true)
	{
		// Grab size
		IntVector2 size = new IntVector2(MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY);
		Vector2 grid = new Vector2(size.x, size.y);

		// Get orth (retaining aspect)
		float setOrth = gameCamera.orthographicSize;
		// The current orthographic size cancels out, so targetOrth = max(SizeX*0.55/aspect,
		// SizeY*0.55). For a 4x8 board at aspect 0.5, both terms give 4.4.
		float horOrth = gameCamera.orthographicSize * gameCamera.aspect;
		float gridDiv = (grid.x * 0.5f * _GridScale) / horOrth;
		float targetOrth = gameCamera.orthographicSize * gridDiv;
		setOrth = targetOrth;
		if (setOrth < (grid.y * 0.5 * _GridScale)) // ** gridScale **
		{
			gridDiv = (grid.y * 0.5f * _GridScale) / setOrth;
			targetOrth *= gridDiv;
		}

		// Grid matrix
		m_MatGrid = Matrix4x4.identity;
		m_MatGrid.SetTRS(Vector3.zero, Quaternion.identity,
		                 new Vector3(grid.x * 0.5f, // total world size / 2
		            				grid.y * 0.5f, // total world size / 2
		            				1));

		// Screen matrix
		m_MatScreen = Matrix4x4.identity;
		// This uses the target size, not the animated one, so screen mapping is final before the
		// zoom ends.
		m_MatScreen.m00 = targetOrth * gameCamera.aspect;
		m_MatScreen.m11 = targetOrth;
		m_SetScreenSize = new Vector2(gameCamera.pixelWidth, gameCamera.pixelHeight);

		if (EventOnSizeChanged != null)
			EventOnSizeChanged();

		// Kill existing tween
		if (_Tweener != null)
		{
			// Completing the running tween snaps the zoom to its old target before the new one
			// starts.
			_Tweener.Complete();
			_Tweener = null;
		}

		// No need to animate if equal
		if (gameCamera.orthographicSize == targetOrth)
			animate = false;

		// The equality check is exact, so any float difference animates.
		if (animate)
		{
			// Setup tween params
			TweenParms parms = new TweenParms();
			parms.NewProp("_AnimatedOrth", targetOrth); // tween the orth
			parms.Ease(EaseType.EaseInOutCubic);
			parms.OnUpdate(OnAnimUpdate);				// update anim callback
			parms.OnComplete(OnAnimUpdate);				// update anim callback
			parms.OnComplete(OnAnimComplete);			// tween callback
			if (EventOnCameraOrthAnimStart != null)
				EventOnCameraOrthAnimStart();

			// Grid zoom transition time same as transitioning from menu to game
			float tweenTransitionTime = 0.51000005f;

			// The zoom takes 0.51s in the Game state and 0.21s otherwise. First boot doubles these
			// to 1.02s and 0.42s.
			if (MonoSingleton<GSM>.Instance.CurrentState() == MonoSingleton<GSM>.Instance[GSM.GameState.Game])
				tweenTransitionTime = 0.51000005f;
			else
				tweenTransitionTime = 0.21000001f;

			// Longer tween transition at first boot
			if(MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot()) {
				tweenTransitionTime *= 2f;
			}

			// Tween
			_Tweener = HOTween.To(this, tweenTransitionTime, parms);
		}
		else
		{
			// Immediate
			// set orth
			_AnimatedOrth = targetOrth;
			// orth update callback
			OnAnimUpdate();
			// and complete
			OnAnimComplete();
		}
	}

	private void SetUpCustomGridMat() {
		// Custom grid matrix
		Vector2 grid = new Vector2(_CustomGridSize.x, _CustomGridSize.y);

		// Get world matrix
		_CustomGridMat = Matrix4x4.identity;
		_CustomGridMat.SetTRS(Vector3.zero, Quaternion.identity,
		                      new Vector3(grid.x * 0.5f, // total world size / 2
		            					 grid.y * 0.5f, // total world size / 2
		            					 1));

		// Set up so that we know our custom grid mat is valid
		_IsCustomGridSetup = true;
	}

	/// <summary>
	/// The camera is written and EventOnCameraOrthUpdate fires only when the value actually
	/// differs.
	/// </summary>
	private void OnAnimUpdate()
	{
		if (gameCamera.orthographicSize != _AnimatedOrth)
		{
			// Update camera orth
			gameCamera.orthographicSize = _AnimatedOrth;

			if (EventOnCameraOrthUpdate != null)
				EventOnCameraOrthUpdate();
		}
	}

	private void OnAnimComplete()
	{
		if (EventOnCameraOrthAnimComplete != null)
			EventOnCameraOrthAnimComplete();
	}

	/// <summary>
	/// Fits the grid to the screen matrix's width, shrinks it if the height overflows, then applies
	/// _GridScale. In portrait it swaps the roles and rotates 270° about z.
	/// </summary>
	private Matrix4x4 BuildGridMat(Matrix4x4 a_ScreenMat, bool isPortrait)
	{
		Matrix4x4 transMat = Matrix4x4.identity;	// Grid space transform

		// Retain aspect ratio using sizeX as base
		float multi = MonoSingleton<StateGame>.Instance.SizeX / a_ScreenMat.m00;
		if (isPortrait) {
			multi = MonoSingleton<StateGame>.Instance.SizeY / a_ScreenMat.m00;
		}

		// Retain aspect ratio
		transMat.m00 = MonoSingleton<StateGame>.Instance.SizeX / multi;
		transMat.m11 = MonoSingleton<StateGame>.Instance.SizeY / multi;
		if(isPortrait) {
			if(transMat.m00 > a_ScreenMat.m11) {
				multi = transMat.m00 / a_ScreenMat.m11;
				transMat.m00 /= multi;
				transMat.m11 /= multi;
			}
		} else if(transMat.m11 > a_ScreenMat.m11) {
			multi = transMat.m11 / a_ScreenMat.m11;
			transMat.m00 /= multi;
			transMat.m11 /= multi;
		}

		transMat.m00 *= _GridScale;
		transMat.m11 *= _GridScale;

		// Manipulate in portrait
		if (isPortrait) {
			transMat = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(270, Vector3.forward), Vector3.one) * transMat;
		}

		// Return matrix
		return transMat;
	}

	#endregion
}
