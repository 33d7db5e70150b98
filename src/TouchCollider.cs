using UnityEngine;

/// <summary>
/// A round touch area around its own position (one per board cell). Raises EventTouched in the
/// frame the pointer goes down on it and whenever a dragging pointer moves into it.
/// </summary>
public class TouchCollider : MonoBehaviour
{
	public float m_Radius = 0.4f;	///< World units.

	public event Delegates.TouchColliderDelegate EventTouched;

	private bool _Enabled = false;
	private bool _WasInside = false;
	private TouchTracker _Tracker;

	public void EnableCollider()
	{
		_Enabled = true;
		_WasInside = false;
	}

	public void DisableCollider()
	{
		_Enabled = false;
		_WasInside = false;
	}

	/// The tracker behind the last touch.
	public TouchTracker GetTracker()
	{
		return _Tracker;
	}

	void Update()
	{
		InputTouch input = MonoSingleton<InputTouch>.Instance;
		input.Poll();
		TouchTracker tracker = input.GetTracker();

		bool inside = false;
		if (_Enabled && tracker.IsDown && Camera.main != null)
		{
			Vector3 screen = tracker.GetLastPosition();
			Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 10f));
			float dx = world.x - transform.position.x;
			float dy = world.y - transform.position.y;
			inside = dx * dx + dy * dy <= m_Radius * m_Radius;
		}

		if (inside && !_WasInside)
		{
			_Tracker = tracker;
			if (EventTouched != null)
			{
				EventTouched(this);
			}
		}
		_WasInside = inside;
	}

	void OnDespawned()
	{
		_Enabled = false;
		_WasInside = false;
		_Tracker = null;
	}
}
