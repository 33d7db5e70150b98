// Stand-in for the HOTween tweening plug-in (not the real code): only the members this game calls.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>Starts tweens and advances every live tween and sequence once per engine frame.</summary>
	public static class HOTween
	{
		private static readonly List<ITween> _live = new List<ITween>();
		private static HOTweenDriver _driver;

		/// <summary>Makes a tween that starts at once (after its delay) on the engine's frame clock.
		/// p_parms may be null: the tween then changes nothing and just runs out.</summary>
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener t = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
			Add(t);
			return t;
		}

		internal static void Add(ITween a_Tween)
		{
			// Host.Reset destroys every object, the driver too: make a new one and drop the tweens
			// whose targets went with it.
			if (_driver == null)
			{
				_live.RemoveAll(t => t.IsDead);
				_driver = new GameObject("HOTween").AddComponent<HOTweenDriver>();
			}
			_live.Add(a_Tween);
		}

		internal static void Remove(ITween a_Tween)
		{
			_live.Remove(a_Tween);
		}

		/// <summary>Advances all live tweens; one that throws does not stop the others this frame.</summary>
		internal static void Update(float a_DeltaTime)
		{
			ExceptionDispatchInfo error = null;
			foreach (ITween t in _live.ToArray())
			{
				if (t.IsDead) continue;
				try { t.Tick(a_DeltaTime); }
				catch (Exception e) { if (error == null) error = ExceptionDispatchInfo.Capture(e); }
			}
			_live.RemoveAll(t => t.IsDead);
			if (error != null) error.Throw();
		}

		/// <summary>True for a UnityEngine.Object that has been destroyed.</summary>
		internal static bool IsDestroyed(object a_Object)
		{
			UnityEngine.Object uo = a_Object as UnityEngine.Object;
			return !ReferenceEquals(uo, null) && uo == null;
		}

		internal static bool AnyOwnerDestroyed(List<TweenDelegate.TweenCallback> a_Callbacks)
		{
			for (int i = 0; i < a_Callbacks.Count; i++)
				if (IsDestroyed(a_Callbacks[i].Target)) return true;
			return false;
		}

		internal static void Call(List<TweenDelegate.TweenCallback> a_Callbacks)
		{
			foreach (TweenDelegate.TweenCallback cb in a_Callbacks.ToArray())
				cb();
		}

		/// <summary>Eased fraction 0..1 for a_Time of a_Duration.</summary>
		internal static float Ease(EaseType a_Ease, float a_Time, float a_Duration)
		{
			float x = a_Duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, a_Time / a_Duration));
			switch (a_Ease)
			{
				case EaseType.EaseOutQuad: return Out(x, 2);
				case EaseType.EaseInOutQuad: return InOut(x, 2);
				case EaseType.EaseInCubic: return In(x, 3);
				case EaseType.EaseOutCubic: return Out(x, 3);
				case EaseType.EaseInOutCubic: return InOut(x, 3);
				case EaseType.EaseInQuart: return In(x, 4);
				default: return x;
			}
		}

		private static float In(float x, int p) { return (float)Math.Pow(x, p); }
		private static float Out(float x, int p) { return 1f - (float)Math.Pow(1f - x, p); }
		private static float InOut(float x, int p)
		{
			return x < 0.5f ? (float)(Math.Pow(2, p - 1) * Math.Pow(x, p)) : 1f - (float)Math.Pow(2f - 2f * x, p) / 2f;
		}

		/// <summary>A value the game tweens as a float array (a Quaternion as its Euler angles).</summary>
		internal static float[] ToFloats(object a_Value)
		{
			if (a_Value is float) return new float[] { (float)a_Value };
			if (a_Value is int || a_Value is double) return new float[] { Convert.ToSingle(a_Value) };
			if (a_Value is Vector2) { Vector2 v = (Vector2)a_Value; return new float[] { v.x, v.y }; }
			if (a_Value is Vector3) { Vector3 v = (Vector3)a_Value; return new float[] { v.x, v.y, v.z }; }
			if (a_Value is Color) { Color c = (Color)a_Value; return new float[] { c.r, c.g, c.b, c.a }; }
			if (a_Value is Quaternion) return ToFloats(((Quaternion)a_Value).eulerAngles);
			throw new ArgumentException("HOTween stand-in cannot tween a value of type " + (a_Value == null ? "null" : a_Value.GetType().Name));
		}

		internal static object FromFloats(Type a_Type, float[] a)
		{
			if (a_Type == typeof(float)) return a[0];
			if (a_Type == typeof(Vector2)) return new Vector2(a[0], a[1]);
			if (a_Type == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
			if (a_Type == typeof(Color)) return new Color(a[0], a[1], a[2], a[3]);
			if (a_Type == typeof(Quaternion)) return Quaternion.Euler(a[0], a[1], a[2]);
			throw new ArgumentException("HOTween stand-in cannot tween a " + a_Type.Name);
		}
	}

	/// <summary>A live tween or sequence as the frame loop sees it.</summary>
	internal interface ITween
	{
		bool IsDead { get; }
		void Tick(float a_DeltaTime);
	}
}

namespace Holoville.HOTween.Core
{
	/// <summary>Hidden object whose Update drives HOTween on the engine's frame clock.</summary>
	internal class HOTweenDriver : MonoBehaviour
	{
		private void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
