/*
 * Draws an untextured triangle widget with a soft edge: a solid inner triangle plus a band out to
 * a slightly larger triangle that fades to zero alpha. Its size follows the pixel height of one UI
 * grid cell, read from the root UIUtil when its sizes are set up and on each camera orthographic
 * update from Grid. Each refresh marks the widget changed, so OnFill rebuilds the mesh and resizes
 * the BoxCollider on this object, if there is one. OnDestroy removes the event handlers Awake
 * added. The Unity_ methods store and restore the inspector fields in one fixed order.
 */
using UnityEngine;

public class UIMeshTri : UICustomMesh
{
    private UIUtil _UIutil;
	private BoxCollider _collider;

	public float scale = 1f;
	/// <summary>
	/// Extra collider size in cell units: x is added to scale and y to GameView's half_cell_height
	/// before multiplying by the cell height.
	/// </summary>
	public Vector2 coliderPad = Vector2.zero;

    private IntVector2 customGrid = new IntVector2(4, 8);
	private float cellPixelHeight = 50f;

	
	/// <summary>
	/// One triangle at the widget size and one 6 units larger; OnFill reads entries 0 to 2 of each,
	/// so both need at least three.
	/// </summary>
	private BetterList<Vector3> _Verts_inner = new BetterList<Vector3>();
    private BetterList<Vector3> _Verts_outer = new BetterList<Vector3>();

	public UIMeshTri()
	{
	}

    private void Awake()
    {
		int vertCapacity = 6;
		// Adding six entries and clearing leaves each list empty but with its buffer already grown
		// to six, since BetterList's Clear only resets the count.
		this._Verts_inner = new BetterList<Vector3>();
		for (int i = 0; i < vertCapacity; i++)
		{
			this._Verts_inner.Add(Vector3.zero);
		}
		this._Verts_inner.Clear();


		this._Verts_outer = new BetterList<Vector3>();
		for (int j = 0; j < vertCapacity; j++)
		{
			this._Verts_outer.Add(Vector3.zero);
		}
		this._Verts_outer.Clear();

		mGeom.ClearAndAllocateBuffers(vertCapacity);
		
        base.Awake();
        this._collider = base.GetComponent<BoxCollider>();
        if (this._collider != null)
        {
            // As a trigger, the collider reports overlaps without a physical collision response.
            this._collider.isTrigger = true;
        }
		// The collider is sized in OnFill instead of by the widget's automatic resizing.
		autoResizeBoxCollider = false;
        if (Application.isPlaying)
        {
            MonoSingleton<Grid>.Instance.EventOnCameraOrthUpdate += this.OnOrthUpdate;
            this._UIutil = base.transform.root.GetComponent<UIUtil>();
            if (this._UIutil != null)
            {
                this._UIutil.EventSizesSetUp += this.OnSizesSetUp;
            }
        }
    }

    private void OnDestroy()
    {
        // Grid is unsubscribed only when MonoSingleton reports that it exists, so teardown does
        // not go through Instance for a missing Grid.
        if (MonoSingleton<Grid>.Exists)
            MonoSingleton<Grid>.Instance.EventOnCameraOrthUpdate -= this.OnOrthUpdate;
        if (this._UIutil != null)
            this._UIutil.EventSizesSetUp -= this.OnSizesSetUp;
    }

	public float GetPixelHeight()
	{
		return this.cellPixelHeight;
	}

	private void OnSizesSetUp()
	{
		if (this._UIutil.IsCustomGridSetUp)
		{
			this.cellPixelHeight = this._UIutil.GetPixelWorldUnitSize(this.customGrid);
		}
		else
		{
			this.cellPixelHeight = this._UIutil.PixelWorldUnitLen;
		}
		base.MarkAsChanged();
	}

	/// <summary>
	/// If UIUtil was not found in Awake, this call only looks it up and subscribes; the height is
	/// updated on a later event.
	/// </summary>
	private void OnOrthUpdate()
	{
		if (this._UIutil == null)
		{
			this._UIutil = base.transform.root.GetComponent<UIUtil>();
			if (this._UIutil != null)
			{
				this._UIutil.EventSizesSetUp += this.OnSizesSetUp;
			}
			return;
		}
		if (this._UIutil.IsCustomGridSetUp)
		{
			this.cellPixelHeight = this._UIutil.GetPixelWorldUnitSize(this.customGrid);
		}
		else
		{
			this.cellPixelHeight = this._UIutil.PixelWorldUnitLen;
		}
		base.MarkAsChanged();
	}

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
		Color color = this.color;
		Color rimColor = color;
		// The rim keeps the RGB but has zero alpha; unlike the fill, it is not scaled by the panel
		// alpha.
		rimColor.a = 0f;
		color.a *= this.mPanel.alpha;
		Color32 rimColor32 = rimColor;
		Color32 fillColor32 = color;
		GameView.BuildUITriVerts(this.scale * this.cellPixelHeight, ref this._Verts_inner);
		// The outer triangle is built from the size plus 6, which sets the width of the fading
		// band.
		GameView.BuildUITriVerts(this.scale * this.cellPixelHeight + 6f, ref this._Verts_outer);
		
