// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>
/// Drag-scrolled panel. No dragging happens without a pointer drag handler here, so the content
/// never leaves its start position and ResetPosition has nothing to undo.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;

	public void ResetPosition() { }
}
