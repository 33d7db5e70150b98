using UnityEngine;

/// <summary>
/// Base of the flat-colour mesh widgets: a UIWidget that draws with its own material (a
/// vertex-colour one), so NGUI fills it even though it has no texture.
/// </summary>
public class UICustomMesh : UIWidget
{
	[SerializeField]
	protected Material mMat;

	public override Material material
	{
		get { return mMat; }
		set
		{
			mMat = value;
			MarkAsChanged();
		}
	}

	public UICustomMesh()
	{
	}

	public UICustomMesh(System.UIntPtr dummy) : base(dummy)
	{
	}

	protected override void Awake()
	{
		base.Awake();
	}
}
