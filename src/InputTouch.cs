using UnityEngine;

/// <summary>
/// Reads the engine's pointer (mouse button 0 and position) and raises the touch events with the
/// screen position. @ref TouchCollider calls Poll before it hit-tests, so EventTouchBegan is raised
/// before any collider fires in that frame, whichever Update the engine runs first.
/// </summary>
public class InputTouch : MonoSingleton<InputTouch>
{
	public event Delegates.TouchDelegate EventTouchBegan;	///< The pointer went down.
	public event Delegates.TouchDelegate EventTouchUpdate;	///< Every frame the pointer is down, the first one included.
	public event Delegates.TouchDelegate EventTouchEnded;	///< The pointer was lifted.

	private TouchTracker _Tracker = new TouchTracker();

	public TouchTracker GetTracker()
	{
		return _Tracker;
	}

	void Update()
	{
		Poll();
		if (_Tracker.IsDown && EventTouchUpdate != null)
		{
			EventTouchUpdate(_Tracker.GetLastPosition());
		}
	}

	/// Brings the tracker in line with the engine's input; raises Began/Ended on a change only, so
	/// calling it again in the same frame does nothing more.
	public void Poll()
	{
		bool down = Input.GetMouseButton(0);
		bool wasDown = _Tracker.IsDown;
		Vector3 pos = Input.mousePosition;
		_Tracker.SetState(down, pos);

		if (down && !wasDown && EventTouchBegan != null)
		{
			EventTouchBegan(new Vector2(pos.x, pos.y));
		}
		else if (!down && wasDown && EventTouchEnded != null)
		{
			EventTouchEnded(new Vector2(pos.x, pos.y));
		}
	}
}
