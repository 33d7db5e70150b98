/*
 * Flat size_x by size_y cell array with a difficulty; Reset rebuilds it with empty cells.
 */
using UnityEngine;

/// <summary>
/// Data structure for board layout
/// </summary>
public class BoardLayout : ScriptableObject {
	public int size_x;
	public int size_y;
	public BoardCell[] layout;

	// difficulty
	public float difficulty;

	public BoardLayout() {

	}

	public void Reset(IntVector2 a_Size) {
		size_x = a_Size.x;
		size_y = a_Size.y;
		layout = new BoardCell[size_x * size_y];
		for (int i = 0; i < size_x; i++) {
			for (int k = 0; k < size_y; k++) {
				// Index i*size_y+k: cell (1,2) with size_y 3 is 5.
				layout [i * size_y + k] = new BoardCell ();
			}
		}
	}
}
