// Stand-in for the HOTween tweening plug-in (not the real code): only the members this game calls.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>Settings for HOTween.To. Each call returns this, so calls chain. A TweenParms can be
	/// reused: a tween copies what it needs when it is made.</summary>
	public class TweenParms
	{
		internal class PropParm
		{
			public string name;
			public object value;
			public bool relative;
		}

		internal readonly List<PropParm> props = new List<PropParm>();
		internal EaseType ease = EaseType.EaseOutQuad;	// HOTween's default ease
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal readonly List<TweenDelegate.TweenCallback> onUpdate = new List<TweenDelegate.TweenCallback>();
		internal readonly List<TweenDelegate.TweenCallback> onComplete = new List<TweenDelegate.TweenCallback>();

		public TweenParms NewProp(string p_propName, object p_endVal)
		{
			return NewProp(p_propName, p_endVal, false);
		}

		/// <summary>Tweens the public field or property named p_propName to p_endVal (or by p_endVal
		/// when p_isRelative). A Vector3 given for a Quaternion property is Euler angles.</summary>
		public TweenParms NewProp(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropParm { name = p_propName, value = p_endVal, relative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			ease = p_easeType;
			return this;
		}

		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		/// <summary>Adds a callback run after every value update.</summary>
		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			if (p_function != null) onUpdate.Add(p_function);
			return this;
		}

		/// <summary>Sets the callback run when the tween ends; a later call replaces an earlier one.</summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete.Clear();
			if (p_function != null) onComplete.Add(p_function);
			return this;
		}
	}

	/// <summary>Settings for a new Sequence.</summary>
	public class SequenceParms
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;

		/// <summary>-1 loops forever.</summary>
		public SequenceParms Loops(int p_loops)
		{
			return Loops(p_loops, loopType);
		}

		public SequenceParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}
	}
}