			for (int i = 0; i < this._Verts_inner.size; i++)
			{
				verts.Add(this._Verts_inner[i]);
				cols.Add(fillColor32);
			}

			// Each edge becomes a four-vertex quad: two outer corners in the rim color, then the
			// matching inner corners in reverse order in the fill color, so alpha blends from
			// solid to clear across the band. The edges go 0→1, 1→2 and 2→0.
			verts.Add(this._Verts_outer[0]);
			verts.Add(this._Verts_outer[1]);
			verts.Add(this._Verts_inner[1]);
			verts.Add(this._Verts_inner[0]);


			cols.Add(rimColor32);
			cols.Add(rimColor32);
			cols.Add(fillColor32);
			cols.Add(fillColor32);

			verts.Add(this._Verts_outer[1]);
			verts.Add(this._Verts_outer[2]);
			verts.Add(this._Verts_inner[2]);
			verts.Add(this._Verts_inner[1]);


			cols.Add(rimColor32);
			cols.Add(rimColor32);
			cols.Add(fillColor32);
			cols.Add(fillColor32);

			verts.Add(this._Verts_outer[2]);
			verts.Add(this._Verts_outer[0]);
			verts.Add(this._Verts_inner[0]);
			verts.Add(this._Verts_inner[2]);


			cols.Add(rimColor32);
			cols.Add(rimColor32);
			cols.Add(fillColor32);
			cols.Add(fillColor32);

		Vector2 zero = Vector2.zero;
		// One zero UV for each entry in verts keeps uvs as long as verts when both lists come in
		// empty.
		for (int j = 0; j < verts.size; j++)
		{
			uvs.Add(zero);
		}
		if (this._collider != null)
		{
			// The two-argument Vector3 constructor leaves z at 0. Example: scale 1, coliderPad
			// (0.2, 0.1) and a cell height of 50 give x = 1.2 × 50 = 60, while y is
			// (half_cell_height + 0.1) × 50.
			this._collider.size = new Vector3((this.scale + this.coliderPad.x) * this.cellPixelHeight, (MonoSingleton<GameView>.Instance.half_cell_height + this.coliderPad.y) * this.cellPixelHeight);
			Vector3 center = this._collider.center;
			// Only the center's z changes, to -2; x and y keep their current values.
			center.z = -2f;
			this._collider.center = center;
		}
		// The cast truncates: scale 1.5 with a cell height of 33 gives 49.5, stored as 49.
		this.width = (int)(this.scale * this.cellPixelHeight);
		this.height = (int)(this.scale * this.cellPixelHeight);
    }

	public UIMeshTri(System.UIntPtr dummy) : base(dummy)
	{
	}
	
	public override void UnityFastInvoke_Awake()
	{
		try
		{
			this.Awake();
		}
		catch (System.Exception e)
		{
			UnityEngine.MonoBehaviour.HandleFastCallException(e);
		}
	}
	
	/// <summary>
	/// Fields are written as color, pivot, width, height, depth, auto-resize flag, material, scale
	/// and coliderPad; Unity_Deserialize must read them in this same order or every later field is
	/// misread.
	/// </summary>
	public override void Unity_Serialize()
	{
		((UnityEngine.IUnitySerializable)this.mColor).Unity_Serialize();
		UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32((int)this.mPivot);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(this.mWidth);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(this.mHeight);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(this.mDepth);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteBoolean(this.autoResizeBoxCollider);
		UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject((object)this.mMat);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteSingle(this.scale);
		((UnityEngine.IUnitySerializable)this.coliderPad).Unity_Serialize();
		UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
	}
	
	public override void Unity_Deserialize()
	{
		this.mColor.Unity_Deserialize();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
		this.mPivot = (UIWidget.Pivot)UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		this.mWidth = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		this.mHeight = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		this.mDepth = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		this.autoResizeBoxCollider = UnityEngine.Serialization.SerializedStateReader.Instance.ReadBoolean();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
		this.mMat = (UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Material);
		this.scale = UnityEngine.Serialization.SerializedStateReader.Instance.ReadSingle();
		this.coliderPad.Unity_Deserialize();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
	}
	
	public override void Unity_RemapPPtrs()
	{
		if (this.mMat != null)
		{
			// Swaps the material for the instance the remapper maps it to; a null material is left
			// as it is.
			this.mMat = (UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(this.mMat) as UnityEngine.Material);
		}
	}
}
