using UnityEngine;

/// <summary>
/// A recipe for generated boards (daily stages); the server's theme list is read straight into
/// these fields. GenerateBoard gives the same solvable board for the same seed.
/// </summary>
[System.Serializable]
public class GenTheme
{
	public IntVector2 size_min;			///< Smallest board: x columns (3-4), y rows (3-8).
	public IntVector2 size_max;			///< Largest board.
	public int lyne_type_num;			///< Number of colours (1-3).
	public int lyne_length_min;			///< Fewest cell visits over all lynes (a MULTI counts once per pass).
	public int lyne_length_max;			///< Most cell visits over all lynes.
	public int lyne_length_variance;	///< How unevenly the visits are split between the lynes.
	public int lyne_size_multi;			///< Kept for the theme list; not used by the generator.
	public int lyne_size_increase;		///< 0: always size_min; otherwise any size up to size_max.
	public int multi_crossing_max;		///< Most passes through one MULTI cell (at most 4).
	public int multi_max;				///< Most MULTI cells on a board, -1 = any.
	public int reward_count;			///< Trytes for finishing a stage of this theme.
	public int spawn_day;				///< Week day it is used on (0 = Monday), -1 = any day.

	public GenTheme()
	{
		size_min = new IntVector2(3, 3);
		size_max = new IntVector2(3, 4);
		lyne_type_num = 2;
		lyne_length_min = 8;
		lyne_length_max = 12;
		lyne_length_variance = 2;
		lyne_size_multi = 1;
		lyne_size_increase = 1;
		multi_crossing_max = 2;
		multi_max = -1;
		reward_count = 1;
		spawn_day = -1;
	}

	/// A solvable board for a_Seed, never null; the same seed gives the same board.
	public BoardLayout GenerateBoard(int a_Seed)
	{
		// This reseeds Unity's shared generator. Every Random call below must keep its order for
		// the same seed to give the same board.
		UnityEngine.Random.seed = a_Seed;

		int colours = Mathf.Clamp(lyne_type_num, 1, 3);
		// For 2 colours, min 8 and max 12: lenMin is max(4, 8) = 8 and lenMax is 12. Swapped min
		// and max are tolerated.
		int lenMin = Mathf.Max(2 * colours, Mathf.Min(lyne_length_min, lyne_length_max));
		int lenMax = Mathf.Max(lenMin, Mathf.Max(lyne_length_min, lyne_length_max));
		// The int max is exclusive, hence the +1, giving a total of 8..12.
		int total = UnityEngine.Random.Range(lenMin, lenMax + 1);

		IntVector2 size = PickSize(total, colours);
		int[] lengths = SplitLength(total, colours);

		bool success;
		return BoardGenerator.Generate(size.x, size.y, lengths, multi_crossing_max, multi_max,
		                               UnityEngine.Random.Range(0, int.MaxValue), out success);
	}

	/// A size in the theme's range that the visits fill well (few empty cells) and can fill at all;
	/// the smallest size when none does.
	private IntVector2 PickSize(int a_Total, int a_Colours)
	{
		int xMin = Mathf.Clamp(Mathf.Min(size_min.x, size_max.x), 3, 4);
		int yMin = Mathf.Clamp(Mathf.Min(size_min.y, size_max.y), 3, 8);
		int xMax = lyne_size_increase > 0 ? Mathf.Clamp(Mathf.Max(size_min.x, size_max.x), xMin, 4) : xMin;
		int yMax = lyne_size_increase > 0 ? Mathf.Clamp(Mathf.Max(size_min.y, size_max.y), yMin, 8) : yMin;
		int cap = Mathf.Clamp(multi_crossing_max, 1, BoardGenerator.MAX_CROSSING);

		int count = 0;
		IntVector2[] fits = new IntVector2[(xMax - xMin + 1) * (yMax - yMin + 1)];
		for (int x = xMin; x <= xMax; x++)
		{
			for (int y = yMin; y <= yMax; y++)
			{
				int cells = x * y;
				// Each colour's two end cells take one visit each, and the other cells up to cap.
				// For a total of 12, 2 colours and cap 2: 3x4 gives 12 ≤ 16 and (12-4)*2+4 = 20 ≥
				// 12, so it fits. 3x8 gives 24 > 16, so it is rejected.
				if (cells <= a_Total + a_Total / 3 && (cells - 2 * a_Colours) * cap + 2 * a_Colours >= a_Total)
				{
					fits[count++] = new IntVector2(x, y);
				}
			}
		}
		return count > 0 ? fits[UnityEngine.Random.Range(0, count)] : new IntVector2(xMin, yMin);
	}

	/// Splits the visits over the colours: even shares, then moves of up to lyne_length_variance.
	private int[] SplitLength(int a_Total, int a_Colours)
	{
		// The array is always 3 long; colours beyond a_Colours stay 0.
		int minLen = a_Total >= 3 * a_Colours ? 3 : 2;
		int[] lengths = new int[3];
		for (int i = 0; i < a_Colours; i++)
		{
			// A total of 11 over 3 colours gives 4, 4, 3.
			lengths[i] = a_Total / a_Colours + (i < a_Total % a_Colours ? 1 : 0);
		}
		for (int i = 0; i < a_Colours; i++)
		{
			int from = UnityEngine.Random.Range(0, a_Colours);
			int to = UnityEngine.Random.Range(0, a_Colours);
			// The cap keeps the source at minLen or more. A source already below it gives a
			// negative move, which is skipped. All three draws happen even when from == to, so the
			// sequence stays fixed.
			int move = Mathf.Min(UnityEngine.Random.Range(0, Mathf.Max(0, lyne_length_variance) + 1), lengths[from] - minLen);
			if (from != to && move > 0)
			{
				lengths[from] -= move;
				lengths[to] += move;
			}
		}
		return lengths;
	}

	#region IUnitySerializable
	/// <summary>
	/// The write order must match Unity_Deserialize field for field.
	/// </summary>
	public void Unity_Serialize()
	{
		UnityEngine.Serialization.SerializedStateWriter w = UnityEngine.Serialization.SerializedStateWriter.Instance;
		w.WriteInt32(size_min.x);
		w.WriteInt32(size_min.y);
		w.WriteInt32(size_max.x);
		w.WriteInt32(size_max.y);
		w.WriteInt32(lyne_type_num);
		w.WriteInt32(lyne_length_min);
		w.WriteInt32(lyne_length_max);
		w.WriteInt32(lyne_length_variance);
		w.WriteInt32(lyne_size_multi);
		w.WriteInt32(lyne_size_increase);
		w.WriteInt32(multi_crossing_max);
		w.WriteInt32(multi_max);
		w.WriteInt32(reward_count);
		w.WriteInt32(spawn_day);
	}

	public void Unity_Deserialize()
	{
		UnityEngine.Serialization.SerializedStateReader r = UnityEngine.Serialization.SerializedStateReader.Instance;
		size_min.x = r.ReadInt32();
		size_min.y = r.ReadInt32();
		size_max.x = r.ReadInt32();
		size_max.y = r.ReadInt32();
		lyne_type_num = r.ReadInt32();
		lyne_length_min = r.ReadInt32();
		lyne_length_max = r.ReadInt32();
		lyne_length_variance = r.ReadInt32();
		lyne_size_multi = r.ReadInt32();
		lyne_size_increase = r.ReadInt32();
		multi_crossing_max = r.ReadInt32();
		multi_max = r.ReadInt32();
		reward_count = r.ReadInt32();
		spawn_day = r.ReadInt32();
	}

	/// No object references to remap.
	public void Unity_RemapPPtrs()
	{
	}
	#endregion
}
