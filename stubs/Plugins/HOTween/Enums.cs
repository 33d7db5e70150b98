// Stand-in for the HOTween tweening plug-in (not the real code): only the members this game calls.
namespace Holoville.HOTween
{
	/// <summary>Easing curves the game asks for (standard Penner power curves).</summary>
	public enum EaseType
	{
		Linear,
		EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart
	}

	/// <summary>How a looping tween or sequence starts each new loop.</summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>Callback kinds for Sequence.ApplyCallback.</summary>
	public enum CallbackType { OnUpdate }
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
