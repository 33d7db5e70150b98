using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game per test: a fresh save folder, the example's scene built on it, and the host's steps the
/// job tests share (keys, clicks, waiting for a state, solving the board on screen).
/// </summary>
public sealed class GameFixture : IDisposable
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public GameFixture()
	{
		Restart();
	}

	public static GSM Gsm { get { return MonoSingleton<GSM>.Instance; } }
	public static StateGame Game { get { return MonoSingleton<StateGame>.Instance; } }
	public static PlayerPrefsManager Prefs { get { return MonoSingleton<PlayerPrefsManager>.Instance; } }
	public static TryteManager Trytes { get { return MonoSingleton<TryteManager>.Instance; } }

	/// <summary>(Re)starts the game on DataDir as a fresh process would, and lets the menu come up.</summary>
	public void Restart()
	{
		AudioListener.volume = 1f;
		AudioController.Played.Clear();
		Scene.Build(DataDir);
		Host.Wait(1f);
	}

	/// <summary>A saved player past the first boot, with a_Trytes trytes; the game is restarted on it.</summary>
	public void Returning(int a_Trytes = 0)
	{
		Prefs.SetNotFirstBoot();
		if (a_Trytes > 0) Trytes.AddTryte(a_Trytes);
		Restart();
	}

	public bool Is(GSM.GameState a_State)
	{
		return Gsm.CurrentState() == Gsm[a_State];
	}

	public void Key(KeyCode a_Key, float a_Wait = 0.1f)
	{
		Host.PressKey(a_Key);
		Host.Step();
		Host.Wait(a_Wait);
	}

	public void Click(string a_Name)
	{
		Assert.True(Scene.Click(a_Name), "no shown button " + a_Name + "\n" + Scene.Show());
		Host.Wait(0.1f);
	}

	/// <summary>Steps frames until a_Done holds or a_Seconds of game time pass; a_Done's last value.</summary>
	public static bool WaitFor(Func<bool> a_Done, float a_Seconds = 10f)
	{
		float end = Time.time + a_Seconds;
		while (!a_Done() && Time.time < end) Host.Step();
		return a_Done();
	}

	public void WaitForState(GSM.GameState a_State, float a_Seconds = 10f)
	{
		Assert.True(WaitFor(() => Is(a_State), a_Seconds), "never reached " + a_State + "\n" + Scene.Show());
	}

	/// <summary>Waits until play accepts drags on a board (a level's WithinLevel).</summary>
	public void WaitForBoard(float a_Seconds = 10f)
	{
		Assert.True(WaitFor(() => Is(GSM.GameState.Game) && InStage(StateGame.GameStage.WithinLevel), a_Seconds), "no board to play\n" + Scene.Show());
		Host.Wait(0.2f);
	}

	public static bool InStage(StateGame.GameStage a_Stage)
	{
		try { return Game.CurrentState() == Game.GetState(a_Stage); }
		catch (NullReferenceException) { return false; }	// play's inner machine is made on its first update
	}

	/// <summary>Drags every colour's line of a solution of the board on screen.</summary>
	public void SolveBoard()
	{
		List<IntVector2>[] lines = Solver.Solve(BoardOnScreen());
		Assert.True(lines != null, "the solver found no solution\n" + Scene.Show());
		foreach (List<IntVector2> line in lines)
			if (line != null) Scene.Drag(line);
	}

	/// <summary>The level being played, read back from GameBoard.</summary>
	public static BoardLayout BoardOnScreen()
	{
		BoardLayout layout = ScriptableObject.CreateInstance<BoardLayout>();
		layout.Reset(new IntVector2(Game.SizeX, Game.SizeY));
		for (int x = 0; x < Game.SizeX; x++)
			for (int y = 0; y < Game.SizeY; y++)
				layout.layout[x * Game.SizeY + y] = MonoSingleton<GameBoard>.Instance.GetCell(new IntVector2(x, y));
		return layout;
	}

	public void Dispose()
	{
		Host.Reset();
		AudioListener.volume = 1f;
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}

