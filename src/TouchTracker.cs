using UnityEngine;

/// <summary>
/// One pointer (the mouse, or a finger): whether it is down and where it was last seen, in screen
/// pixels. Kept up to date by @ref InputTouch.
/// </summary>
public class TouchTracker
{
	private Vector3 _LastPosition = Vector3.zero;
	private bool _IsDown = false;

	public bool IsDown { get { return _IsDown; } }

	/// Screen position (pixels, z 0) while the pointer is down; the last one after it is lifted.
	public Vector3 GetLastPosition()
	{
		return _LastPosition;
	}

	public void SetState(bool a_IsDown, Vector3 a_ScreenPos)
	{
		_IsDown = a_IsDown;
		if (a_IsDown)
		{
			_LastPosition = new Vector3(a_ScreenPos.x, a_ScreenPos.y, 0f);
		}
	}
}
