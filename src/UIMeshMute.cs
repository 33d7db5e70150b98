/*
 * Draws a mute icon mesh of three groups of four vertices, sized from the cell pixel height. In
 * play mode, Awake hooks the camera's orthographic update and the root UIUtil's sizes event. Their
 * handlers refresh cellPixelHeight and call MarkAsChanged. OnFill gets unit-shaped vertices from
 * BuildUIMuteVerts, then colours them with a fixed alpha. The widget's width and height are set to
 * the pixel scale.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.Serialization;

public class UIMeshMute : UICustomMesh
{
    public int depth_override;
	private UIUtil _UIutil;
	public float scale = 1f;
	public float alpha_override = 1.0f;
    public Vector3 _offset = Vector3.zero;
    private IntVector2 customGrid = new IntVector2(4, 8);
	private float cellPixelHeight   = 50f;
	private BetterList<Vector3> _verts = new BetterList<Vector3>();

	void Awake()
	{
	    int vCount = 12;
		
		_verts    = new BetterList<Vector3>();
		for( int i = 0; i < vCount; i++)
			_verts.Add( Vector3.zero );
		_verts.Clear();
		
		mGeom.ClearAndAllocateBuffers( vCount );
        depth = depth_override;

		base.Awake();
		
		autoResizeBoxCollider = false;
		
		if ( Application.isPlaying )
		{
			Grid.Instance.EventOnCameraOrthUpdate += OnOrthUpdate;
			_UIutil = transform.root.GetComponent< UIUtil >();
			if (null != _UIutil)
				_UIutil.EventSizesSetUp += OnSizesSetUp;
		}
	}

	public float GetPixelHeight()
	{
		return cellPixelHeight;
	}

	private void OnSizesSetUp()
	{
		if (_UIutil.IsCustomGridSetUp)
			cellPixelHeight = _UIutil.GetPixelWorldUnitSize(customGrid);
		else
			cellPixelHeight = _UIutil.PixelWorldUnitLen;

		MarkAsChanged();
	}
	
	private void OnOrthUpdate()
	{
		if (null == _UIutil)
		{
			_UIutil = transform.root.GetComponent< UIUtil >();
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
		// alpha_override replaces the tint's own alpha, and panel alpha then scales it: 1.0 in a
		// panel at 0.5 gives 0.5.
		_fillColor.a	= alpha_override;
		_fillColor.a   *= mPanel.alpha;
		Color32 _colPkg  = (Color32)_fillColor;
		
		// Passed in pixels, so scale 1 at height 50 gives 50. BuildUIMuteVerts multiplies this
		// again by half_cell_height.
		BuildUIMuteVerts( scale * cellPixelHeight, ref _verts );

		Vector3 v = Vector3.zero;
		for( int i = 0; i < _verts.size; i++) {
			v = _verts[i];
			v.y = Mathf.RoundToInt( v.y );
			verts.Add( v );
			cols.Add( _colPkg );
		}

		Vector2 zero = Vector2.zero;
		// Adds one zero UV for each entry of the whole verts list, including any entries it held
		// before this call.
		for( int i = 0; i < verts.size; i++)
			uvs.Add( zero );

		// Both are the truncated pixel scale: 50 for scale 1 at height 50.
		width  = (int)( scale * cellPixelHeight );
		height = (int)( scale * cellPixelHeight );
	}

	/// <summary>
	/// The parameter scale hides the field of the same name. Inside, it becomes the pixel scale
	/// times half_cell_height, and every unit coordinate below, _offset included, is multiplied by
	/// it.
	/// </summary>
	private void BuildUIMuteVerts( float scale, ref BetterList<Vector3> verts ) 
	{ 
		// A null list is replaced with a new one; an existing list is cleared and refilled.
		if (null == verts)
			verts = new BetterList<Vector3>();
		verts.Clear();
		
		scale            = MonoSingleton<GameView>.Instance.half_cell_height * scale;
		
		Vector3 offset   = Vector3.zero;

		verts.Add( ( new Vector3( -0.95f, 0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.95f, 0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.95f, -0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( -0.95f, -0.55f, 0f ) + offset ) * scale );

		// (8, 22) * 0.05 = (0.4, 1.1), so this group is centered 0.4 right and 1.1 up in unit
		// coordinates.
		offset = new Vector3( 8, 22, 0) * 0.05f;
		verts.Add( ( new Vector3( 0.55f, 0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.55f, -0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( -0.55f, -0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( -0.55f, -0.55f, 0f ) + offset ) * scale );

		// Same x shift as the group above, but 1.1 down.
		offset = new Vector3( 8, -22, 0) * 0.05f;
		verts.Add( ( new Vector3( -0.55f, 0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.55f, 0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.55f, -0.55f, 0f ) + offset ) * scale );
		verts.Add( ( new Vector3( 0.55f, -0.55f, 0f ) + offset ) * scale );

		// _offset moves every vertex by the same scaled amount. x and y are then rounded to whole
		// units so the edges fall on pixel boundaries.
		for (int i = 0; i < verts.size; i++) {
			Vector3 v = verts[i];
			v += _offset * scale;
			v.x = Mathf.RoundToInt(v.x);
			v.y = Mathf.RoundToInt(v.y);
            verts[i] = v;
		}
	}
}
