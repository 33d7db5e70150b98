using UnityEngine;

/// <summary>
/// One flat rectangle, scale_vec pixels wide and high, centred on the widget; the tryte view's
/// curtain halves. Its colour is custom_colour (tweened by name) times widget and panel alpha.
/// </summary>
public class UIMeshSplash : UICustomMesh
{
	public Vector2 scale_vec = new Vector2(100f, 100f);
	public Color custom_colour = Color.white;

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Color col = custom_colour;
		col.a *= alpha;
		if (mPanel != null)
			col.a *= mPanel.alpha;
		Color32 col32 = col;

		float hx = scale_vec.x * 0.5f;
		float hy = scale_vec.y * 0.5f;
		verts.Add(new Vector3(-hx, hy, 0f));
		verts.Add(new Vector3(hx, hy, 0f));
		verts.Add(new Vector3(hx, -hy, 0f));
		verts.Add(new Vector3(-hx, -hy, 0f));

		for (int i = 0; i < 4; i++)
		{
			uvs.Add(Vector2.zero);
			cols.Add(col32);
		}
	}
}
