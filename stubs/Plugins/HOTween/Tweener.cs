// Stand-in for the HOTween tweening plug-in (not the real code): only the members this game calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>One tween of public fields or properties of a target, made by HOTween.To.</summary>
	public class Tweener : ITween
	{
		private class Prop
		{
			public FieldInfo field;
			public PropertyInfo property;
			public Type type;
			public object value;
			public bool relative;
			public float[] start;
			public float[] end;
		}

		private readonly object _target;
		private readonly float _duration;
		private float _delay;
		private readonly EaseType _ease;
		private readonly int _loops;
		private readonly LoopType _loopType;
		private readonly List<Prop> _props = new List<Prop>();
		private readonly List<TweenDelegate.TweenCallback> _onUpdate;
		private readonly List<TweenDelegate.TweenCallback> _onComplete;
		private bool _started;
		private bool _complete;
		private bool _killed;
		private float _elapsed;

		internal Tweener(object a_Target, float a_Duration, TweenParms a_Parms)
		{
			_target = a_Target;
			_duration = a_Duration;
			_delay = a_Parms.delay;
			_ease = a_Parms.ease;
			_loops = a_Parms.loops == 0 ? 1 : a_Parms.loops;
			_loopType = a_Parms.loopType;
			_onUpdate = new List<TweenDelegate.TweenCallback>(a_Parms.onUpdate);
			_onComplete = new List<TweenDelegate.TweenCallback>(a_Parms.onComplete);

			Type type = a_Target.GetType();
			foreach (TweenParms.PropParm p in a_Parms.props)
			{
				Prop prop = new Prop { value = p.value, relative = p.relative };
				prop.field = type.GetField(p.name, BindingFlags.Public | BindingFlags.Instance);
				if (prop.field != null)
					prop.type = prop.field.FieldType;
				else
				{
					prop.property = type.GetProperty(p.name, BindingFlags.Public | BindingFlags.Instance);
					if (prop.property == null || !prop.property.CanRead || !prop.property.CanWrite)
					{
						Debug.LogWarning("HOTween: " + type.Name + " has no public field or property \"" + p.name + "\"");
						continue;
					}
					prop.type = prop.property.PropertyType;
				}
				_props.Add(prop);
			}
		}

		/// <summary>True once the tween has reached its end (or Complete was called).</summary>
		public bool isComplete { get { return _complete; } }

		/// <summary>Time played since the delay ended, loops included.</summary>
		public float elapsed { get { return _elapsed; } }

		/// <summary>Length of one loop, delay excluded.</summary>
		public float duration { get { return _duration; } }

		/// <summary>Jumps to the end, runs the update and complete callbacks and removes the tween.</summary>
		public void Complete()
		{
			if (_killed || _complete) return;
			_delay = 0f;
			GoTo(_loops < 0 ? _duration : FullDuration);
		}

		/// <summary>Stops and removes the tween without callbacks.</summary>
		public void Kill()
		{
			_killed = true;
			HOTween.Remove(this);
		}

		internal bool killed { get { return _killed; } }

		internal object target { get { return _target; } }

		internal List<TweenDelegate.TweenCallback> callbacks
		{
			get
			{
				List<TweenDelegate.TweenCallback> all = new List<TweenDelegate.TweenCallback>(_onUpdate);
				all.AddRange(_onComplete);
				return all;
			}
		}

		internal float FullDuration
		{
			get { return _loops < 0 ? float.PositiveInfinity : _duration * _loops; }
		}

		bool ITween.IsDead
		{
			get
			{
				return _killed || _complete || HOTween.IsDestroyed(_target)
					|| HOTween.AnyOwnerDestroyed(_onUpdate) || HOTween.AnyOwnerDestroyed(_onComplete);
			}
		}

		void ITween.Tick(float a_DeltaTime)
		{
			if (_delay > 0f)
			{
				_delay -= a_DeltaTime;
				if (_delay > 0f) return;
				a_DeltaTime = -_delay;
				_delay = 0f;
			}
			GoTo(_elapsed + a_DeltaTime);
		}

		/// <summary>Sets the values for play time a_Time (clamped), then runs the callbacks.</summary>
		internal void GoTo(float a_Time)
		{
			if (!_started) Startup();
			bool end = a_Time >= FullDuration;
			_elapsed = end ? FullDuration : Math.Max(0f, a_Time);
			Apply(end ? EndFraction() : Fraction(_elapsed));
			HOTween.Call(_onUpdate);
			if (end && !_complete)
			{
				_complete = true;
				HOTween.Call(_onComplete);
			}
			else if (!end)
				_complete = false;
		}

		/// <summary>Back to the start values without callbacks (for sequences).</summary>
		internal void Rewind()
		{
			_elapsed = 0f;
			_complete = false;
			if (_started) Apply(0f);
		}

		// Start values are read when the tween first plays (after its delay).
		private void Startup()
		{
			_started = true;
			foreach (Prop p in _props)
			{
				object current = p.field != null ? p.field.GetValue(_target) : p.property.GetValue(_target, null);
				p.start = HOTween.ToFloats(current);
				float[] v = HOTween.ToFloats(p.value);
				p.end = (float[])p.start.Clone();
				for (int i = 0; i < p.end.Length && i < v.Length; i++)
					p.end[i] = p.relative ? p.start[i] + v[i] : v[i];
			}
		}

		private float Fraction(float a_Elapsed)
		{
			if (_duration <= 0f) return 1f;
			int loop = (int)Math.Floor(a_Elapsed / _duration);
			float t = a_Elapsed - loop * _duration;
			if (_loopType == LoopType.Yoyo && loop % 2 == 1) t = _duration - t;
			return HOTween.Ease(_ease, t, _duration);
		}

		private float EndFraction()
		{
			return _loopType == LoopType.Yoyo && _loops > 0 && _loops % 2 == 0 ? 0f : 1f;
		}

		private void Apply(float a_Fraction)
		{
			foreach (Prop p in _props)
			{
				float[] v = new float[p.start.Length];
				for (int i = 0; i < v.Length; i++)
					v[i] = p.start[i] + (p.end[i] - p.start[i]) * a_Fraction;
				object value = HOTween.FromFloats(p.type, v);
				if (p.field != null) p.field.SetValue(_target, value);
				else p.property.SetValue(_target, value, null);
			}
		}
	}
}
