using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Hand-made boards and a replay of a solution through GameBoard, shared by the rule tests.</summary>
static class RuleBoards
{
	/// <summary>Rows top (y = 0) to bottom; tokens: "." NULL, "1".."3" plain, "1E" ending, "M2" MULTI with 2 passes.</summary>
	public static BoardLayout Parse(params string[] rows)
	{
		int h = rows.Length, w = rows[0].Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;
		BoardLayout b = ScriptableObject.CreateInstance<BoardLayout>();
		b.Reset(new IntVector2(w, h));
		for (int y = 0; y < h; y++)
		{
			string[] t = rows[y].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			for (int x = 0; x < w; x++)
			{
				if (t[x] == ".") continue;
				BoardCell cell;
				if (t[x][0] == 'M')
				{
					cell = new BoardCell(BoardCell.CellType.MULTI, false);
					cell.maxNumCrossing = t[x][1] - '0';
				}
				else cell = new BoardCell(BoardCell.CellType.TYPE1 + (t[x][0] - '1'), t[x].EndsWith("E"));
				b.layout[x * h + y] = cell;
			}
		}
		return b;
	}

	/// <summary>The board in Parse's tokens, rows joined by '/'.</summary>
	public static string Text(BoardLayout b)
	{
		List<string> rows = new List<string>();
		for (int y = 0; y < b.size_y; y++)
		{
			List<string> t = new List<string>();
			for (int x = 0; x < b.size_x; x++)
			{
				BoardCell c = b.layout[x * b.size_y + y];
				t.Add(c.type == BoardCell.CellType.NULL ? "." : c.type == BoardCell.CellType.MULTI ? "M" + c.maxNumCrossing
					: (c.type - BoardCell.CellType.TYPE1 + 1) + (c.isEnding ? "E" : ""));
			}
			rows.Add(string.Join(" ", t));
		}
		return string.Join("/", rows);
	}

	public static GameBoard NewBoard(BoardLayout layout)
	{
		Host.Reset();
		GameBoard board = new GameObject("GameBoard").AddComponent<GameBoard>();
		board.InitLevel(layout);
		return board;
	}

	/// <summary>
	/// Draws each colour's lyne link by link as TargetManager does (StartConnection at an ending,
	/// IsValidType before each AddConnection), also checking TargetManager's own link rules
	/// (8-neighbours, a pair once, no crossing diagonals). The grid completes with the last link only.
	/// </summary>
	public static void Replay(GameBoard gb, BoardLayout layout, IntVector2[][] solution, string what)
	{
		string msg = what + " " + Text(layout);
		gb.InitLevel(layout);
		HashSet<(int, int, int, int)> links = new HashSet<(int, int, int, int)>();
		for (int k = 0; k < 3; k++)
		{
			BoardCell.CellType type = BoardCell.CellType.TYPE1 + k;
			IntVector2[] p = solution[k];
			Assert.True((p != null) == gb.LevelContainsType(type), msg);
			if (p == null) continue;
			Assert.True(p.Length >= 2 && gb.IsNodeEnding(p[0]) && gb.IsNodeEnding(p[p.Length - 1]), msg);
			Assert.Equal(type, gb.GetCellType(p[0]));
			gb.StartConnection(p[0]);
			for (int i = 1; i < p.Length; i++)
			{
				IntVector2 a = p[i - 1], b = p[i];
				string step = msg + " colour " + (k + 1) + " step " + i;
				Assert.True(Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y)) == 1, step);
				Assert.True(links.Add(Key(a, b)), step);
				if (a.x != b.x && a.y != b.y)
					Assert.False(links.Contains(Key(new IntVector2(a.x, b.y), new IntVector2(b.x, a.y))), step);
				Assert.True(gb.IsValidType(type, a, b), step);
				Assert.False(gb.GridComplete(), step);
				gb.AddConnection(a, b);
			}
		}
		Assert.True(gb.GridComplete(), msg);
	}

	static (int, int, int, int) Key(IntVector2 a, IntVector2 b)
	{
		return a.x < b.x || (a.x == b.x && a.y < b.y) ? (a.x, a.y, b.x, b.y) : (b.x, b.y, a.x, a.y);
	}
}

