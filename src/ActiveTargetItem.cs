using UnityEngine;
using Holoville.HOTween;

// fills in at respective time

[RequireComponent(typeof(MeshFilter))]
public class ActiveTargetItem : MonoBehaviour 
{
	private const float _MaxScale = 2.5f;			// max scale for the shape when active (grid/cell shape is 1)
	private const float _MeshAlpha = 0.37f;			// alpha level for the shape when timer begins
	private const float _AnimTime = 0.2f;			// time (in seconds) for showing/hiding the active item

	public BoardCell.CellType type;					// the cell type for this item (eg. which shape to use)
	[HideInInspector]
	public float _MeshScale;						// the scale of the shape/mesh (tweened)

	Tweener _Tweener;								// the tweener for animation
	
	MeshFilter _MeshFilter;							// the shape

	GameView.Shape _InitShape;						// shape to copy

	// track if the item is active (should be displayed) 
	bool _Active;
	bool _TypeActive;				// track if this item is the active target and is active (eg. it can be completed)

	// the rotation for the shape to point to active target colour-wise
	Vector3 _RotNorm = Vector3.zero;
	Vector3 _RotLeft = new Vector3(0, 0, 90);
	Vector3 _RotRight = new Vector3(0, 0, 270);
	Vector3 _RotDown = new Vector3(0, 0, 180);

	// line drawing caches
	BetterList<Vector3> _verts = new BetterList<Vector3>();

	// ======================= INIT ===========================
	void Awake()
	{
		_MeshFilter = GetComponent<MeshFilter>();
		// Hooked in Awake so a palette swap recolours the shape even before Start runs.
		GameView.Instance.EventPaletteSwapped += InitMesh;
	}

	void Start()
	{
		TargetManager.Instance.EventTargetStarted += OnTargetStarted;
		TargetManager.Instance.EventTargetEnded += OnTargetEnded;
		InputTouch.Instance.EventTouchUpdate += HandleInputTouchInstanceEventTouchUpdate;
		InputOrientation.Instance.EventOrientationChanged += OnOrientationChanged;
		TargetManager.Instance.EventGridUpdated += OnGridUpdated;
		_MeshScale = 0f;
		InitMesh();
	}

	// ======================= RUNTIME ===========================

	void HandleInputTouchInstanceEventTouchUpdate (Vector2 pos)
	{
		if (_Active)
		{
			// Depth 10 from the camera converts the touch point to the world, and z is pinned to
			// 10.
			Vector3 findPos_ = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 10));
			this.transform.position = new Vector3(findPos_.x, findPos_.y, 10);
		}
	}

	void OnGridUpdated()
	{
		// only for this cell type
		if (TargetManager.Instance.GetActive() != type)
			return;

		// A finished path shrinks the shape away; drawing again inside the target's type regrows
		// it, but only when that type is still on the board.
		if (TargetManager.Instance.IsPathComplete(type))
		{
			// finished path
			_Active = false;
			StartAnimation();
			
		}
		else if (_TypeActive && !_Active)
		{
			// we drew within the cell type

			// if the colour exists on the board
			if (GameBoard.Instance.LevelContainsType(type))
			{
				_Active = true;
				StartAnimation();
			}
		}
	}

	void OnOrientationChanged()
	{
		this.transform.localRotation = Quaternion.Euler(GetTargetRotation());
	}

	void OnTargetStarted()
	{
		// we are the active target
		if (TargetManager.Instance.GetActive() == type)
		{
			_Active = true;
			_TypeActive = true;	
		}
		else
		{
			_Active = false;
			_TypeActive = false;
		}
		StartAnimation();
	}

	void OnTargetEnded()
	{
		_Active = false;
		_TypeActive = false;
		StartAnimation();
	}

	void OnAnimationUpdate()
	{
		// set the scale to the current (tween adjusted) value
		Mesh current_mesh = _MeshFilter.mesh;
		if (current_mesh == null)
		{
			InitMesh();
			current_mesh = _MeshFilter.mesh;
		}
		_verts.Clear();
		for (int i=0 ; i < _InitShape._Verts.Length; i++)
		{
			// Scales from the stored shape, not the current mesh, so repeated updates do not
			// compound; at scale 0 every vertex collapses onto the origin.
			_verts.Add(_InitShape._Verts[i] * _MeshScale);
		}
		current_mesh.vertices = _verts.ToArray();
		_MeshFilter.mesh = current_mesh;
	}

	void StartAnimation()
	{
		// Killed first so a grow and a shrink never fight over _MeshScale.
		if (_Tweener != null)
			_Tweener.Kill();
		
		// if active grow in, if inactive tween out
		TweenParms TweenParms = new TweenParms();
		TweenParms.NewProp("_MeshScale", _Active ? _MaxScale : 0f);
		TweenParms.Ease(_Active ? EaseType.EaseOutQuad : EaseType.EaseInQuart);
		TweenParms.OnUpdate(OnAnimationUpdate);
		_Tweener = HOTween.To(this, _AnimTime, TweenParms);
	}

	void InitMesh()
	{
		Mesh current_mesh = _MeshFilter.mesh;
		if (current_mesh == null)
		{
			current_mesh = new Mesh();
		}

		_InitShape = GameView.Instance.GetShape(type);

		// Vertices start zeroed and only get real positions at the first animation update, so the
		// shape starts hidden.
		current_mesh.vertices = new Vector3[_InitShape._Verts.Length];
		current_mesh.triangles = _InitShape._Tris;
		
		// TYPE1 uses the faded cell colour on its first three vertices and takes the rest from
		// shape1_colours by the same index, which must be at least as long as the shape.
		if (type == BoardCell.CellType.TYPE1) 
		{
			Color[] mesh_colours = new Color[_InitShape._Verts.Length];

			Color rgb = GameView.Instance.currentPalette.GetCellColour(type);
			rgb.a = _MeshAlpha;
			for (int i=0 ; i < 3; i++)
			{
				mesh_colours[i] = rgb;
			}

			for (int i = 3 ; i < mesh_colours.Length ; i++)
			{
				mesh_colours[i] = GameView.Instance.shape1_colours[i];
			}

			current_mesh.colors = mesh_colours;
		}
		else
		{
			Color[] mesh_colours = new Color[_InitShape._Verts.Length];

			Color rgb = GameView.Instance.currentPalette.GetCellColour(type);
			rgb.a = _MeshAlpha;
			for (int i=0 ; i < mesh_colours.Length ; i++)
			{
				mesh_colours[i] = rgb;
			}

			current_mesh.colors = mesh_colours;
		}
		
		_MeshFilter.mesh = current_mesh;
	}

	Vector3 GetTargetRotation()
	{
		Vector3 rotation = _RotNorm;
		switch (InputOrientation.Instance.currOrientation)
		{	
			case InputOrientation.Orientation.Portrait: rotation = _RotNorm; break;
			case InputOrientation.Orientation.PortraitUpsideDown: rotation = _RotDown; break;
			case InputOrientation.Orientation.LandscapeLeft: rotation = _RotLeft; break;
			case InputOrientation.Orientation.LandscapeRight: rotation = _RotRight; break;
			default: break;
		}
		return rotation;
	}
}
