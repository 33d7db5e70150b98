/*
 * Builds one mesh of anti-aliased lines linking neighbouring non-NULL board cells, and fades its
 * alpha in and out with the level stages. InitMesh walks the grid, and AddLine turns each linked
 * pair of grid positions into line geometry in the background colour. The finished colours are
 * copied into _MeshColourCache. OnColourTweenUpdate then writes those colours back with their
 * alpha scaled by _AnimAlphaHandle, which HOTween drives from 0 to 1 when the level starts and
 * from 1 to 0 when it ends. Running tweens are kept in a list so that a level load or a game exit
 * can stop them first.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(MeshFilter))]
public class GridLinesView : MonoBehaviour {

	MeshFilter _MeshFilter;

	/// <summary>
	/// The tweens find this field by the name string "_AnimAlphaHandle", so renaming it breaks the
	/// fades; 0 hides the lines and 1 shows them at their built alpha.
	/// </summary>
	[HideInInspector]
	public float _AnimAlphaHandle;			// animation handle

	// ======== mesh creation =========
	public float width = 0.01f;				// Line width for rasterised lines
	public float aa_width = 0.01f;			// anti-aliasing width (for shape outlines)
	
	/// <summary>
	/// Every fade tween started here is added to this list, so KillTweens can stop them all before
	/// the mesh is rebuilt or cleared.
	/// </summary>
	BetterList<Tweener> _tweener_list = new BetterList<Tweener>();
	BetterList<Color> _anim_colours = new BetterList<Color>();

	/// <summary>
	/// Holds the colours at their built alpha; the fade reads from here and not from the mesh,
	/// because otherwise each update would scale an already-scaled alpha again.
	/// </summary>
	BetterList<Color> _MeshColourCache;

	// -------- Mesh caches ---------
	BetterList<Vector3> _verts = new BetterList<Vector3>();
	/// <summary>
	/// Reused across rebuilds; InitMesh clears these lists before it fills them.
	/// </summary>
	BetterList<int> _tris = new BetterList<int>();
	BetterList<Color> _colours = new BetterList<Color>();

	// =========================================
	void Awake()
	{
		_MeshFilter = GetComponent<MeshFilter>();
	}

	// =========================================
	void Start () 
	{
		// The within-level, ending and palette handlers are only hooked up once the Game state is
		// entered.
		GSM.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
		GSM.Instance[GSM.GameState.Game].EventExit += OnGameExit;

		StateGame.Instance.EventLevelLoaded += OnLevelLoaded;
	}

	void OnGameEnter()
	{
		StateGame.Instance.GetState(StateGame.GameStage.WithinLevel).EventEnter += OnGameWithinEnter;
		StateGame.Instance.GetState(StateGame.GameStage.EndingLevel).EventEnter += OnGameEndingEnter;
		GameView.Instance.EventPaletteSwapped += OnPaletteSwapped;
	}

	void OnGameExit()
	{
		// Stopping the tweens first keeps an in-flight fade update from writing colours into the
		// mesh that is cleared next.
		KillTweens();
		_MeshFilter.mesh.Clear();
		GameView.Instance.EventPaletteSwapped -= OnPaletteSwapped;
	}

	void OnLevelLoaded()
	{
		// spawn in the new board
		KillTweens();
		InitMesh();
		// The new board starts fully transparent, and stays that way until the WithinLevel fade-in
		// runs.
		_AnimAlphaHandle = 0f;
		OnColourTweenUpdate();
	}

	// =========================================
	void OnPaletteSwapped()
	{
		// Rebuilds from the new palette, refreshes the colour cache and keeps the current fade.
		InitMesh();
		// Reapplies the current _AnimAlphaHandle to the rebuilt cache, so a swap in mid-fade keeps
		// the same level of transparency.
		OnColourTweenUpdate();
	}

	// =========================================
	void OnGameWithinEnter()
	{
		// The handle is reset to 0 so the fade always runs the full 0.5 s from invisible, whatever
		// value it had before.
		_AnimAlphaHandle = 0f;
		TweenParms TweenParms = new TweenParms();
		TweenParms.NewProp("_AnimAlphaHandle", 1f);
		TweenParms.Ease(EaseType.EaseOutQuad);
		TweenParms.OnUpdate(OnColourTweenUpdate);
		_tweener_list.Add(HOTween.To(this, 0.5f, TweenParms));
	}

	void OnGameEndingEnter()
	{
		_AnimAlphaHandle = 1f;
		TweenParms TweenParms = new TweenParms();
		TweenParms.NewProp("_AnimAlphaHandle", 0f);
		TweenParms.Ease(EaseType.EaseOutQuad);
		TweenParms.OnUpdate(OnColourTweenUpdate);
		_tweener_list.Add(HOTween.To(this, 0.3f, TweenParms));
	}

	void OnColourTweenUpdate()
	{
		// After InitMesh the mesh colour count equals the cache count, so the index into the cache
		// stays in range.
		int arrLength = _MeshFilter.mesh.colors.Length;
		_anim_colours.Clear();
		for (int i=0; i < arrLength; i ++)
		{
			Color a = _MeshColourCache[i];
			// For example, a cached alpha of 0.8 with the handle at 0.5 is written as 0.4.
			a.a = a.a * _AnimAlphaHandle;
			_anim_colours.Add(a);
		}
		_MeshFilter.mesh.colors = _anim_colours.ToArray();
	}

	void KillTweens()
	{
		if (_tweener_list != null && _tweener_list.size > 0)
		{
			for (int i = 0 ; i < _tweener_list.size ; i ++)
			{
				_tweener_list[i].Kill();
			}
			_tweener_list.Clear();
		}
	}

	void InitMesh()
	{
		Mesh current_mesh = _MeshFilter.mesh;
		if (current_mesh == null)
		{
			current_mesh = new Mesh();
		}
		// Clearing first drops the old triangles, so they cannot index past a new vertex array
		// that may be shorter.
		current_mesh.Clear();

		// make sure we're clear
		_verts.Clear();
		_tris.Clear();
		_colours.Clear();

		BoardCell.CellType thisCell = BoardCell.CellType.NULL;
		BoardCell.CellType neighbourCell = BoardCell.CellType.NULL;

		// Only the E, SE, S and SW neighbours are checked, so each adjacent pair (diagonals
		// included) gets exactly one line, and NULL cells get none.
		for (int x = 0 ; x < StateGame.Instance.SizeX ; x ++)
		{
			for (int y = 0 ; y < StateGame.Instance.SizeY ; y ++)
			{
				thisCell = GameBoard.Instance.GetCellType(x,y);
				if (thisCell == BoardCell.CellType.NULL)
					continue;

				// [ ][ ][ ]
				// [•][ ][ ]	
				// [ ][ ][ ]

				// E
				if ( (x+1) < StateGame.Instance.SizeX )
				{
					neighbourCell = GameBoard.Instance.GetCellType( x+1 , y);
					if (neighbourCell != BoardCell.CellType.NULL)
					{
						AddLine(x, y, x+1, y, ref _verts, ref _tris, ref _colours);
					}	
				}

				// SE
				if ( (x+1) < StateGame.Instance.SizeX && (y+1) < StateGame.Instance.SizeY )
				{
					neighbourCell = GameBoard.Instance.GetCellType( x+1 , y+1);
					if (neighbourCell != BoardCell.CellType.NULL)
					{
						AddLine(x, y, x+1, y+1, ref _verts, ref _tris, ref _colours);
					}	
				}
				
				// S
				if ( (y+1) < StateGame.Instance.SizeY )
				{
					neighbourCell = GameBoard.Instance.GetCellType( x , y+1);
					if (neighbourCell != BoardCell.CellType.NULL)
					{
						AddLine(x, y, x, y+1, ref _verts, ref _tris, ref _colours);
					}	
				}

				// SW
				if ( (x-1) >= 0 && (y+1) < StateGame.Instance.SizeY )
				{ 
					neighbourCell = GameBoard.Instance.GetCellType( x-1 , y+1);
					if (neighbourCell != BoardCell.CellType.NULL)
					{
						AddLine(x, y, x-1, y+1, ref _verts, ref _tris, ref _colours);
					}	
				}

			}
		}

		current_mesh.vertices = _verts.ToArray();
		current_mesh.triangles = _tris.ToArray();
		current_mesh.colors = _colours.ToArray();

		_MeshFilter.mesh = current_mesh;

		if (_MeshColourCache == null)
			_MeshColourCache = new BetterList<Color>();

		_MeshColourCache.Clear();
		// The cache is filled from the mesh just assigned, so it matches the mesh colours one for
		// one.
		_MeshColourCache.AddRange(_MeshFilter.mesh.colors);
	}

	void AddLine (int fromX, int fromY, int toX, int toY, 
		ref BetterList<Vector3> a_Verts, ref BetterList<int> a_Tris, ref BetterList<Color> a_Colours)
	{
		Vector3 p0 = Grid.Instance.GridToWorld(fromX, fromY);
		Vector3 p1 = Grid.Instance.GridToWorld(toX, toY);
		// Passing the current vertex count as the base index makes the new triangles point at the
		// vertices this call appends.
		UtilShape.BuildLineAA(p0, p1, width, aa_width, GameView.Instance.bg_colour, a_Verts.size, ref a_Verts, ref a_Tris, ref a_Colours);
	}
}
