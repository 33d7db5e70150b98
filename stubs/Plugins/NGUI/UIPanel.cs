// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>
/// Groups the widgets below it. Its alpha fades them all (the mesh widgets fold it into their
/// vertex colours, so a change marks the widgets below as changed); clipRange is kept as given.
/// </summary>
public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	Vector4 mClipRange = Vector4.zero;

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			float a = Mathf.Clamp01(value);
			if (a == mAlpha) return;
			mAlpha = a;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
		}
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}
