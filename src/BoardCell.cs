/*
 * Serializable record for one board cell: its kind, ending flag and crossing limit.
 */
using UnityEngine;

/// <summary>
/// Data structure for board layout cell
/// </summary>
[System.Serializable]
public class BoardCell {
	public enum CellType {
		NULL,
		MULTI,
		TYPE1,
		TYPE2,
		TYPE3
	}

	public CellType type;
	public bool isEnding;
	public int maxNumCrossing = 1;

	public BoardCell() {
		this.type = CellType.NULL;
		this.isEnding = false;
		this.maxNumCrossing = 0;
	}

	/// <summary>
	/// Keeps maxNumCrossing at its initializer, 1; the empty constructor sets 0.
	/// </summary>
	public BoardCell(CellType a_Type, bool a_IsEnding) {
		this.type = a_Type;
		this.isEnding = a_IsEnding;
	}
}
