/*
 * Runs the board's visual layer as a singleton: it builds and caches the vertex and triangle
 * shapes and background meshes that cell views draw, spawns one CellView per board cell from a
 * SpawnPool when a level loads, and slides the whole board transform in and out with HOTween
 * tweens. Init subscribes to game-state, level-load and font events; Start then builds the shapes
 * and applies the saved palette, and any shape getter builds them on demand if it runs first.
 * Palette changes go through SetColourPalette into RebuildMeshes, which recolours the background
 * meshes and the shared triangle colour arrays before raising EventPaletteSwapped. Reward
 * animations wait in a list that the reward stage plays one at a time, and the init and ending
 * tweeners let other code poll whether board animations have finished.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using UnityEngine;

public class GameView : MonoSingleton<GameView>
{
    public float border_pixel_size
    {
        // Reads border_size through the singleton instance and truncates to whole pixels before
        // widening back to float; for example, a width of 1080 times 0.019 is 20.52, which returns
        // 20.
        get { return (int)(UnityEngine.Screen.width * MonoSingleton<GameView>.Instance.border_size); }
    }
	
	/// <summary>
	/// Set once in Init; until then it is 0, so the static vertex builders below would collapse
	/// every vertex onto the origin.
	/// </summary>
	float _half_cell_height;
	public float half_cell_height
	{
		get {return _half_cell_height;}
	}

	public bool offsetForWindows
	{
		get { return true; }
	}

	public UIUtil UIUtilForFont;
	public Transform cellViewPrefab;
	public Transform cellViewMultiPrefab;
	public LynePalette currentPalette;
	public LynePalette[] avaliablePalettes;
	public int selected_palette_id;
	public Material vertMaterial;
	public Material uiMaterial;
	public Font[] avaliable_fonts;
	
	const float BGShapeAlpha = .14f;
	public const float connection_width = 0.1f;
	public const float connection_width_complete = 0.027f;
	
	public Color splash_bg = Color.black;
	public Color splash_pos = Color.black;
	public float border_size = 0.019f;

	SpawnPool _SpawnPool;
	Dictionary<IntVector2, CellView> _CellViewDic;
	/// <summary>
	/// Base size factor for cell shapes; most quads use it squared (0.5625).
	/// </summary>
	const float _Scale = 0.75f;
	public const float _AnimTime = 0.85f;
	public const float _AnimTimeUI = 0.35f;
	public const string _request_chars = "ABCDEFGHIJKLMNOPQRSTUV abcdefghijklmnopqrstuv 0123456789";
	/// <summary>
	/// IsInitAnimationFinished reports the level-in slide as done this many seconds before its
	/// tweener actually ends.
	/// </summary>
	public const float _init_anim_finished_adjust = _AnimTimeUI;

	Tweener _InitTweener;
	Tweener _EndingTweener;

    IntVector2 _PrevLevelSize = new IntVector2(0,0);
	/// <summary>
	/// Grid positions of every non-NULL cell in the current level, passed to BackgroundView when
	/// the slide-in starts.
	/// </summary>
	HashSet<IntVector2> _cached_taken_cells = new HashSet<IntVector2>();
	
	/// <summary>
	/// Used as a first-in-first-out queue: index 0 is the animation currently playing.
	/// </summary>
	List<RewardAnimation> _reward_animation_stack;

	#region Shapes
	public struct Shape
	{
		public Vector3[] _Verts;
		public int[] _Tris;
	}

	/// <summary>
	/// Set at the start of InitShapes, before any shape exists, so RebuildMeshes called from inside
	/// InitShapes does not start it again.
	/// </summary>
	bool _ShapesInit;
	/// <summary>
	/// Shape with empty vertex and index arrays, returned for cell types that have no geometry.
	/// </summary>
	Shape _NullShape;

	Shape _Cell1Shape;
	Shape _Cell2Shape;
	Shape _Cell3Shape;
	Shape _CellMultiShape;

	Shape _Cell1EndingShape;
	Shape _Cell2EndingShape;
	Shape _Cell3EndingShape;

	Shape _Cell1OutlineShape;
	Shape _Cell2OutlineShape;
	Shape _Cell3OutlineShape;
	Shape _CellMultiOutlineShape;
	
	Shape _MultiPipShape;

	Shape _BackgroundShape;
	Mesh  _BackgroundMesh;
	
	Shape _BackgroundConnectionShape;
	Mesh  _BackgroundConnectionMesh;
	
	#endregion

	public UICamera _input_camera;

	public override void Init()
	{
		float cellcent_to_top_right = _Scale*_Scale;
		// The distance between (0, s) and (s, 0) with s = 0.5625 is s times the square root of 2,
		// about 0.7955; this becomes the unit that the static vertex builders scale by.
		_half_cell_height = Vector2.Distance(new Vector2(0.0f, cellcent_to_top_right), new Vector2(cellcent_to_top_right, 0f));
		
		_SpawnPool = GetComponent<SpawnPool>();

        // Only subscriptions happen here; level views are created later by the level-loaded
        // handlers.
        MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventEnter += OnGameEnter;
        MonoSingleton<GSM>.Instance[GSM.GameState.Game].EventExit  += OnGameExit;
		
		MonoSingleton<StateGame>.Instance.EventLevelLoaded += OnLevelLoaded;
		MonoSingleton<StateGame>.Instance.EventLevelLoaded1 += OnLevelLoaded1;
		MonoSingleton<StateGame>.Instance.EventLevelLoadedRewardTryte += OnLevelLoadedRewardTryte;
		
		UIUtilForFont.EventSizesSetUp += OnSizesSetUp;
		
		for(int i=0; i<avaliable_fonts.Length; i++)
		{
			// Each font texture rebuild is only logged, with a timestamp.
			avaliable_fonts[i].textureRebuildCallback += OnTextureRebuild;
		}
	}
	
	void OnSizesSetUp()
	{
		// World size of one screen pixel as measured by UIUtilForFont; it sets both font request
		// sizes and input thresholds.
		float pixel_unit = UIUtilForFont.GetPixelWorldUnitSize( new IntVector2(4,8) );
		for(int i = 0; i<avaliable_fonts.Length; i++)
			avaliable_fonts[i].RequestCharactersInTexture(_request_chars, FontLyne.GetFontSize((FontLyne.FontSize)i, pixel_unit) );
		
		if(_input_camera != null)
		{
			// A click may move half a pixel unit, and a drag starts after one full unit.
			_input_camera.mouseClickThreshold = pixel_unit * 0.5f;
			_input_camera.touchDragThreshold = pixel_unit;
		}
	}
	
	void OnTextureRebuild()
	{
        Debug.Log("Font tex rebuild " + Time.time.ToString("F2"));
	}

	void Start()
	{
		// Shapes must exist before SetColourPalette, because RebuildMeshes reads their vertex
		// counts.
		InitShapes();

		selected_palette_id = MonoSingleton<PlayerPrefsManager>.Instance.GetPaletteID();
        SetColourPalette(selected_palette_id);
	}
	public void SetColourPalette(int p)
	{
        selected_palette_id = p;
        // Keeps the id inside the palette array; with five palettes, 7 becomes 4 and -2 becomes 0.
        selected_palette_id = Mathf.Clamp(selected_palette_id, 0, avaliablePalettes.Length - 1);
        currentPalette = avaliablePalettes[selected_palette_id];
        // Saves the clamped id, so a later Start restores the same palette.
        MonoSingleton<PlayerPrefsManager>.Instance.SetPaletteID(selected_palette_id);
        // Recolours the background meshes and the shape1 colour arrays before listeners hear of
        // the swap.
        RebuildMeshes();
        if (EventPaletteSwapped != null) EventPaletteSwapped();
	}
	public event Delegates.VoidDelegate EventPaletteSwapped;

    private void OnGameEnter()
    {
        // Starting from the current size means the first level's slide-in needs no half-cell
        // parity correction.
        _PrevLevelSize = new IntVector2( MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY );
        _SpawnPool.DespawnAll();
		
		// These stage handlers are added every time the Game state is entered.
		MonoSingleton<StateGame>.Instance.GetState( StateGame.GameStage.EndingLevel ).EventEnter
        += OnEndingLevelEnter;
		
		MonoSingleton<StateGame>.Instance.GetState( StateGame.GameStage.EndingLevel ).EventExit
        += OnEndingLevelExit;
		
		MonoSingleton<StateGame>.Instance.GetState( StateGame.GameStage.InitRewardTryte ).EventEnter
        += OnInitRewardEnter;
		
		MonoSingleton<StateGame>.Instance.GetState( StateGame.GameStage.WithinRewardTryte ).EventEnter
        += OnWithinRewardEnter;
		
		MonoSingleton<StateGame>.Instance.GetState( StateGame.GameStage.WithinRewardTryte ).EventUpdate
        += OnWithinRewardUpdate;
    }
    private void OnGameExit()
    {
        _SpawnPool.DespawnAll();
        // Views returned to the pool by DespawnAll are dropped from the lookup, so GetCellView
        // returns null until the next level builds views.
        _CellViewDic.Clear();
    }
	

    private void OnEndingLevelEnter()
    {
		// By default the board leaves toward the screen position (-2, 0); only the last level
		// outside a reward tryte leaves toward (2, 0) instead.
		Vector3 targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(-2f, 0f, 0f));
		
		if(!MonoSingleton<StateGame>.Instance.HasNextLevel())
		{
			if(!MonoSingleton<StateGame>.Instance.IsRewardingTryte)
				targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(2f, 0f, 0f));
		}
        // Whole-unit rounding keeps the board on an integer world position.
        targetPos.x = Mathf.RoundToInt(targetPos.x);
        targetPos.y = Mathf.RoundToInt(targetPos.y);
        TweenParms parms = new TweenParms();
        parms.NewProp("position", targetPos);
        parms.Ease(EaseType.EaseInCubic);
        parms.Delay(0.5f); // Ending animation delay here.
        // Stored in _EndingTweener so IsLevelEndingAnimationFinished and IsUIAnimating follow this
        // slide.
        _EndingTweener = HOTween.To(transform, _AnimTime, parms);
    }

    private void OnEndingLevelExit()
    {
        _SpawnPool.DespawnAll();
        _CellViewDic.Clear();
    }
	
	void OnInitRewardEnter()
	{
		// Null means nothing has ever been queued, so there is nothing to clear.
		if(_reward_animation_stack != null)
			_reward_animation_stack.Clear();
	}
	
	void OnWithinRewardEnter()
	{
		// IsRewardAnimationComplete is true for a null or empty list, so this starts the head only
		// when one is queued.
		if(!IsRewardAnimationComplete() && _reward_animation_stack.Count > 0)
		{
			_reward_animation_stack[0].Play();
		}
	}
	
	void OnWithinRewardUpdate()
	{
		// The guard also keeps index 0 from being read on a null or empty list; once the head
		// reports complete it is dropped and the next one starts, giving at most one advance per
		// update.
		if(!IsRewardAnimationComplete() && _reward_animation_stack[0].IsComplete())
		{
			_reward_animation_stack.RemoveAt(0);
			if(_reward_animation_stack.Count > 0)
				_reward_animation_stack[0].Play();
		}
	}
	
	/// <summary>
	/// Creates the list on first use; order of adding is order of playing.
	/// </summary>
	public void AddToRewardAnimStack(RewardAnimation anim)
	{
		if(_reward_animation_stack == null)
			_reward_animation_stack = new List<RewardAnimation>();
		
		_reward_animation_stack.Add(anim);
	}
	/// <summary>
	/// True when nothing is queued, including before anything was ever added.
	/// </summary>
	public bool IsRewardAnimationComplete()
	{
		if(_reward_animation_stack == null || _reward_animation_stack.Count <= 0)
		{
			return true;
		}
		return false;
	}

    private void OnLevelLoaded()
    {
		_cached_taken_cells.Clear();
		if(_CellViewDic == null)
			_CellViewDic = new Dictionary<IntVector2, CellView>(MonoSingleton<StateGame>.Instance.SizeY * MonoSingleton<StateGame>.Instance.SizeX);
		_CellViewDic.Clear();
		
		BoardCell Cell;
		IntVector2 gv;
		for (int y = 0; y < MonoSingleton<StateGame>.Instance.SizeY; y++)
		{
		    for (int x = 0; x < MonoSingleton<StateGame>.Instance.SizeX; x++)
		    {
				gv = new IntVector2(x, y);
		        Cell = MonoSingleton<GameBoard>.Instance.GetCell(gv);
		        // Only non-NULL cells count as taken for the background.
		        if (Cell.type != BoardCell.CellType.NULL)
		        {
					_cached_taken_cells.Add(gv);
		        }
		    }
		}
        // The slide-in starts here, after the taken set is complete.
        LevelLoadedAnimation();
    }
    /// <summary>
    /// Spawns a view for every grid position, NULL cells included; MULTI cells use their own prefab
    /// and sit 0.5 lower on z than the rest.
    /// </summary>
    private void OnLevelLoaded1()
    {
		if(_CellViewDic == null)
			_CellViewDic = new Dictionary<IntVector2, CellView>(MonoSingleton<StateGame>.Instance.SizeY * MonoSingleton<StateGame>.Instance.SizeX);
		_CellViewDic.Clear();
		
		Transform tf  = null;
		CellView Cv = null;
		
		BoardCell Cell;
		IntVector2 gv;
		for (int y = 0; y < MonoSingleton<StateGame>.Instance.SizeY; y++)
		{
		    for (int x = 0; x < MonoSingleton<StateGame>.Instance.SizeX; x++)
		    {
				gv = new IntVector2(x, y);
		        Cell = MonoSingleton<GameBoard>.Instance.GetCell(gv);
		        if (Cell.type == BoardCell.CellType.MULTI)
		        {
					tf = _SpawnPool.Spawn(cellViewMultiPrefab);
					tf.localPosition = MonoSingleton<Grid>.Instance.GridToWorld(x, y) + new Vector3(0f, 0f, -0.5f);
				}
				else
				{
					tf = _SpawnPool.Spawn(cellViewPrefab);
					tf.localPosition = MonoSingleton<Grid>.Instance.GridToWorld(x, y);
				}
		            
				
				// The CellView may be on the spawned root or on one of its children.
				Cv = tf.GetComponent<CellView>();
				if(Cv == null)
				{
					Cv = tf.GetComponentInChildren<CellView>();
				}
		        // Map entries are replaced, not added, so a repeated position keeps only the
		        // latest view.
		        Cv.InitView(Cell, gv);
				_CellViewDic[new IntVector2(x, y)] = Cv;
		    }
		}
    }
    /// <summary>
    /// The taken-cell set is cleared and not refilled, so BackgroundView receives an empty set for
    /// reward levels.
    /// </summary>
    private void OnLevelLoadedRewardTryte()
    {
		_cached_taken_cells.Clear();
		LevelLoadedAnimation();
	}
	
	void LevelLoadedAnimation()
	{
		MonoSingleton<BackgroundView>.Instance.PlaceCells(_cached_taken_cells, BackgroundView.CellPadding.Horizontal);
		
		// The board starts off-screen at the screen position (2, 0), rounded to whole units, and
		// then shifted one more unit right below.
		Vector3 startingPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(2f, 0f, 0f));
		startingPos.x = Mathf.RoundToInt(startingPos.x);
        startingPos.y = Mathf.RoundToInt(startingPos.y);
		
		// A zero size means no level has been recorded yet, so the current size is used and no
		// parity shift happens.
		if(_PrevLevelSize.x == 0 && _PrevLevelSize.y == 0)
		{
			_PrevLevelSize = new IntVector2( MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY );
		} 
		
		// When the row count changes between even and odd, the start moves half a unit; for
		// example, going from 5 rows to 6 adds 0.5 to y, while going from 5 to 7 adds nothing.
		if( ((MonoSingleton<StateGame>.Instance.SizeY % 2) == 0) != ((_PrevLevelSize.y % 2) == 0) )
		{
			startingPos.y += 0.5f;
		}
		if( ((MonoSingleton<StateGame>.Instance.SizeX % 2) == 0) != ((_PrevLevelSize.x % 2) == 0) )
		{
			startingPos.x += 0.5f;
		}
		
		// The end position is the world point for screen position zero; unlike the start, it is
		// not rounded.
		Vector3 targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld( Vector3.zero );
		
		startingPos.x += 1f;
		transform.position = startingPos;
		
        TweenParms parms = new TweenParms();
        parms.NewProp("position", targetPos);
        parms.Ease(EaseType.EaseOutCubic);
		
		if(MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot())
		{
			// The first boot gets a slower 1.7 second slide in place of the usual 0.85.
			_InitTweener = HOTween.To (transform, 1.7f, parms);
		} else {
			_InitTweener = HOTween.To (transform, _AnimTime, parms);
		}
		
        // Recorded so that the next level's parity check compares against this one.
        _PrevLevelSize = new IntVector2(MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY);
	}
    /// <summary>
    /// None leaves the target at the world origin.
    /// </summary>
    public enum AnimateDir { Up, Down, Left, Right, None }
    public void Animate(AnimateDir animateDirection, bool animIn, Holoville.HOTween.Core.TweenDelegate.TweenCallback onComplete)
    {
        Vector3 targetPos = Vector3.zero;
        // Each direction targets a screen offset of 2 along one axis, converted to world space.
        switch (animateDirection)
        {
            case AnimateDir.Up:
                targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0f, 2f, 0f));
                break;
            case AnimateDir.Down:
                targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(0f, -2f, 0f));
                break;
            case AnimateDir.Left:
                targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(-2f, 0f, 0f));
                break;
            case AnimateDir.Right:
                targetPos = MonoSingleton<Grid>.Instance.ScreenToWorld(new Vector3(2f, 0f, 0f));
                break;
        }
        Animate(targetPos, animIn, onComplete);
    }
	
    public void Animate(Vector3 targetPos, bool animIn, TweenDelegate.TweenCallback onComplete)
    {
        targetPos.x = Mathf.RoundToInt(targetPos.x);
        targetPos.y = Mathf.RoundToInt(targetPos.y);
        TweenParms parms = new TweenParms();
        parms.NewProp("position", targetPos);
        // Moving in eases in and moving out eases out; the value does not change the target.
        if (animIn)
        {
            parms.Ease(EaseType.EaseInCubic);
        }
        else
        {
            parms.Ease(EaseType.EaseOutCubic);
        }
        // The default completion only raises EventUIAnimationComplete.
        parms.OnComplete(OnAnimateComplete);
        if (onComplete != null)
        {
            // When the caller passes a callback, the completion is a wrapper that raises the event
            // first and then calls the caller.
            parms.OnComplete(delegate { OnAnimateComplete(); onComplete(); });
        }
		
		if(MonoSingleton<PlayerPrefsManager>.Instance.IsFirstBoot())
		{
			// The first boot uses 0.7 seconds in place of the usual _AnimTimeUI of 0.35; the tween
			// is stored in _EndingTweener, which IsUIAnimating and IsLevelEndingAnimationFinished
			// read.
			_EndingTweener = HOTween.To(transform, 0.7f, parms);
		} else {
        	_EndingTweener = HOTween.To(transform, GameView._AnimTimeUI, parms);
		}
        // Keeps the parity reference used by LevelLoadedAnimation in step with board moves made
        // here.
        _PrevLevelSize = new IntVector2(MonoSingleton<StateGame>.Instance.SizeX, MonoSingleton<StateGame>.Instance.SizeY);
    }
	
	public bool IsUIAnimating
	{
		get
		{
			// False when no UI or ending tween has ever been started.
			return _EndingTweener != null && !_EndingTweener.isComplete;
		}
	}

    private void OnAnimateComplete()
    {
        if (EventUIAnimationComplete != null)
        {
            EventUIAnimationComplete();
        }
    }
    public event Delegates.VoidDelegate EventUIAnimationComplete;

    /// <summary>
    /// Snaps x and y to whole units; z is kept as given.
    /// </summary>
    public void SetPosition(Vector3 targetPos)
    {
        targetPos.x = Mathf.RoundToInt(targetPos.x);
        targetPos.y = Mathf.RoundToInt(targetPos.y);
        transform.position = targetPos;
    }
    /// <summary>
    /// The offset is added after rounding, so it can leave the board off the integer grid.
    /// </summary>
    public void SetPosition(Vector3 targetPos, Vector3 offset)
    {
        targetPos.x = Mathf.RoundToInt(targetPos.x);
        targetPos.y = Mathf.RoundToInt(targetPos.y);
        transform.position = targetPos + offset;
    }

    /// <summary>
    /// Returns null for positions that have no view, including after the views are despawned on
    /// game or level exit.
    /// </summary>
    public CellView GetCellView(IntVector2 a_CellPos)
    {
        if (_CellViewDic.ContainsKey(a_CellPos))
        {
            return _CellViewDic[a_CellPos];
        }
        else
        {
            return null;
        }
    }

	public bool IsInitAnimationFinished()
	{
        // Needs LevelLoadedAnimation to have run first. With the usual 0.85 second slide this
        // turns true once 0.5 seconds have passed; on first boot (1.7 seconds) it turns true at
        // 1.35.
        if (_InitTweener.elapsed >= _InitTweener.duration - _init_anim_finished_adjust) {
            return true;
        }
        else {
            return _InitTweener.isComplete;
        }
	}
	public bool IsLevelEndingAnimationFinished()
	{
		// Reads whichever tween last went into _EndingTweener, either the level-ending slide or a
		// UI Animate call.
		return _EndingTweener.isComplete;
	}

	#region Shape Getters
	public Shape GetMultiPip()
	{
		// Any getter may run before Start, so each one builds the shapes on first use.
		if(!_ShapesInit)
			InitShapes();
		
		return _MultiPipShape;
	}
	public Mesh GetBackgroundMesh()
	{
		if(!_ShapesInit)
			InitShapes();
		return _BackgroundMesh;
	}
	public Mesh GetBackgroundConnectionMesh()
	{
		if(!_ShapesInit)
			InitShapes();
		return _BackgroundConnectionMesh;
	}

	public Shape GetShape(BoardCell.CellType a_CellType)
	{
		if(!_ShapesInit)
			InitShapes();
		
		switch (a_CellType)
		{
			case BoardCell.CellType.TYPE1:
				return _Cell1Shape;
			case BoardCell.CellType.TYPE2:
				return _Cell2Shape;
			case BoardCell.CellType.TYPE3:
				return _Cell3Shape;
			case BoardCell.CellType.MULTI:
				return _CellMultiShape;
			default:
				// NULL and unknown types get a shape with empty vertex and index arrays, which is
				// never null.
				return _NullShape;
		}
		
	}

	/// <summary>
	/// MULTI has no ending shape and falls through to the empty shape.
	/// </summary>
	public Shape GetEndingShape(BoardCell.CellType a_CellType)
	{
		if(!_ShapesInit)
			InitShapes();

		switch (a_CellType)
		{
			case BoardCell.CellType.TYPE1:
				return _Cell1EndingShape;
			case BoardCell.CellType.TYPE2:
				return _Cell2EndingShape;
			case BoardCell.CellType.TYPE3:
				return _Cell3EndingShape;
			default:
				return _NullShape;
		}
	}

	public Shape GetOutlineShape(BoardCell.CellType a_CellType)
	{
		if(!_ShapesInit)
			InitShapes();

		switch (a_CellType)
		{
			case BoardCell.CellType.TYPE1:
				return _Cell1OutlineShape;
			case BoardCell.CellType.TYPE2:
				return _Cell2OutlineShape;
			case BoardCell.CellType.TYPE3:
				return _Cell3OutlineShape;
			case BoardCell.CellType.MULTI:
				return _CellMultiOutlineShape;
			default:
				return _NullShape;
		}
	}

	/// <summary>
	/// Builds new arrays on every call rather than using a cache. The ring radius is 0.375 minus a
	/// fraction of the ring height, times scale: TYPE1 uses (0.375 - 0.009) x scale = 0.366 x scale
	/// with a count of 3, TYPE2 and TYPE3 use 0.371875 x scale with a count of 4 (TYPE3 turned 45
	/// degrees), and MULTI uses 0.3675 x scale with a count of 8, turned 22.5 degrees.
	/// </summary>
	public Shape GetNegShape(BoardCell.CellType a_CellType, float scale)
	{
		float circle_hei = 0.05f;
		Shape neg_shape = new Shape();
		
		if(!_ShapesInit)
			InitShapes();
		
		switch (a_CellType)
		{
			case BoardCell.CellType.TYPE1:
				circle_hei = 0.015f;
				UtilShape.BuildCircleRing
				(
					new Vector3(0f, 0f, 0f),
					Quaternion.identity,
					(0.375f-circle_hei*0.6f)*scale, circle_hei, 3, 0,
					out neg_shape._Verts, out neg_shape._Tris
				);
				break;
			case BoardCell.CellType.TYPE2:
				circle_hei = 0.0125f;
				UtilShape.BuildCircleRing
				(
					Vector3.zero,
					Quaternion.identity,
					(0.375f-circle_hei*0.25f)*scale, circle_hei, 4, 0,
					out neg_shape._Verts, out neg_shape._Tris
				);
				break;
			case BoardCell.CellType.TYPE3:
				circle_hei = 0.0125f;
				UtilShape.BuildCircleRing
				(
					Vector3.zero,
					Quaternion.AngleAxis(45f, Vector3.forward),
					(0.375f-circle_hei*0.25f)*scale, circle_hei, 4, 0,
					out neg_shape._Verts, out neg_shape._Tris
				);
				break;
			case BoardCell.CellType.MULTI:
				circle_hei = 0.01f;
				UtilShape.BuildCircleRing
				(
					Vector3.zero,
					Quaternion.AngleAxis(22.5f, Vector3.forward),
					(0.375f-circle_hei*_Scale)*scale, circle_hei, 8, 0,
					out neg_shape._Verts, out neg_shape._Tris
				);
				break;
			default:
				// Other types return the shared empty shape, not a new one.
				neg_shape = _NullShape;
				break;
		}
			
		return neg_shape;
	}

	public Color bg_colour = Color.white;
	public void RebuildMeshes()
	{
		// The color arrays below are sized from shape vertex counts, which needs the shapes to
		// exist.
		if(!_ShapesInit)
			InitShapes();
		
		Color[] cols = new Color[_BackgroundShape._Verts.Length];
		// With t = 1 - 0.14 = 0.86 the result is 14% positive colour and 86% background colour.
		bg_colour = Color.Lerp(currentPalette.GetPositiveColour(), currentPalette.GetBackgroundColour(), 1f - BGShapeAlpha);
		for(int i=0; i<cols.Length; i++)
		{
			cols[i] = bg_colour;
		}
		// Existing meshes are cleared and reused, so objects that already hold these Mesh
		// references see the new colours.
		if( _BackgroundMesh == null ) _BackgroundMesh = new Mesh();
		else _BackgroundMesh.Clear();
		
		_BackgroundMesh.vertices = _BackgroundShape._Verts;
		_BackgroundMesh.triangles = _BackgroundShape._Tris;
		_BackgroundMesh.colors = cols;
		
		
		cols = new Color[_BackgroundConnectionShape._Verts.Length];
		for(int i=0; i<cols.Length; i++)
		{
			cols[i] = bg_colour;
		}
		if( _BackgroundConnectionMesh == null ) _BackgroundConnectionMesh = new Mesh();
		else _BackgroundConnectionMesh.Clear();
		
		_BackgroundConnectionMesh.vertices = _BackgroundConnectionShape._Verts;
		_BackgroundConnectionMesh.triangles = _BackgroundConnectionShape._Tris;
		_BackgroundConnectionMesh.colors = cols;
		
		// These three refresh the public colour arrays that pair with the type-1 triangle vertex
		// layouts built below.
		UpdateShape1Colours();
		UpdateShape1EndingColours();
		UpdateShape1OutlineColours();
	}
	#endregion
	
	BetterList<Vector3> _shape1_verts = new BetterList<Vector3>();
	BetterList<Vector3> _shape1_verts_outer = new BetterList<Vector3>();
	BetterList<Vector3> _shape1_outine_verts = new BetterList<Vector3>();
	
	BetterList<Color> _shape1_colours = new BetterList<Color>();
	BetterList<Color> _shape1_ending_colours = new BetterList<Color>();
	BetterList<Color> _shape1_outline_colours = new BetterList<Color>();
	BetterList<Color> _shape1_outline_pos_colours = new BetterList<Color>();
	
	/// <summary>
	/// Public copies rebuilt on each palette change; their lengths (6, 6, 12, 12) match the vertex
	/// counts of the shape1 and shape1 outline builders.
	/// </summary>
	public Color[] shape1_colours, shape1_ending_colours, shape1_outline_colours, shape1_outline_pos_colours;
	
	/// <summary>
	/// Width of the soft outer edge, in pixels of screen size.
	/// </summary>
	const float _tri_aa_pixels = 27f;
	const float _tri_size = 1.35f;
	const float endingScale = 0.3f;
	
	/// <summary>
	/// Returns six vertices: an inner triangle (0 to 2) and a slightly larger outer one (3 to 5) in
	/// the same vertex order, which the opaque-to-transparent colours turn into a soft edge.
	/// </summary>
	public Vector3[] BuildShape1AAVerts(float scale)
	{
		if(_shape1_verts == null)
			_shape1_verts = new BetterList<Vector3>();
		if(_shape1_verts_outer == null)
			_shape1_verts_outer = new BetterList<Vector3>();
		
		if(_shape1_colours == null)
			_shape1_colours = new BetterList<Color>();
		
		float padding = _tri_size;
		_shape1_verts.Clear();
		_shape1_verts_outer.Clear();
		BuildTriVerts(_Scale * padding * scale, ref _shape1_verts);
		// The edge width is a share of screen width; at 1080 pixels it is 27/1080 = 0.025.
		float pixel_size = (1f / Screen.width)*_tri_aa_pixels;
		
		// Dividing by scale keeps the edge about the same on-screen width when the shape is small.
		// At scale 1 and 1080 pixels, the inner size is 0.75 x 1.35 = 1.0125 and the outer size is
		// 0.75 x 1.375 = 1.03125; at scale 0.25 the added term grows to 0.1 before scaling.
		BuildTriVerts(_Scale * (padding + pixel_size / scale) * scale, ref _shape1_verts_outer);
		_shape1_verts.AddRange(_shape1_verts_outer.ToArray());
		
		// BetterList is copied into an array of exactly its used size.
		Vector3[] arr = new Vector3[_shape1_verts.size];
		for(int i=0; i<arr.Length; i++)
		{
			arr[i] = _shape1_verts[i];
		}
		
		return arr;
	}
	
	/// <summary>
	/// Returns twelve vertices as four nested triangles, from innermost 0 to outermost 3: faded
	/// inner edge, outline inner edge, outline outer edge, and faded outer edge. The colours give
	/// ring 0 and ring 3 zero alpha and rings 1 and 2 full colour.
	/// </summary>
	public Vector3[] BuildShape1OutlineAAVerts(float scale, float width)
	{
		if(_shape1_outine_verts == null)
			_shape1_outine_verts = new BetterList<Vector3>();
		
		if(_shape1_colours == null)
			_shape1_colours = new BetterList<Color>();
		
		BetterList<Vector3> holding = new BetterList<Vector3>();
		_shape1_outine_verts.Clear();
		
		// Uses the larger screen side, unlike BuildShape1AAVerts, which uses width only.
		float screen_size = Mathf.Max(Screen.width, Screen.height);
		float pixel_size = (1f / screen_size)*_tri_aa_pixels;
		
		float padding = _tri_size;
		float aa_offset = pixel_size / scale;
		//0:
		BuildTriVerts(_Scale * (padding - width - aa_offset) * scale, ref _shape1_outine_verts);
		
		//1:
		BuildTriVerts(_Scale * (padding - width) * scale, ref holding);
		_shape1_outine_verts.AddRange(holding.ToArray());

		//2:
		BuildTriVerts(_Scale * (padding + aa_offset) * scale, ref holding);
		_shape1_outine_verts.AddRange(holding.ToArray());
		
		//3:
		BuildTriVerts(_Scale * (padding + aa_offset*2) * scale, ref holding);
		_shape1_outine_verts.AddRange(holding.ToArray());

		Vector3[] arr = new Vector3[_shape1_outine_verts.size];
		for(int i=0; i<arr.Length; i++)
		{
			arr[i] = _shape1_outine_verts[i];
		}
		
		return arr;
	}
	
	/// <summary>
	/// Six entries that match BuildShape1AAVerts: the three inner vertices are opaque and the three
	/// outer ones are the same colour at zero alpha.
	/// </summary>
	void UpdateShape1Colours()
	{
		if(_shape1_colours == null)
			_shape1_colours = new BetterList<Color>();
		
		_shape1_colours.Clear();
		
		Color col = currentPalette.GetCellColour(BoardCell.CellType.TYPE1);
		Color colTrans = new Color(col.r, col.g, col.b, 0f);
		
		_shape1_colours.Add(col);
		_shape1_colours.Add(col);
		_shape1_colours.Add(col);
		
		_shape1_colours.Add(colTrans);
		_shape1_colours.Add(colTrans);
		_shape1_colours.Add(colTrans);
		
		shape1_colours = _shape1_colours.ToArray();
	}
	
	/// <summary>
	/// Same layout as the normal colours, but uses the palette's positive colour for the ending
	/// shape.
	/// </summary>
	void UpdateShape1EndingColours()
	{
		if(_shape1_ending_colours == null)
			_shape1_ending_colours = new BetterList<Color>();
		
		_shape1_ending_colours.Clear();
		
		Color col = currentPalette.GetPositiveColour();
		Color colTrans = new Color(col.r, col.g, col.b, 0f);
		
		_shape1_ending_colours.Add(col);
		_shape1_ending_colours.Add(col);
		_shape1_ending_colours.Add(col);
		
		_shape1_ending_colours.Add(colTrans);
		_shape1_ending_colours.Add(colTrans);
		_shape1_ending_colours.Add(colTrans);
		
		shape1_ending_colours = _shape1_ending_colours.ToArray();
	}
	
	/// <summary>
	/// Builds two twelve-entry sets matching BuildShape1OutlineAAVerts (transparent, opaque,
	/// opaque, transparent ring), one in the type-1 alternate colour and one in the positive
	/// colour.
	/// </summary>
	void UpdateShape1OutlineColours()
	{
		if(_shape1_outline_colours == null)
			_shape1_outline_colours = new BetterList<Color>();
		
		_shape1_outline_colours.Clear();
		
		if(_shape1_outline_pos_colours == null)
			_shape1_outline_pos_colours = new BetterList<Color>();
		
		_shape1_outline_pos_colours.Clear();
		
		//0
		Color col = currentPalette.GetCellAltColour(BoardCell.CellType.TYPE1);
		Color colTrans = new Color(col.r, col.g, col.b, 0f);
		
		_shape1_outline_colours.Add(colTrans);
		_shape1_outline_colours.Add(colTrans);
		_shape1_outline_colours.Add(colTrans);
		
		_shape1_outline_colours.Add(col);
		_shape1_outline_colours.Add(col);
		_shape1_outline_colours.Add(col);
		
		_shape1_outline_colours.Add(col);
		_shape1_outline_colours.Add(col);
		_shape1_outline_colours.Add(col);
		
		_shape1_outline_colours.Add(colTrans);
		_shape1_outline_colours.Add(colTrans);
		_shape1_outline_colours.Add(colTrans);
		
		//1
		col = currentPalette.GetPositiveColour();
		colTrans = new Color(col.r, col.g, col.b, 0f);
		
		_shape1_outline_pos_colours.Add(colTrans);
		_shape1_outline_pos_colours.Add(colTrans);
		_shape1_outline_pos_colours.Add(colTrans);
		
		_shape1_outline_pos_colours.Add(col);
		_shape1_outline_pos_colours.Add(col);
		_shape1_outline_pos_colours.Add(col);
		
		_shape1_outline_pos_colours.Add(col);
		_shape1_outline_pos_colours.Add(col);
		_shape1_outline_pos_colours.Add(col);
		
		_shape1_outline_pos_colours.Add(colTrans);
		_shape1_outline_pos_colours.Add(colTrans);
		_shape1_outline_pos_colours.Add(colTrans);
		
		shape1_outline_colours = _shape1_outline_colours.ToArray();
		shape1_outline_pos_colours = _shape1_outline_pos_colours.ToArray();
	}

	#region Shape Init
	void InitShapes()
	{
		// Set first, so calls made during building see the shapes as already set up and do not
		// start over.
		_ShapesInit = true;
		InitNormShapes();
		InitEndingShapes();
		InitOutlineShapes();
		InitUIShapes();
		// Builds the background meshes and colour arrays from the new shapes with the current
		// palette.
		RebuildMeshes();
	}

	void InitNormShapes()
	{
		//null
		_NullShape = new Shape();
		_NullShape._Verts = new Vector3[0];
		_NullShape._Tris = new int[0];
		
		_Cell1Shape = new Shape();
		_Cell1Shape._Verts = BuildShape1AAVerts(1f);
		// Triangle 0-1-2 fills the inner triangle; the other six join each inner edge to the
		// matching outer edge, two triangles per side, forming the fading band.
		_Cell1Shape._Tris = new int[]
		{
			0, 1, 2,
			0, 3, 4,
			0, 4, 1,
			1, 4, 5,
			1, 5, 2,
			2, 5, 3,
			2, 3, 0
		};
		
		_Cell2Shape = new Shape();
		// A quad turned 45 degrees with sides of 0.5625.
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(45f, Vector3.forward),
			Vector3.one * (_Scale*_Scale),
			0, out _Cell2Shape._Verts, out _Cell2Shape._Tris
		);

		_Cell3Shape = new Shape();
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(0f, Vector3.forward),
			Vector3.one * (_Scale*_Scale),
			0, out _Cell3Shape._Verts, out _Cell3Shape._Tris
		);

		_CellMultiShape = new Shape();
		// Circle with radius 0.375 and a count of 8, turned by 360/32 = 11.25 degrees.
		UtilShape.BuildCircle
		(
			Vector3.zero,
			Quaternion.AngleAxis(360f/(8f*4f), Vector3.forward),
			Vector3.one,
			0.375f, 8, 0,
			out _CellMultiShape._Verts, out _CellMultiShape._Tris
		);

		_MultiPipShape = new Shape();
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(45f, Vector3.forward),
			Vector3.one * 0.15f * _Scale,
			0, out _MultiPipShape._Verts, out _MultiPipShape._Tris
		);
		
		//background
		_BackgroundShape = new Shape();
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(45f, Vector3.forward),
			Vector3.one * (_Scale*_Scale),
			0, out _BackgroundShape._Verts, out _BackgroundShape._Tris
		);
		
		//background to background connection	
		_BackgroundConnectionShape = new Shape();
		// A thin bar 1 unit long and 0.03 high, used for the background connection mesh.
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.identity,
			new Vector3(1f, 0.03f, 1f),
			0, out _BackgroundConnectionShape._Verts, out _BackgroundConnectionShape._Tris
		);
	}
	
	void InitUIShapes()
	{
	}

	void InitEndingShapes()
	{
		_Cell1EndingShape = new Shape();
		// At 0.25 scale the soft edge's share of the shape grows, since BuildShape1AAVerts divides
		// the edge by scale.
		_Cell1EndingShape._Verts = BuildShape1AAVerts(0.25f);

		// Same seven triangles as _Cell1Shape, built here with a list.
		BetterList<int> tris = new BetterList<int>();
		
		tris.Add(0);
		tris.Add(1);
		tris.Add(2);
		
		tris.Add(0);
		tris.Add(3);
		tris.Add(4);

		tris.Add(0);
		tris.Add(4);
		tris.Add(1);

		tris.Add(1);
		tris.Add(4);
		tris.Add(5);

		tris.Add(1);
		tris.Add(5);
		tris.Add(2);

		tris.Add(2);
		tris.Add(5);
		tris.Add(3);
		
		tris.Add(2);
		tris.Add(3);
		tris.Add(0);
		
		_Cell1EndingShape._Tris = tris.ToArray();

		_Cell2EndingShape = new Shape();
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(45f, Vector3.forward),
			Vector3.one * _Scale*endingScale*_Scale,
			0, out _Cell2EndingShape._Verts, out _Cell2EndingShape._Tris
		);

		_Cell3EndingShape = new Shape();
		UtilShape.BuildQuad
		(
			Vector3.zero,
			Quaternion.AngleAxis(0f, Vector3.forward),
			Vector3.one * _Scale*endingScale*_Scale,
			0, out _Cell3EndingShape._Verts, out _Cell3EndingShape._Tris
		);
	}

	void InitOutlineShapes()
	{
		// Every ring keeps its own height, and the starting value is overwritten before each ring
		// shape is built.
		float circle_hei = 0.05f;
		
		_Cell1OutlineShape = new Shape();
		// Width 0.325 is subtracted from the 1.35 padding, so the outline's inner boundary sits at
		// 1.025 before the 0.75 and cell-height scaling.
		_Cell1OutlineShape._Verts = BuildShape1OutlineAAVerts(1f, 0.325f);
		// Three bands between four rings, six triangles per band, so 54 indices.
		_Cell1OutlineShape._Tris = new int[3*18];
		for(int i=0; i<3; i++)
		{
			// For band i, ring i's vertices are i*3 to i*3+2 and the next ring's are i*3+3 to
			// i*3+5; each side of the triangle gets two triangles across the band.
			_Cell1OutlineShape._Tris[(i*18)+0] = i*3;
			_Cell1OutlineShape._Tris[(i*18)+1] = (i*3)+3;
			_Cell1OutlineShape._Tris[(i*18)+2] = (i*3)+4;
			
			_Cell1OutlineShape._Tris[(i*18)+3] = i*3;
			_Cell1OutlineShape._Tris[(i*18)+4] = (i*3)+4;
			_Cell1OutlineShape._Tris[(i*18)+5] = (i*3)+1;
			
			
			_Cell1OutlineShape._Tris[(i*18)+6] = (i*3)+1;
			_Cell1OutlineShape._Tris[(i*18)+7] = (i*3)+4;
			_Cell1OutlineShape._Tris[(i*18)+8] = (i*3)+5;
			
			_Cell1OutlineShape._Tris[(i*18)+9] = (i*3)+1;
			_Cell1OutlineShape._Tris[(i*18)+10] = (i*3)+5;
			_Cell1OutlineShape._Tris[(i*18)+11] = (i*3)+2;
			
			_Cell1OutlineShape._Tris[(i*18)+12] = (i*3)+2;
			_Cell1OutlineShape._Tris[(i*18)+13] = (i*3)+5;
			_Cell1OutlineShape._Tris[(i*18)+14] = (i*3)+3;
			
			_Cell1OutlineShape._Tris[(i*18)+15] = (i*3)+2;
			_Cell1OutlineShape._Tris[(i*18)+16] = (i*3)+3;
			_Cell1OutlineShape._Tris[(i*18)+17] = (i*3)+0;
		}
		
		circle_hei = 0.05f;
		_Cell2OutlineShape = new Shape();
		UtilShape.BuildCircleRing
		(
			Vector3.zero,
			Quaternion.identity,
			(0.375f-circle_hei*0.25f), circle_hei, 4, 0,
			out _Cell2OutlineShape._Verts, out _Cell2OutlineShape._Tris
		);

		circle_hei = 0.05f;
		_Cell3OutlineShape = new Shape();
		UtilShape.BuildCircleRing
		(
			Vector3.zero,
			Quaternion.AngleAxis(45f, Vector3.forward),
			(0.375f-circle_hei*0.25f), circle_hei, 4, 0,
			out _Cell3OutlineShape._Verts, out _Cell3OutlineShape._Tris
		);

		circle_hei = 0.04f;
		_CellMultiOutlineShape = new Shape();
		UtilShape.BuildCircleRing
		(
			Vector3.zero,
			Quaternion.AngleAxis(360f/(8f*2f), Vector3.forward),
			(0.375f-circle_hei*_Scale), circle_hei, 8, 0,
			out _CellMultiOutlineShape._Verts, out _CellMultiOutlineShape._Tris
		);
	}
	#endregion
	
	/// <summary>
	/// Fills twelve vertices for a button: a rectangle (0 to 3), a left arrow tip (4) with two base
	/// points (5 to 7) on the left edge, and a right arrow tip (8) with base points (9 to 11) on
	/// the right edge. Vertices 6 and 7, and 10 and 11, repeat the same corner.
	/// </summary>
	public static void BuildButtonVerts(float btnWidth, float btnHeight, ref BetterList<Vector3> verts)
	{
		if(verts == null)
			verts = new BetterList<Vector3>();
		
		verts.Clear();
		
		// Height is given in units of half_cell_height; the width is used as given.
		btnHeight = (MonoSingleton<GameView>.Instance.half_cell_height)*btnHeight;
		
		verts.Add( new Vector3(-0.5f*btnWidth, 0.5f*btnHeight, 0f ) ); // 0
		verts.Add( new Vector3( 0.5f*btnWidth, 0.5f*btnHeight, 0f ) );
		verts.Add( new Vector3( 0.5f*btnWidth, -0.5f*btnHeight, 0f ) );
		verts.Add( new Vector3(-0.5f*btnWidth, -0.5f*btnHeight, 0f ) ); // 3
		
		// The tip sticks out half the scaled height past the left edge; for a height of 1 that is
		// about 0.398 units.
		verts.Add( new Vector3(-0.5f*btnWidth-btnHeight*0.5f, 0f, 0f ) ); // 4
		
		verts.Add( new Vector3(-0.5f*btnWidth, 0.5f*btnHeight, 0f ) ); // 5
		verts.Add( new Vector3(-0.5f*btnWidth, -0.5f*btnHeight, 0f ) );
		verts.Add( new Vector3(-0.5f*btnWidth, -0.5f*btnHeight, 0f ) ); // 7
		
		verts.Add( new Vector3(0.5f*btnWidth+btnHeight*0.5f, 0f, 0f ) ); // 8
		
		verts.Add( new Vector3(0.5f*btnWidth, -0.5f*btnHeight, 0f ) ); // 9
		verts.Add( new Vector3(0.5f*btnWidth, 0.5f*btnHeight, 0f ) );
		verts.Add( new Vector3(0.5f*btnWidth, 0.5f*btnHeight, 0f ) ); // 11
	}
	
	/// <summary>
	/// Replaces the list's contents with an upward-pointing equilateral triangle whose corners lie
	/// on a circle of radius 0.5 (0.4330127 is 0.5 times cos 30 degrees), scaled by scale times
	/// half_cell_height; it needs Init to have run first.
	/// </summary>
	public static void BuildTriVerts(float scale, ref BetterList<Vector3> verts)
	{
		if(verts == null)
			verts = new BetterList<Vector3>();
		
		verts.Clear();
		
		scale = MonoSingleton<GameView>.Instance.half_cell_height * scale;
		
		verts.Add( new Vector3(0f, 0.5f, 0f ) * scale ); // 0
		verts.Add( new Vector3( .4330127f, -.25f, 0f ) * scale ); // 1 
		verts.Add( new Vector3(-.4330128f, -.25f, 0f ) * scale ); // 2	
	}
	
	/// <summary>
	/// Same triangle as BuildTriVerts, with vertex 3 repeating vertex 2 so the triangle has four
	/// vertices like the rect.
	/// </summary>
	public static void BuildUITriVerts(float scale, ref BetterList<Vector3> verts)
	{
		if(verts == null)
			verts = new BetterList<Vector3>();
		
		verts.Clear();
		
		scale = MonoSingleton<GameView>.Instance.half_cell_height * scale;
		
		verts.Add( new Vector3(0f, 0.5f, 0f ) * scale ); // 0
		verts.Add( new Vector3( .4330127f, -.25f, 0f ) * scale ); // 1
		verts.Add( new Vector3(-.4330128f, -.25f, 0f ) * scale ); // 2	
		verts.Add( new Vector3(-.4330128f, -.25f, 0f ) * scale ); // 3
	}

	/// <summary>
	/// A square of side scale times half_cell_height, centred on the origin, listed clockwise from
	/// the top left.
	/// </summary>
	public static void BuildUIRectVerts(float scale, ref BetterList<Vector3> verts)
	{
		if(verts == null)
			verts = new BetterList<Vector3>();
		
		verts.Clear();
		
		scale = MonoSingleton<GameView>.Instance.half_cell_height * scale;
		
		verts.Add( new Vector3(-0.5f, 0.5f, 0f ) * scale ); // 0
		verts.Add( new Vector3( 0.5f, 0.5f, 0f ) * scale ); // 1 
		verts.Add( new Vector3( 0.5f, -0.5f, 0f ) * scale ); // 2
		verts.Add( new Vector3(-0.5f, -0.5f, 0f ) * scale ); // 3
		
	}
}