/// <summary>
/// Finds a solution of a board by the game's rules: per colour one line of 8-neighbour links from
/// one ending through every cell of its colour to the other ending; MULTI cells passed exactly
/// maxNumCrossing times in all; no cell pair linked twice; no diagonal crossing the other diagonal
/// of its 2x2 block.
/// </summary>
public static class Solver
{
	static readonly int[] DX = { -1, 0, 1, -1, 1, -1, 0, 1 };
	static readonly int[] DY = { -1, -1, -1, 0, 0, 1, 1, 1 };

	sealed class Search
	{
		public int W, H;
		public BoardCell[] Cells;
		public int[] Passes;						// passes through MULTI cells, visits of the others
		public HashSet<int> Links = new HashSet<int>();
		public List<IntVector2>[] Lines = new List<IntVector2>[3];
		public List<BoardCell.CellType> Colours = new List<BoardCell.CellType>();
	}

	/// <summary>Per colour (TYPE1..TYPE3 at 0..2) the cells of its line, null for an absent colour; null when unsolvable.</summary>
	public static List<IntVector2>[] Solve(BoardLayout a_Board)
	{
		Search s = new Search { W = a_Board.size_x, H = a_Board.size_y, Cells = a_Board.layout };
		s.Passes = new int[s.Cells.Length];
		for (BoardCell.CellType t = BoardCell.CellType.TYPE1; t <= BoardCell.CellType.TYPE3; t++)
			if (Array.Exists(s.Cells, c => c != null && c.type == t)) s.Colours.Add(t);
		return Colour(s, 0) ? s.Lines : null;
	}

	static bool Colour(Search s, int a_Index)
	{
		if (a_Index == s.Colours.Count)
		{
			for (int i = 0; i < s.Cells.Length; i++)
				if (s.Cells[i].type == BoardCell.CellType.MULTI && s.Passes[i] != s.Cells[i].maxNumCrossing) return false;
			return true;
		}
		BoardCell.CellType type = s.Colours[a_Index];
		int start = -1, left = 0;
		for (int i = 0; i < s.Cells.Length; i++)
		{
			if (s.Cells[i].type != type) continue;
			if (s.Cells[i].isEnding && start < 0) start = i;
			else left++;									// plain cells and the far ending
		}
		if (start < 0) return false;
		List<IntVector2> line = new List<IntVector2> { new IntVector2(start / s.H, start % s.H) };
		s.Lines[(int)type - (int)BoardCell.CellType.TYPE1] = line;
		s.Passes[start]++;
		if (Step(s, a_Index, type, start, left, line)) return true;
		s.Passes[start]--;
		return false;
	}

	static bool Step(Search s, int a_Index, BoardCell.CellType a_Type, int a_At, int a_Left, List<IntVector2> a_Line)
	{
		int x = a_At / s.H, y = a_At % s.H;
		for (int d = 0; d < 8; d++)
		{
			int nx = x + DX[d], ny = y + DY[d];
			if (nx < 0 || ny < 0 || nx >= s.W || ny >= s.H) continue;
			int next = nx * s.H + ny;
			BoardCell cell = s.Cells[next];
			bool multi = cell.type == BoardCell.CellType.MULTI;
			if (multi ? s.Passes[next] >= cell.maxNumCrossing : cell.type != a_Type || s.Passes[next] > 0) continue;
			if (!multi && cell.isEnding && a_Left != 1) continue;		// the far ending comes last
			if (!multi && !cell.isEnding && a_Left == 1) continue;
			int key = Key(a_At, next);
			if (s.Links.Contains(key)) continue;
			if (DX[d] != 0 && DY[d] != 0 && s.Links.Contains(Key(nx * s.H + y, x * s.H + ny))) continue;

			s.Links.Add(key);
			s.Passes[next]++;
			a_Line.Add(new IntVector2(nx, ny));
			int left = multi ? a_Left : a_Left - 1;
			if (left == 0 ? Colour(s, a_Index + 1) : Step(s, a_Index, a_Type, next, left, a_Line)) return true;
			a_Line.RemoveAt(a_Line.Count - 1);
			s.Passes[next]--;
			s.Links.Remove(key);
		}
		return false;
	}

	static int Key(int a, int b)
	{
		return a < b ? a * 1024 + b : b * 1024 + a;
	}
}
