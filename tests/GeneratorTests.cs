using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The board generator (BoardGenerator through GenTheme and Generation): same seed, same board; every board solvable within its recipe.</summary>
public class GeneratorTests
{
	/// <summary>Daily seeds as OnlineManager and StageCreator make them: a date, +333 a level.</summary>
	static readonly int[] Dates = { 1012025, 28022026, 31122027 };
	const int Levels = 25;

	static GenTheme[] LocalThemes()
	{
		ThemeList list = new ThemeList();
		list.InitLocalThemes();
		return list._themes;
	}

	/// <summary>
	/// GenTheme.GenerateBoard's own steps, to get the generator's solution for its board: the same
	/// draws from the same seed, with its private size and split choices.
	/// </summary>
	static BoardLayout ThemeBoard(GenTheme t, int seed, out int total, out bool success, out IntVector2[][] solution)
	{
		BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
		UnityEngine.Random.seed = seed;
		int colours = Mathf.Clamp(t.lyne_type_num, 1, 3);
		int lenMin = Mathf.Max(2 * colours, Mathf.Min(t.lyne_length_min, t.lyne_length_max));
		int lenMax = Mathf.Max(lenMin, Mathf.Max(t.lyne_length_min, t.lyne_length_max));
		total = UnityEngine.Random.Range(lenMin, lenMax + 1);
		IntVector2 size = (IntVector2)typeof(GenTheme).GetMethod("PickSize", f).Invoke(t, new object[] { total, colours });
		int[] lengths = (int[])typeof(GenTheme).GetMethod("SplitLength", f).Invoke(t, new object[] { total, colours });
		return BoardGenerator.Generate(size.x, size.y, lengths, t.multi_crossing_max, t.multi_max,
			UnityEngine.Random.Range(0, int.MaxValue), out success, out solution);
	}

	static int Visits(IntVector2[][] solution)
	{
		int n = 0;
		foreach (IntVector2[] p in solution) n += p == null ? 0 : p.Length;
		return n;
	}

	[Fact]
	public void SameSeedGivesSameBoardAndAnotherSeedAnother()
	{
		foreach (GenTheme t in LocalThemes())
		{
			string a = RuleBoards.Text(t.GenerateBoard(Dates[0]));
			UnityEngine.Random.Range(0, 100);                   // others draw in between
			Assert.Equal(a, RuleBoards.Text(t.GenerateBoard(Dates[0])));
			Assert.NotEqual(a, RuleBoards.Text(t.GenerateBoard(Dates[0] + StageCreator.SEED_INCREASE)));
		}

		Host.Reset();
		Generation gen = new GameObject("Generation").AddComponent<Generation>();
		bool ok;
		gen._Seed = 7;
		string g = RuleBoards.Text(gen.GenerateGameBoard(out ok));
		Assert.Equal(g, RuleBoards.Text(gen.GenerateGameBoard(out ok)));
		gen._Seed = 8;
		Assert.NotEqual(g, RuleBoards.Text(gen.GenerateGameBoard(out ok)));
	}

	[Fact]
	public void EveryLocalThemeBoardIsSolvableWithinTheTheme()
	{
		GameBoard gb = RuleBoards.NewBoard(null);
		GenTheme[] themes = LocalThemes();
		for (int ti = 0; ti < themes.Length; ti++)
		{
			GenTheme t = themes[ti];
			foreach (int date in Dates)
			{
				for (int level = 0; level < Levels; level++)
				{
					int seed = date + level * StageCreator.SEED_INCREASE;
					BoardLayout board = t.GenerateBoard(seed);
					string what = "theme " + ti + " seed " + seed;
					Assert.True(board != null, what);
					int total; bool success; IntVector2[][] solution;
					BoardLayout replica = ThemeBoard(t, seed, out total, out success, out solution);
					Assert.Equal(RuleBoards.Text(board), RuleBoards.Text(replica));
					RuleBoards.Replay(gb, board, solution, what);

					IntVector2 max = t.lyne_size_increase > 0 ? t.size_max : t.size_min;
					Assert.InRange(board.size_x, t.size_min.x, max.x);
					Assert.InRange(board.size_y, t.size_min.y, max.y);
					int colours = 0, multis = 0;
					foreach (IntVector2[] p in solution) if (p != null) colours++;
					foreach (BoardCell c in board.layout)
					{
						if (c.type != BoardCell.CellType.MULTI) continue;
						multis++;
						Assert.InRange(c.maxNumCrossing, 2, t.multi_crossing_max);
					}
					Assert.Equal(t.lyne_type_num, colours);
					Assert.True(t.multi_max < 0 || multis <= t.multi_max, what + " multis " + multis);
					// the generator may shorten the lyne lengths (success false) but not below the theme's range
					Assert.InRange(Visits(solution), t.lyne_length_min, total);
				}
			}
		}
	}

