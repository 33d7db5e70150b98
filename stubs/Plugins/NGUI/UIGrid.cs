// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells, row by row, maxPerLine to a row (0 = one row).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool sorted = false;
	public bool hideInactive = true;

	/// <summary>
	/// Places the children (only the active ones when hideInactive; by name when sorted) at
	/// (col * cellWidth, -row * cellHeight, 0).
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			int col = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, 0f);
		}
	}
}
