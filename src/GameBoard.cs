using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board model: the current level's cells and the links the player has drawn.
/// @ref TargetManager checks adjacency, repeated and crossing links itself; this class answers
/// which cell a colour may enter and when a cell, and the whole grid, is complete.
/// - A colour enters only its own type, or a MULTI cell that has a pass left (entering begins a
///   pass, leaving again completes it); never the ending its path started from, nor a full cell.
/// - An ending takes one link, a plain cell two (one pass), a MULTI cell 2 x maxNumCrossing.
/// </summary>
public class GameBoard : MonoSingleton<GameBoard>
{
	private BoardLayout				_Layout;
	/// Links on each cell, by layout index (x * size_y + y).
	private int[]					_Links;
	/// Linked cell pairs, keyed by the lower then the higher layout index.
	private HashSet<int>			_Pairs = new HashSet<int>();
	/// The ending each colour's path started from, by type (TYPE1..TYPE3 at 0..2); -1 = none.
	private int[]					_Start = new int[3];

	#region Level
	public void InitLevel(BoardLayout a_Layout)
	{
		_Layout = a_Layout;
		_Links = new int[a_Layout != null && a_Layout.layout != null ? a_Layout.layout.Length : 0];
		_Pairs.Clear();
		for (int i = 0; i < _Start.Length; i++)
		{
			_Start[i] = -1;
		}
	}

	/// The cell at a_Pos, or null outside the board.
	public BoardCell GetCell(IntVector2 a_Pos)
	{
		int i = Index(a_Pos.x, a_Pos.y);
		return i < 0 ? null : _Layout.layout[i];
	}

	public BoardCell.CellType GetCellType(IntVector2 a_Pos)
	{
		return GetCellType(a_Pos.x, a_Pos.y);
	}

	/// NULL outside the board.
	public BoardCell.CellType GetCellType(int a_X, int a_Y)
	{
		int i = Index(a_X, a_Y);
		return i < 0 ? BoardCell.CellType.NULL : _Layout.layout[i].type;
	}

	public bool LevelContainsType(BoardCell.CellType a_Type)
	{
		if (_Layout == null || _Layout.layout == null) return false;
		for (int i = 0; i < _Layout.layout.Length; i++)
		{
			if (_Layout.layout[i] != null && _Layout.layout[i].type == a_Type) return true;
		}
		return false;
	}

	public bool IsNodeEnding(IntVector2 a_Pos)
	{
		BoardCell cell = GetCell(a_Pos);
		return cell != null && cell.isEnding;
	}
	#endregion

	#region Connections
	/// Can the path of colour a_Active step from a_From into a_To?
	public bool IsValidType(BoardCell.CellType a_Active, IntVector2 a_From, IntVector2 a_To)
	{
		int to = Index(a_To.x, a_To.y);
		if (to < 0 || a_From == a_To) return false;
		BoardCell cell = _Layout.layout[to];

		if (cell.type == BoardCell.CellType.MULTI)
		{
			// passes begun (a lone link is a pass in progress) must leave room for one more
			return (_Links[to] + 1) / 2 < cell.maxNumCrossing;
		}
		if (cell.type != a_Active || _Links[to] > 0) return false;
		return !(cell.isEnding && TypeSlot(a_Active) >= 0 && _Start[TypeSlot(a_Active)] == to);
	}

	/// A path begins at the ending a_Pos (no link yet).
	public void StartConnection(IntVector2 a_Pos)
	{
		int i = Index(a_Pos.x, a_Pos.y);
		if (i < 0) return;
		int slot = TypeSlot(_Layout.layout[i].type);
		if (slot >= 0) _Start[slot] = i;
	}

	public void AddConnection(IntVector2 a_From, IntVector2 a_To)
	{
		int a = Index(a_From.x, a_From.y), b = Index(a_To.x, a_To.y);
		if (a < 0 || b < 0 || a == b || !_Pairs.Add(PairKey(a, b))) return;
		_Links[a]++;
		_Links[b]++;
	}

	public void RemoveConnection(IntVector2 a_From, IntVector2 a_To)
	{
		int a = Index(a_From.x, a_From.y), b = Index(a_To.x, a_To.y);
		if (a < 0 || b < 0 || !_Pairs.Remove(PairKey(a, b))) return;
		_Links[a]--;
		_Links[b]--;
	}

	/// Releases a path's first cell: the ending is no longer its colour's start.
	public void RemoveConnection(IntVector2 a_Pos)
	{
		int i = Index(a_Pos.x, a_Pos.y);
		for (int k = 0; k < _Start.Length; k++)
		{
			if (i >= 0 && _Start[k] == i) _Start[k] = -1;
		}
	}
	#endregion

	#region Completion
	/// Completed passes through the cell (both links of the pass placed); one pip each.
	public int GetNumCrossing(IntVector2 a_Pos)
	{
		int i = Index(a_Pos.x, a_Pos.y);
		return i < 0 ? 0 : _Links[i] / 2;
	}

	public bool CellComplete(IntVector2 a_Pos)
	{
		int i = Index(a_Pos.x, a_Pos.y);
		if (i < 0) return true;
		BoardCell cell = _Layout.layout[i];
		switch (cell.type)
		{
		case BoardCell.CellType.NULL:	return true;
		case BoardCell.CellType.MULTI:	return GetNumCrossing(a_Pos) == cell.maxNumCrossing;
		default:						return _Links[i] == (cell.isEnding ? 1 : 2);
		}
	}

	/// Every non-NULL cell complete; then every colour joins its two endings.
	public bool GridComplete()
	{
		if (_Layout == null || _Layout.layout == null) return false;
		for (int x = 0; x < _Layout.size_x; x++)
		{
			for (int y = 0; y < _Layout.size_y; y++)
			{
				if (!CellComplete(new IntVector2(x, y))) return false;
			}
		}
		return true;
	}
	#endregion

	#region Helpers
	/// Layout index (column-major) or -1 outside the board or with no level.
	private int Index(int a_X, int a_Y)
	{
		if (_Layout == null || _Layout.layout == null || a_X < 0 || a_Y < 0 || a_X >= _Layout.size_x || a_Y >= _Layout.size_y) return -1;
		return a_X * _Layout.size_y + a_Y;
	}

	private int PairKey(int a, int b)
	{
		return a < b ? a * 1024 + b : b * 1024 + a;
	}

	private int TypeSlot(BoardCell.CellType a_Type)
	{
		return a_Type >= BoardCell.CellType.TYPE1 ? a_Type - BoardCell.CellType.TYPE1 : -1;
	}
	#endregion
}
