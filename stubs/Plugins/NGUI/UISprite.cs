// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.

/// <summary>Atlas sprite widget; only its draw type and size matter here.</summary>
public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced }

	Type mType = Type.Simple;

	public Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}
}
