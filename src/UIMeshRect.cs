/*
 * Emits the vertices from GameView.BuildUIRectVerts three times, stacked vertically, sized by
 * scale and the cell pixel height. In play mode, Awake hooks the camera's orthographic update and
 * the root UIUtil's sizes event. Their handlers refresh cellPixelHeight and call MarkAsChanged.
 * OnFill then rebuilds the three copies, their colours and the widget size.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.Serialization;

public class UIMeshRect : UICustomMesh
{
	private UIUtil _UIutil;
	public float scale = 1f;
	public float row_offset = 0.2f;
	public Vector2 scale_vec = Vector2.one;
	private IntVector2 customGrid   = new IntVector2( 4, 8 );
	private float cellPixelHeight   = 50f;
	private BetterList<Vector3> _verts = new BetterList<Vector3>();

	void Awake()
	{
	    int vCount= 4 * 1;
		_verts    = new BetterList<Vector3>();
		for( int i = 0; i < vCount; i++)
			_verts.Add( Vector3.zero );
		_verts.Clear();
		
		mGeom.ClearAndAllocateBuffers( vCount );
		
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
		_fillColor.a    *= mPanel.alpha;
		Color32 _colPkg  = (Color32)_fillColor;
		
		GameView.BuildUIRectVerts( scale * cellPixelHeight, ref _verts );
		
		Vector3 v;
		// Lower copy: y is scaled by scale_vec and rounded, then shifted down by row_offset *
		// cellPixelHeight (0.2 * 50 = 10 pixels). It is rounded again because that shift can be
		// fractional.
		for( int i = 0; i < _verts.size; i++) {
			v = _verts[i];
			v.x *= scale_vec.x;
			v.y *= scale_vec.y;
			v.y = Mathf.RoundToInt( v.y );
			v.y -= (row_offset * cellPixelHeight);
			v.y = Mathf.RoundToInt( v.y );
			verts.Add( v );
			cols.Add( _colPkg );
		}

		// Middle copy: only scaling and y rounding apply. x is never rounded in any copy.
		for( int i = 0; i < _verts.size; i++) {
			v = _verts[i];
			v.x *= scale_vec.x;
			v.y *= scale_vec.y;
			v.y = Mathf.RoundToInt( v.y );
			verts.Add( v );
			cols.Add( _colPkg );
		}
			
		// Upper copy, shifted up by the same amount.
		for( int i = 0; i < _verts.size; i++) {
			v = _verts[i];
			v.x *= scale_vec.x;
			v.y *= scale_vec.y;
			v.y = Mathf.RoundToInt( v.y );
			v.y += (row_offset * cellPixelHeight);
			v.y = Mathf.RoundToInt( v.y );
			verts.Add( v );
			cols.Add( _colPkg );
		}

		Vector2 zero = Vector2.zero;
		for( int i = 0; i < verts.size; i++)
			uvs.Add( zero );
		
		// These use scale only; scale_vec and the row spread do not affect them.
		width  = (int)( scale * cellPixelHeight );
		height = (int)( scale * cellPixelHeight );
	}
}
