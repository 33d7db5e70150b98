using UnityEngine;

/// <summary>
/// Data structure for game progression
/// </summary>
public class GameProgression : ScriptableObject {
	public Stage[] _Stages;

	/// <summary>
	/// Logs an error and returns null when there are no stages or the index is outside 0..Length-1.
	/// </summary>
	public Stage this[int a_Stage]
	{
		get
		{
			// No stages?
			if (_Stages == null || _Stages.Length <= 0)
			{
				Debug.LogError("No stages found!");
				return null;
			}

			// Bounds check
			if (a_Stage < 0 || a_Stage >= _Stages.Length)
			{
				Debug.LogError("Tried to fetch stage out of bounds!");
				return null;
			}

			return _Stages[a_Stage];
		}
	}

	public GameProgression() {
	}
}
