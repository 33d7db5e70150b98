using UnityEngine;

/// <summary>
/// Settings and seed for generated ("Random") play; the stage list's presets and Generate-mode
/// stage buttons set them, and @ref StateGame asks for a board per level.
/// </summary>
public class Generation : MonoSingleton<Generation>
{
	public int _Seed = 0;
	public int sizex = 3;				///< Columns.
	public int sizey = 4;				///< Rows.
	public int lyne1Length = 4;			///< Cells the TYPE1 lyne visits, a MULTI once per pass; 0 = colour absent.
	public int lyne2Length = 3;			///< The same for TYPE2.
	public int lyne3Length = 3;			///< The same for TYPE3.
	public int maxNumCrossing = 2;		///< Most passes through one MULTI cell.

	/// A solvable board from the settings and _Seed (never null). a_Success is false when the
	/// lengths had to be shortened to fit the board.
	public BoardLayout GenerateGameBoard(out bool a_Success)
	{
		int[] lengths = { lyne1Length, lyne2Length, lyne3Length };
		return BoardGenerator.Generate(sizex, sizey, lengths, maxNumCrossing, -1, _Seed, out a_Success);
	}
}