/// <summary>GameBoard's rules (the ones TargetManager asks it): entering, completing, undoing, resetting.</summary>
public class GameBoardTests
{
	// Lyne 1: (0,0) (1,0) M(1,1) (1,2); lyne 2: (0,1) M(1,1) (2,1). The MULTI takes one pass of each.
	static readonly string[] Cross = { "1E 1  .", "2E M2 2E", ".  1E .", };

	static IntVector2 P(int x, int y) { return new IntVector2(x, y); }

	static void DrawLyne1(GameBoard gb)
	{
		gb.StartConnection(P(0, 0));
		gb.AddConnection(P(0, 0), P(1, 0));
		gb.AddConnection(P(1, 0), P(1, 1));
		gb.AddConnection(P(1, 1), P(1, 2));
	}

	[Fact]
	public void ColourEntersOnlyOwnTypeOrMultiWithPassesLeft()
	{
		const BoardCell.CellType T1 = BoardCell.CellType.TYPE1, T2 = BoardCell.CellType.TYPE2, T3 = BoardCell.CellType.TYPE3;
		GameBoard gb = RuleBoards.NewBoard(RuleBoards.Parse(Cross));

		gb.StartConnection(P(0, 0));
		Assert.True(gb.IsValidType(T1, P(0, 0), P(1, 0)));      // own plain cell
		Assert.False(gb.IsValidType(T2, P(0, 1), P(0, 0)));     // another colour's ending
		Assert.False(gb.IsValidType(T1, P(1, 0), P(2, 0)));     // hole
		Assert.False(gb.IsValidType(T1, P(2, 1), P(3, 1)));     // off the board
		Assert.False(gb.IsValidType(T1, P(0, 0), P(0, 0)));     // no step
		Assert.True(gb.IsValidType(T3, P(0, 1), P(1, 1)));      // any colour may enter a MULTI

		gb.AddConnection(P(0, 0), P(1, 0));
		Assert.False(gb.IsValidType(T1, P(1, 0), P(0, 0)));     // back into the start ending
		gb.AddConnection(P(1, 0), P(1, 1));
		Assert.False(gb.IsValidType(T1, P(1, 1), P(1, 0)));     // a plain cell takes one pass
		gb.AddConnection(P(1, 1), P(1, 2));
		Assert.False(gb.IsValidType(T1, P(1, 1), P(1, 2)));     // an ending takes one link

		gb.StartConnection(P(0, 1));
		Assert.True(gb.IsValidType(T2, P(0, 1), P(1, 1)));      // second pass of two left
		gb.AddConnection(P(0, 1), P(1, 1));
		Assert.False(gb.IsValidType(T1, P(1, 0), P(1, 1)));     // both passes begun: full
		Assert.True(gb.IsValidType(T2, P(1, 1), P(2, 1)));      // the other ending is open
	}

	[Fact]
	public void CellsCompleteAtTheirPassesAndGridOnlyWhenAllAre()
	{
		GameBoard gb = RuleBoards.NewBoard(RuleBoards.Parse(Cross));
		Assert.False(gb.GridComplete());
		Assert.True(gb.CellComplete(P(2, 0)));                  // holes never hold the grid up

		gb.StartConnection(P(0, 0));
		gb.AddConnection(P(0, 0), P(1, 0));
		Assert.True(gb.CellComplete(P(0, 0)));                  // ending: one link
		Assert.False(gb.CellComplete(P(1, 0)));                 // plain: one link is half a pass
		gb.AddConnection(P(1, 0), P(1, 1));
		Assert.True(gb.CellComplete(P(1, 0)));
		Assert.Equal(0, gb.GetNumCrossing(P(1, 1)));            // a pass in progress shows no pip
		gb.AddConnection(P(1, 1), P(1, 2));
		Assert.Equal(1, gb.GetNumCrossing(P(1, 1)));
		Assert.False(gb.CellComplete(P(1, 1)));                 // MULTI wants both passes
		Assert.False(gb.GridComplete());

		gb.StartConnection(P(0, 1));
		gb.AddConnection(P(0, 1), P(1, 1));
		gb.AddConnection(P(0, 1), P(1, 1));                     // the same pair twice counts once
		Assert.Equal(1, gb.GetNumCrossing(P(1, 1)));
		Assert.False(gb.GridComplete());
		gb.AddConnection(P(1, 1), P(2, 1));
		Assert.Equal(2, gb.GetNumCrossing(P(1, 1)));
		Assert.True(gb.CellComplete(P(1, 1)));
		Assert.True(gb.GridComplete());

		gb.InitLevel(null);                                     // no level: never complete
		Assert.False(gb.GridComplete());
	}

