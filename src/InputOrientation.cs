using UnityEngine;

/// <summary>
/// The screen's orientation: Portrait while the screen is taller than wide, LandscapeLeft
/// otherwise. Raises EventOrientationChanged when that changes.
/// </summary>
public class InputOrientation : MonoSingleton<InputOrientation>
{
	public enum Orientation
	{
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight
	}

	public Orientation currOrientation = Orientation.Portrait;

	public event Delegates.VoidDelegate EventOrientationChanged;

	public override void Init()
	{
		currOrientation = Measure();
	}

	void Update()
	{
		Orientation now = Measure();
		if (now != currOrientation)
		{
			currOrientation = now;
			if (EventOrientationChanged != null)
			{
				EventOrientationChanged();
			}
		}
	}

	private Orientation Measure()
	{
		return Screen.width > Screen.height ? Orientation.LandscapeLeft : Orientation.Portrait;
	}
}
