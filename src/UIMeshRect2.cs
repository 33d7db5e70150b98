/*
 * Draws an untextured shape of two parts: a rectangle and, on its right, a triangular point. Its
 * size follows the pixel height of one UI grid cell, read from the root UIUtil when its sizes are
 * set up and on each camera orthographic update from Grid. Each refresh marks the widget changed
 * so OnFill runs again. OnFill gets the corners from BuildUIRectVerts, which applies scale_vec
 * itself, and copies them into NGUI's buffers. The Unity_ methods store and restore the inspector
 * fields in one fixed order.
 */
using UnityEngine;
public class UIMeshRect2 : UICustomMesh
{
	private UIUtil _UIutil;

	public float scale = 1f;

	public Vector2 scale_vec = Vector2.one;

	/// <summary>
	/// Used for the cell height only when UIUtil reports that a custom grid is set up.
	/// </summary>
	private IntVector2 customGrid = new IntVector2(4, 8);

	private float cellPixelHeight = 50f;

	private BetterList<Vector3> _verts = new BetterList<Vector3>();

	public UIMeshRect2()
	{
	}

    private void Awake()
    {
		int vertCapacity = 4;

		// Adding four entries and clearing leaves an empty list with a four-entry buffer;
		// BuildUIRectVerts adds eight, so the list grows beyond that.
		this._verts = new BetterList<Vector3>();
		for (int i = 0; i < vertCapacity; i++)
		{
			this._verts.Add(Vector3.zero);
		}
		this._verts.Clear();
		mGeom.ClearAndAllocateBuffers(vertCapacity);
		
        base.Awake();
		autoResizeBoxCollider = false;
        // Events are hooked up only in play mode, so in edit mode the cell height stays at its
        // default of 50.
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

	private void OnOrthUpdate()
	{
		// If UIUtil was not found in Awake, this call only looks it up and subscribes; the height
		// is updated on a later event.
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
		// Alpha is multiplied by the panel's, e.g. 0.8 × 0.5 = 0.4, which becomes 102 of 255 in
		// the Color32.
		color.a *= this.mPanel.alpha;
		Color32 color32 = color;
		this.BuildUIRectVerts(this.scale * this.cellPixelHeight, ref this._verts);
		Vector3 vert = Vector3.zero;
		for (int i = 0; i < this._verts.size; i++)
		{
			vert = this._verts[i];
			// Only y is snapped to a whole number, with halves going to the even integer, so 2.5
			// becomes 2.
			vert.y = Mathf.RoundToInt(vert.y);
			verts.Add(vert);
			cols.Add(color32);
		}
		Vector2 zero = Vector2.zero;
		// One zero UV for each entry in verts keeps uvs as long as verts when both lists come in
		// empty.
		for (int j = 0; j < verts.size; j++)
		{
			uvs.Add(zero);
		}
		// The cast truncates: scale 1.5 with a cell height of 33 gives 49.5, stored as 49.
		this.width = (int)(this.scale * this.cellPixelHeight);
		this.height = (int)(this.scale * this.cellPixelHeight);
	}

	/// <summary>
	/// The parameter shadows the scale field: it arrives as the widget size and is multiplied by
	/// GameView's half_cell_height to give s. The vertices come in two groups of four. The first is
	/// a rectangle from x = 0 to scale_vec.x·s, with a half-height of scale_vec.y·s/2. The second
	/// is the point, whose last vertex repeats its bottom corner, so that group of four draws as
	/// one triangle.
	/// </summary>
	private void BuildUIRectVerts(float scale, ref BetterList<Vector3> verts)
	{
		// A null list is replaced by a new one, which the ref hands back to the caller's field.
		if (verts == null)
		{
			verts = new BetterList<Vector3>();
		}
		verts.Clear();
		// Example with s = 10 and scale_vec = (2, 1): the rectangle is (0,5), (20,5), (20,-5),
		// (0,-5); the point is (20,5), (25,0), (20,-5), (20,-5).
		scale = MonoSingleton<GameView>.Instance.half_cell_height * scale;
		verts.Add(new Vector3(0f, this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x, this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x, -this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(0f, -this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x, this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x + 0.5f * this.scale_vec.y, 0f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x, -this.scale_vec.y * 0.5f, 0f) * scale);
		verts.Add(new Vector3(this.scale_vec.x, -this.scale_vec.y * 0.5f, 0f) * scale);
	}

	public UIMeshRect2(System.UIntPtr dummy) : base(dummy)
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
	/// and scale_vec; Unity_Deserialize must read them in this same order.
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
		((UnityEngine.IUnitySerializable)this.scale_vec).Unity_Serialize();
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
		this.scale_vec.Unity_Deserialize();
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
