using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the faint background tiles on the current grid: a BackgroundCellView tile on every cell
/// that is not in the ignore set (cells kept empty for the board, titles, buttons and lists), and
/// BackgroundConnectionView bars between neighbouring tiles. Tiles are children of this object,
/// so they slide with it when it sits under the GameView.
/// </summary>
public class BackgroundView : MonoSingleton<BackgroundView>
{
	/// <summary>
	/// Which neighbours get a connection bar: left-right only, or left-right and up-down.
	/// </summary>
	public enum CellPadding
	{
		Horizontal,
		Both
	}

	#region Unity serialized properties

	public Transform backgroundCellPrefab;			// has a MeshFilter and a BackgroundCellView
	public Transform backgroundConnectionPrefab;	// has a MeshFilter and a BackgroundConnectionView

	#endregion

	#region Public properties

	/// <summary>
	/// The cells that got a tile on the last PlaceCells, row by row.
	/// </summary>
	public IList<IntVector2> PlacedCells { get { return _PlacedCells.AsReadOnly(); } }
	public int ConnectionCount { get { return _ConnectionCount; } }

	#endregion

	#region Private properties

	// Behind the cells (z 0) and the path meshes (z 1).
	private const float			_TileZ			= 2f;

	private List<IntVector2>	_PlacedCells	= new List<IntVector2>();
	private int					_ConnectionCount;
	private List<GameObject>	_Tiles			= new List<GameObject>();

	#endregion

	#region Public functions

	public void PlaceCells(HashSet<IntVector2> a_Ignore, CellPadding a_Padding)
	{
		ClearTiles();

		int sizeX = MonoSingleton<StateGame>.Instance.SizeX;
		int sizeY = MonoSingleton<StateGame>.Instance.SizeY;

		for (int y = 0; y < sizeY; y++)
		{
			for (int x = 0; x < sizeX; x++)
			{
				if (!IsPlaced(x, y, sizeX, sizeY, a_Ignore))
					continue;

				_PlacedCells.Add(new IntVector2(x, y));
				AddTile(backgroundCellPrefab, MonoSingleton<Grid>.Instance.GridToWorld(x, y), Quaternion.identity, "bg_cell_" + x + "_" + y);

				// Each pair once: to the right, and downwards when padding both ways.
				if (IsPlaced(x + 1, y, sizeX, sizeY, a_Ignore))
					AddConnection(x, y, x + 1, y, Quaternion.identity);
				if (a_Padding == CellPadding.Both && IsPlaced(x, y + 1, sizeX, sizeY, a_Ignore))
					AddConnection(x, y, x, y + 1, Quaternion.AngleAxis(90f, Vector3.forward));
			}
		}
	}

	#endregion

	#region Private functions

	private bool IsPlaced(int a_X, int a_Y, int a_SizeX, int a_SizeY, HashSet<IntVector2> a_Ignore)
	{
		if (a_X < 0 || a_Y < 0 || a_X >= a_SizeX || a_Y >= a_SizeY)
			return false;
		return a_Ignore == null || !a_Ignore.Contains(new IntVector2(a_X, a_Y));
	}

	private void AddConnection(int a_X0, int a_Y0, int a_X1, int a_Y1, Quaternion a_Rot)
	{
		Vector3 p = (MonoSingleton<Grid>.Instance.GridToWorld(a_X0, a_Y0) + MonoSingleton<Grid>.Instance.GridToWorld(a_X1, a_Y1)) * 0.5f;
		_ConnectionCount++;
		AddTile(backgroundConnectionPrefab, p, a_Rot, "bg_link_" + a_X0 + "_" + a_Y0 + "_" + a_X1 + "_" + a_Y1);
	}

	private void AddTile(Transform a_Prefab, Vector3 a_Pos, Quaternion a_Rot, string a_Name)
	{
		if (a_Prefab == null)
			return;

		Transform t = (Transform)Instantiate(a_Prefab);
		t.parent = transform;
		t.localPosition = new Vector3(a_Pos.x, a_Pos.y, _TileZ);
		t.localRotation = a_Rot;
		t.localScale = Vector3.one;
		t.gameObject.name = a_Name;
		t.gameObject.SetActive(true);
		_Tiles.Add(t.gameObject);
	}

	private void ClearTiles()
	{
		for (int i = 0; i < _Tiles.Count; i++)
		{
			if (_Tiles[i] != null)
			{
				// Hidden now, as Destroy only takes effect at the end of the frame.
				_Tiles[i].SetActive(false);
				Destroy(_Tiles[i]);
			}
		}
		_Tiles.Clear();
		_PlacedCells.Clear();
		_ConnectionCount = 0;
	}

	#endregion
}