	[Fact]
	public void RemoveConnectionUndoesLinksAndReleasesTheStart()
	{
		const BoardCell.CellType T1 = BoardCell.CellType.TYPE1;
		GameBoard gb = RuleBoards.NewBoard(RuleBoards.Parse(Cross));
		DrawLyne1(gb);

		gb.RemoveConnection(P(1, 1), P(1, 2));                  // back up one cell
		Assert.False(gb.CellComplete(P(1, 2)));
		Assert.Equal(0, gb.GetNumCrossing(P(1, 1)));
		Assert.True(gb.IsValidType(T1, P(1, 1), P(1, 2)));
		gb.RemoveConnection(P(1, 1), P(1, 2));                  // a pair not linked: no change
		gb.RemoveConnection(P(1, 2), P(2, 2));
		gb.AddConnection(P(1, 1), P(1, 2));
		Assert.True(gb.CellComplete(P(1, 2)));

		// cut back to the start ending (TargetManager.ClearLinkTo / ClearAllLinks)
		gb.RemoveConnection(P(1, 2), P(1, 1));                  // either order names the pair
		gb.RemoveConnection(P(1, 1), P(1, 0));
		gb.RemoveConnection(P(1, 0), P(0, 0));
		Assert.False(gb.CellComplete(P(0, 0)));
		Assert.True(gb.IsValidType(T1, P(0, 0), P(1, 0)));
		Assert.False(gb.IsValidType(T1, P(1, 0), P(0, 0)));     // still the path's start
		gb.RemoveConnection(P(0, 0));
		Assert.True(gb.IsValidType(T1, P(1, 0), P(0, 0)));      // released: may end there now
	}

	[Fact]
	public void InitLevelClearsTheDrawnBoard()
	{
		const BoardCell.CellType T1 = BoardCell.CellType.TYPE1;
		BoardLayout cross = RuleBoards.Parse(Cross);
		GameBoard gb = RuleBoards.NewBoard(cross);
		DrawLyne1(gb);

		gb.InitLevel(cross);
		Assert.Equal(0, gb.GetNumCrossing(P(1, 1)));
		Assert.False(gb.CellComplete(P(1, 0)));
		Assert.True(gb.IsValidType(T1, P(1, 1), P(1, 2)));
		Assert.True(gb.IsValidType(T1, P(1, 0), P(0, 0)));      // the old start is forgotten

		BoardLayout other = RuleBoards.Parse("3E 3 3E .", ". . . .", ". . . .", "1E 1 1 1E");
		gb.InitLevel(other);                                    // another size: links sized anew
		Assert.True(gb.LevelContainsType(BoardCell.CellType.TYPE3));
		Assert.False(gb.LevelContainsType(BoardCell.CellType.TYPE2));
		Assert.False(gb.CellComplete(P(3, 3)));
		gb.StartConnection(P(0, 3));
		gb.AddConnection(P(0, 3), P(1, 3));
		gb.AddConnection(P(1, 3), P(2, 3));
		gb.AddConnection(P(2, 3), P(3, 3));
		Assert.True(gb.CellComplete(P(3, 3)));
		Assert.False(gb.GridComplete());                        // lyne 3 not drawn
	}
}
