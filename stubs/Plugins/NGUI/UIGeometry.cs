// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>Vertex, UV and colour lists a widget fills in OnFill.</summary>
public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();

	/// <summary>Empties the three lists and makes room for n items; the lists still grow past n.</summary>
	public void ClearAndAllocateBuffers(int n)
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
		if (n <= 0) return;
		if (verts.buffer == null || verts.buffer.Length < n) verts.buffer = new Vector3[n];
		if (uvs.buffer == null || uvs.buffer.Length < n) uvs.buffer = new Vector2[n];
		if (cols.buffer == null || cols.buffer.Length < n) cols.buffer = new Color32[n];
	}
}
