/*
 * Holds a stage's board layouts, id and reward count; the indexer logs an error and returns null
 * for a missing array or bad index.
 */
using UnityEngine;

/// <summary>
/// Data structure for game stage
/// </summary>
public class Stage : ScriptableObject {
	public BoardLayout[] _Levels;
	public string stage_id = string.Empty;
	public int reward_count = 1;

	public BoardLayout this[int a_Level]
	{
		get
		{
			// No levels?
			if (_Levels == null || _Levels.Length <= 0)
			{
				Debug.LogError("No levels found!");
				return null;
			}

			// Bounds check
			if (a_Level < 0 || a_Level >= _Levels.Length)
			{
				Debug.LogError("Tried to fetch level out of bounds!");
				return null;
			}

			return _Levels[a_Level];
		}
	}

	public int LevelCount() {
		// Null array reads as zero levels.
		if (_Levels == null)
			return 0;
		return _Levels.Length;
	}

	public Stage() {
	}
}
