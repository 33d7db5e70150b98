using UnityEngine;

/// <summary>
/// Marks the link that blocks the one the player is heading for: both of its cells play their
/// negative animation. The last pair is kept for anyone who shows the board as text.
/// </summary>
public class TargetViewNegative : MonoSingleton<TargetViewNegative>
{
	public IntVector2 lastA;			///< First cell of the last blocking link shown.
	public IntVector2 lastB;			///< Second cell of the last blocking link shown.
	public float lastShownTime = -1f;	///< Time.time of the last ShowNegative, -1 before any.

	public void ShowNegative(IntVector2 a_CauseA, IntVector2 a_CauseB)
	{
		lastA = a_CauseA;
		lastB = a_CauseB;
		lastShownTime = Time.time;

		CellView a = MonoSingleton<GameView>.Instance.GetCellView(a_CauseA);
		if (a != null)
		{
			a.StartNegAnim();
		}
		CellView b = MonoSingleton<GameView>.Instance.GetCellView(a_CauseB);
		if (b != null)
		{
			b.StartNegAnim();
		}
	}
}
