/*
 * Draws a button-shaped mesh whose size follows the pixel size of one grid cell. In play mode,
 * Awake hooks the camera's orthographic update and the root UIUtil's sizes event. Both handlers
 * refresh cellPixelHeight and call MarkAsChanged. OnFill then builds the vertices, colours,
 * trigger collider and widget size from that height. Until either handler runs, the height stays
 * at 50.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.Serialization;

public class UIMeshCell : UICustomMesh
{
	private UIUtil _UIutil;
	private BoxCollider _collider;
	public float buttonWidth = 3f;
	public float buttonHeight = 1f;
	public IntVector2 buttonSizePixelPad = new IntVector2(0, 0);
    public Vector2 coliderPad = Vector2.zero;
	private IntVector2 customGrid   = new IntVector2( 4, 8 );
	/// <summary>
	/// Pixel length of one cell unit. Every vertex and the collider size are multiplied by it.
	/// </summary>
	private float cellPixelHeight   = 50f;
	private BetterList<Vector3> _Verts = new BetterList<Vector3>();

	void Awake()
	{
		_Verts    = new BetterList<Vector3>();
		int vCount= 6;
		
		for( int i = 0; i < vCount; i++)
			_Verts.Add( Vector3.zero );
		_Verts.Clear();
		
		// Buffers are sized for six vertices before base.Awake runs; BuildButtonVerts emits twelve,
		// so the lists grow on the first fill.
		mGeom.ClearAndAllocateBuffers( vCount );
		
		base.Awake();
		
		_collider = GetComponent<BoxCollider>();
		if (null != _collider)
			_collider.isTrigger = true;
		
		// Automatic resizing is off because OnFill sets the collider size itself.
		autoResizeBoxCollider = false;
		
		if ( Application.isPlaying )
		{
			Grid.Instance.EventOnCameraOrthUpdate += OnOrthUpdate;
			_UIutil = transform.root.GetComponent< UIUtil >();
			if (null != _UIutil)
				_UIutil.EventSizesSetUp += OnSizesSetUp;
		}
	}
	
	public float    GetPixelHeight() 
	{
		return cellPixelHeight;
	}

	private void OnSizesSetUp()
	{
		if (_UIutil.IsCustomGridSetUp)
			cellPixelHeight = _UIutil.GetPixelWorldUnitSize( customGrid );
		else 
			cellPixelHeight = _UIutil.PixelWorldUnitLen;
		
		MarkAsChanged();
	}
	
	private void OnOrthUpdate()
	{
		if (null == _UIutil)
		{
            _UIutil = transform.root.GetComponent<UIUtil>();
            if (null != _UIutil)
				_UIutil.EventSizesSetUp += OnSizesSetUp;
			return;
		}
		if (_UIutil.IsCustomGridSetUp)
			cellPixelHeight = _UIutil.GetPixelWorldUnitSize( customGrid );
		else 
			cellPixelHeight = _UIutil.PixelWorldUnitLen;
		
		MarkAsChanged();
	}
	
	
	public override void OnFill( BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols )
	{		
		Color _fillColor = color;
		// Panel alpha fades the tint: alpha 0.8 in a panel at 0.5 gives 0.4.
		_fillColor.a    *= mPanel.alpha;
		Color32 _colPkg  = (Color32)_fillColor;
		
		// Pixel padding is turned into cell units before scaling. A pad of 10 at height 50 gives
		// 0.2, so width 3 becomes 3.2, which is 160 pixels after scaling, 10 more than 150.
		float padInCells = buttonSizePixelPad.x / cellPixelHeight;
		GameView.BuildButtonVerts( buttonWidth + padInCells, buttonHeight, ref _Verts);
		
		for( int i = 0; i < _Verts.size; i++)
		{
			verts.Add( _Verts[ i ] * cellPixelHeight );
			cols .Add( _colPkg );
		}
		Vector2 zero = Vector2.zero;
        for (int i = 0; i < 4; i++)
            uvs.Add( zero );
		
		if (null != _collider)
		{
			// The two-argument size leaves z at 0. With buttonWidth 3, no pad and height 50, x is
			// 150.
			_collider.size = new Vector3((buttonWidth + coliderPad.x) * cellPixelHeight,
				                            (MonoSingleton<GameView>.Instance.half_cell_height + coliderPad.y) * cellPixelHeight);

            Vector3 center = _collider.center;
            // Only z of the center changes; x and y keep their current values.
            center.z = -2f;
            _collider.center = center;
		}

		for (int i = 0; i < verts.size; i++)
		{
			Vector3 v = verts[i];
			verts[i] = v;
		}
		
		// The casts truncate, so 3 * 50.5 = 151.5 gives a width of 151.
		width  = (int)( buttonWidth * cellPixelHeight );
		height = (int)( MonoSingleton<GameView>.Instance.half_cell_height * cellPixelHeight );
    }
}