	[Fact]
	public void EveryRandomPresetBoardIsSolvableWithinThePreset()
	{
		// StateStageSelect.OnRandom0/1/2Pressed: size x, size y, three lengths, max crossing
		int[][] presets = { new[] { 3, 4, 4, 3, 3, 2 }, new[] { 4, 6, 10, 8, 5, 2 }, new[] { 3, 4, 7, 6, 0, 4 } };
		GameBoard gb = RuleBoards.NewBoard(null);
		Generation gen = new GameObject("Generation").AddComponent<Generation>();
		foreach (int[] s in presets)
		{
			gen.sizex = s[0]; gen.sizey = s[1];
			gen.lyne1Length = s[2]; gen.lyne2Length = s[3]; gen.lyne3Length = s[4];
			gen.maxNumCrossing = s[5];
			for (int seed = 0; seed < 60; seed++)
			{
				gen._Seed = seed;
				bool ok, success;
				IntVector2[][] solution;
				BoardLayout board = gen.GenerateGameBoard(out ok);
				BoardLayout replica = BoardGenerator.Generate(s[0], s[1], new[] { s[2], s[3], s[4] }, s[5], -1, seed, out success, out solution);
				string what = "preset " + string.Join(",", s) + " seed " + seed;
				Assert.Equal(RuleBoards.Text(replica), RuleBoards.Text(board));
				RuleBoards.Replay(gb, board, solution, what);
				Assert.Equal(s[0], board.size_x);
				Assert.Equal(s[1], board.size_y);
				for (int k = 0; k < 3; k++)
					Assert.InRange(solution[k] == null ? 0 : solution[k].Length, s[2 + k] == 0 ? 0 : 2, s[2 + k]);
				foreach (BoardCell c in board.layout)
					if (c.type == BoardCell.CellType.MULTI) Assert.InRange(c.maxNumCrossing, 2, s[5]);
			}
		}
	}

	[Fact]
	public void OutOfRangeRecipesStillGiveSolvableBoards()
	{
		GameBoard gb = RuleBoards.NewBoard(null);
		bool success;
		IntVector2[][] solution;

		// too many visits for a 3x3 board without MULTI cells: lengths shortened, flagged
		BoardLayout crowded = BoardGenerator.Generate(3, 3, new[] { 20, 20, 20 }, 1, -1, 5, out success, out solution);
		Assert.False(success);
		RuleBoards.Replay(gb, crowded, solution, "crowded");
		foreach (BoardCell c in crowded.layout) Assert.NotEqual(BoardCell.CellType.MULTI, c.type);

		// no colour asked for: one short lyne, flagged
		BoardLayout empty = BoardGenerator.Generate(3, 4, new[] { 0, 0, 0 }, 2, -1, 5, out success, out solution);
		Assert.False(success);
		RuleBoards.Replay(gb, empty, solution, "empty");

		// sizes outside 3-4 x 3-8 are clamped
		BoardLayout wide = BoardGenerator.Generate(9, 1, new[] { 4, 4, 0 }, 2, 0, 5, out success, out solution);
		Assert.Equal(4, wide.size_x);
		Assert.Equal(3, wide.size_y);
		RuleBoards.Replay(gb, wide, solution, "wide");

		// more visits than cells: MULTI cells needed, but no more of them than allowed
		for (int seed = 0; seed < 10; seed++)
		{
			for (int maxMulti = 0; maxMulti <= 1; maxMulti++)
			{
				BoardLayout tight = BoardGenerator.Generate(3, 3, new[] { 8, 8, 0 }, 4, maxMulti, seed, out success, out solution);
				RuleBoards.Replay(gb, tight, solution, "tight " + maxMulti + " seed " + seed);
				Assert.True(Array.FindAll(tight.layout, c => c.type == BoardCell.CellType.MULTI).Length <= maxMulti, RuleBoards.Text(tight));
			}
		}

		// a theme that may not grow stays at its smallest size
		GenTheme fixedSize = new GenTheme();
		fixedSize.size_min = new IntVector2(3, 3); fixedSize.size_max = new IntVector2(4, 8);
		fixedSize.lyne_size_increase = 0;
		for (int seed = 0; seed < 10; seed++)
		{
			BoardLayout b = fixedSize.GenerateBoard(seed);
			Assert.Equal("3x3", b.size_x + "x" + b.size_y);
		}

		// a theme with nonsense ranges (no colours, min > max, sizes off the limits, no crossings)
		GenTheme odd = new GenTheme();
		odd.lyne_type_num = 0; odd.lyne_length_min = 30; odd.lyne_length_max = 4;
		odd.size_min = new IntVector2(1, 1); odd.size_max = new IntVector2(9, 20);
		odd.multi_crossing_max = 0; odd.multi_max = 0;
		for (int seed = 0; seed < 10; seed++)
		{
			BoardLayout b = odd.GenerateBoard(seed);
			int total;
			BoardLayout replica = ThemeBoard(odd, seed, out total, out success, out solution);
			Assert.Equal(RuleBoards.Text(b), RuleBoards.Text(replica));
			RuleBoards.Replay(gb, b, solution, "odd theme seed " + seed);
			Assert.InRange(b.size_x, 3, 4);
			Assert.InRange(b.size_y, 3, 8);
		}
	}
}
