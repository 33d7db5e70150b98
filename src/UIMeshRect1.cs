/*
 * Draws a flat, untextured rectangle widget whose size follows the pixel height of one UI grid
 * cell. That height comes from the root UIUtil, both when it reports its sizes are set up and on
 * each camera orthographic update from Grid. Each refresh marks the widget changed, so OnFill
 * rebuilds the corners from GameView, stretched by scale_vec. The Unity_ methods store and restore
 * the inspector fields in one fixed order.
 */
using UnityEngine;
public class UIMeshRect1 : UICustomMesh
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

	public UIMeshRect1()
	{
	}

    private void Awake()
    {
		int vertCapacity = 4;

		// Adding four entries and clearing leaves the list empty but with its buffer already grown
		// to four, since BetterList's Clear only resets the count.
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
		// Alpha is multiplied by the panel's, e.g. 0.8 × 0.5 = 0.4, which becomes 102 of 255 in
		// the Color32.
		color.a *= this.mPanel.alpha;
		Color32 color32 = color;
		GameView.BuildUIRectVerts(this.scale * this.cellPixelHeight, ref this._verts);
		Vector3 vert = Vector3.zero;
		for (int i = 0; i < this._verts.size; i++)
		{
			vert = this._verts[i];
			vert.x *= this.scale_vec.x;
			vert.y *= this.scale_vec.y;
			// Only y is snapped to a whole number; Mathf.RoundToInt sends halves to the even side,
			// so 12.5 becomes 12.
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
	

	public UIMeshRect1(System.UIntPtr dummy) : base(dummy)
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
	/// and scale_vec, with alignment between groups; Unity_Deserialize must read in this same order
	/// or every later field is misread.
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
