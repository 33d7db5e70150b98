using UnityEngine;

/// <summary>
/// Builds flat shapes in the z = 0 plane as vertex and triangle arrays. The int before the out/ref
/// lists is the base vertex index added to every triangle index. Circles and rings put their first
/// rim vertex straight up (+y) before the rotation, then go anticlockwise.
/// </summary>
public static class UtilShape
{
	/// <summary>
	/// Unit quad (-0.5..0.5) scaled per axis, rotated, then moved to the centre: 4 verts, 2 tris.
	/// </summary>
	public static void BuildQuad(Vector3 a_Centre, Quaternion a_Rot, Vector3 a_Scale, int a_BaseIndex,
		out Vector3[] a_Verts, out int[] a_Tris)
	{
		a_Verts = new Vector3[4];
		a_Verts[0] = Place(new Vector3(-0.5f, 0.5f, 0f), a_Centre, a_Rot, a_Scale);
		a_Verts[1] = Place(new Vector3(0.5f, 0.5f, 0f), a_Centre, a_Rot, a_Scale);
		a_Verts[2] = Place(new Vector3(0.5f, -0.5f, 0f), a_Centre, a_Rot, a_Scale);
		a_Verts[3] = Place(new Vector3(-0.5f, -0.5f, 0f), a_Centre, a_Rot, a_Scale);

		a_Tris = new int[]
		{
			a_BaseIndex + 0, a_BaseIndex + 1, a_BaseIndex + 2,
			a_BaseIndex + 0, a_BaseIndex + 2, a_BaseIndex + 3
		};
	}

	/// <summary>
	/// Filled polygon: vertex 0 is the centre, 1..segs the rim; a fan of segs triangles.
	/// </summary>
	public static void BuildCircle(Vector3 a_Centre, Quaternion a_Rot, Vector3 a_Scale, float a_Radius, int a_Segs,
		int a_BaseIndex, out Vector3[] a_Verts, out int[] a_Tris)
	{
		a_Verts = new Vector3[a_Segs + 1];
		a_Tris = new int[a_Segs * 3];

		a_Verts[0] = a_Centre;
		for (int i = 0; i < a_Segs; i++)
		{
			a_Verts[i + 1] = Place(RimPoint(i, a_Segs, a_Radius), a_Centre, a_Rot, a_Scale);

			int next = (i + 1) % a_Segs;
			a_Tris[i * 3 + 0] = a_BaseIndex;
			a_Tris[i * 3 + 1] = a_BaseIndex + i + 1;
			a_Tris[i * 3 + 2] = a_BaseIndex + next + 1;
		}
	}

	/// <summary>
	/// Polygon outline centred on the radius, a_Thickness wide: vertex 2i inner and 2i+1 outer of
	/// rim point i, so 2*segs verts and 6*segs indices whatever the radius.
	/// </summary>
	public static void BuildCircleRing(Vector3 a_Centre, Quaternion a_Rot, float a_Radius, float a_Thickness, int a_Segs,
		int a_BaseIndex, out Vector3[] a_Verts, out int[] a_Tris)
	{
		a_Verts = new Vector3[a_Segs * 2];
		a_Tris = new int[a_Segs * 6];

		float inner = a_Radius - a_Thickness * 0.5f;
		float outer = a_Radius + a_Thickness * 0.5f;
		for (int i = 0; i < a_Segs; i++)
		{
			a_Verts[i * 2 + 0] = Place(RimPoint(i, a_Segs, inner), a_Centre, a_Rot, Vector3.one);
			a_Verts[i * 2 + 1] = Place(RimPoint(i, a_Segs, outer), a_Centre, a_Rot, Vector3.one);

			int next = (i + 1) % a_Segs;
			int i0 = a_BaseIndex + i * 2;
			int n0 = a_BaseIndex + next * 2;
			a_Tris[i * 6 + 0] = i0;
			a_Tris[i * 6 + 1] = i0 + 1;
			a_Tris[i * 6 + 2] = n0 + 1;
			a_Tris[i * 6 + 3] = i0;
			a_Tris[i * 6 + 4] = n0 + 1;
			a_Tris[i * 6 + 5] = n0;
		}
	}

	/// <summary>
	/// Appends a line from p0 to p1: a core quad a_Width wide in a_Col (verts 0-3), and on each side
	/// a fringe a_AAWidth wide fading to alpha 0 (verts 4-7). 8 verts, 6 triangles.
	/// </summary>
	public static void BuildLineAA(Vector3 a_P0, Vector3 a_P1, float a_Width, float a_AAWidth, Color a_Col, int a_BaseIndex,
		ref BetterList<Vector3> a_Verts, ref BetterList<int> a_Tris, ref BetterList<Color> a_Cols)
	{
		if (a_Verts == null) a_Verts = new BetterList<Vector3>();
		if (a_Tris == null) a_Tris = new BetterList<int>();
		if (a_Cols == null) a_Cols = new BetterList<Color>();

		Vector3 dir = a_P1 - a_P0;
		dir.z = 0f;
		dir.Normalize();
		Vector3 side = new Vector3(-dir.y, dir.x, 0f);
		Vector3 core = side * (a_Width * 0.5f);
		Vector3 fringe = side * (a_Width * 0.5f + a_AAWidth);
		Color clear = new Color(a_Col.r, a_Col.g, a_Col.b, 0f);

		a_Verts.Add(a_P0 + core);		// 0
		a_Verts.Add(a_P1 + core);		// 1
		a_Verts.Add(a_P1 - core);		// 2
		a_Verts.Add(a_P0 - core);		// 3
		a_Verts.Add(a_P0 + fringe);		// 4
		a_Verts.Add(a_P1 + fringe);		// 5
		a_Verts.Add(a_P1 - fringe);		// 6
		a_Verts.Add(a_P0 - fringe);		// 7

		for (int i = 0; i < 4; i++)
			a_Cols.Add(a_Col);
		for (int i = 0; i < 4; i++)
			a_Cols.Add(clear);

		int[] tris =
		{
			0, 1, 2,	0, 2, 3,	// core
			4, 5, 1,	4, 1, 0,	// fringe on the +side
			3, 2, 6,	3, 6, 7		// fringe on the -side
		};
		for (int i = 0; i < tris.Length; i++)
			a_Tris.Add(a_BaseIndex + tris[i]);
	}

	static Vector3 RimPoint(int a_Index, int a_Segs, float a_Radius)
	{
		float angle = Mathf.PI * 0.5f + (Mathf.PI * 2f * a_Index) / a_Segs;
		return new Vector3(Mathf.Cos(angle) * a_Radius, Mathf.Sin(angle) * a_Radius, 0f);
	}

	static Vector3 Place(Vector3 a_Local, Vector3 a_Centre, Quaternion a_Rot, Vector3 a_Scale)
	{
		Vector3 scaled = new Vector3(a_Local.x * a_Scale.x, a_Local.y * a_Scale.y, a_Local.z * a_Scale.z);
		return a_Centre + a_Rot * scaled;
	}
}
