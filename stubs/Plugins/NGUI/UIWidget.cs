// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>
/// Base of every drawn element. A widget marked as changed (or newly enabled) has its geometry
/// rebuilt once in LateUpdate: mGeom is cleared and OnFill fills it. Nothing is rendered.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	protected UIPanel mPanel;
	protected UIGeometry mGeom = new UIGeometry();
	protected bool mChanged = true;

	public bool autoResizeBoxCollider = false;

	public UIWidget() { }
	public UIWidget(System.UIntPtr dummy) : base(dummy) { }

	public virtual Material material { get; set; }

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public int width
	{
		get { return mWidth; }
		set { if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
	}

	public int height
	{
		get { return mHeight; }
		set { if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
	}

	public bool hasBoxCollider { get { return GetComponent<BoxCollider>() != null; } }

	/// <summary>Sizes this object's BoxCollider to the widget rectangle (keeping the collider's z).</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		int p = (int)mPivot;
		float px = (p % 3) * 0.5f;		// 0 left, 0.5 centre, 1 right
		float py = 1f - (p / 3) * 0.5f;	// 1 top, 0.5 centre, 0 bottom
		box.size = new Vector3(mWidth, mHeight, box.size.z);
		box.center = new Vector3((0.5f - px) * mWidth, (0.5f - py) * mHeight, box.center.z);
	}

	public void MarkAsChanged() { mChanged = true; }

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	protected virtual void Awake() { mPanel = FindPanel(transform); }

	protected virtual void OnEnable() { mChanged = true; }

	protected virtual void LateUpdate()
	{
		if (!mChanged || !enabled || !gameObject.activeInHierarchy) return;
		// Looked up again on every fill, since pooled widgets are re-parented after Awake.
		UIPanel panel = FindPanel(transform);
		if (panel != null) mPanel = panel;
		// Without a panel above, the widget is not drawn, so it waits (still changed).
		if (mPanel == null) return;
		mGeom.ClearAndAllocateBuffers(0);
		OnFill(mGeom.verts, mGeom.uvs, mGeom.cols);
		mChanged = false;
	}

	/// <summary>The first UIPanel on t or above it, or null.</summary>
	static UIPanel FindPanel(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}

	/// <summary>
	/// Host-facing addition (not NGUI): whether the widget would be seen. It must be enabled, its
	/// object active in the hierarchy, and every UIPanel on it or above enabled with alpha > 0.01.
	/// </summary>
	public static bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy) return false;
		for (Transform t = w.transform; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null && (!p.enabled || p.alpha <= 0.01f)) return false;
		}
		return true;
	}
}
