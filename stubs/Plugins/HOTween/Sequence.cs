// Stand-in for the HOTween tweening plug-in (not the real code): only the members this game calls.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>A timeline of tweens and callbacks. A new sequence starts paused. Tweens put into it
	/// stop running on their own: the sequence plays them at their place on its timeline.</summary>
	public class Sequence : ITween
	{
		private class Item
		{
			public float time;
			public Tweener tween;
			public TweenDelegate.TweenCallback callback;
		}

		private readonly List<Item> _items = new List<Item>();	// kept in time order
		private readonly List<TweenDelegate.TweenCallback> _onUpdate = new List<TweenDelegate.TweenCallback>();
		private readonly int _loops = 1;
		private readonly LoopType _loopType = LoopType.Restart;
		private float _duration;
		private float _position;		// time within the current loop
		private int _loopsDone;
		private bool _paused = true;
		private bool _complete;

		public Sequence(SequenceParms p_parms)
		{
			if (p_parms != null)
			{
				_loops = p_parms.loops == 0 ? 1 : p_parms.loops;
				_loopType = p_parms.loopType;
			}
			HOTween.Add(this);
		}

		public bool isPaused { get { return _paused; } }

		/// <summary>Adds the tween at the current end; returns the new length.</summary>
		public float Append(Tweener p_twMember)
		{
			return Insert(_duration, p_twMember);
		}

		/// <summary>Adds the tween at p_time; returns the new length.</summary>
		public float Insert(float p_time, Tweener p_twMember)
		{
			HOTween.Remove(p_twMember);
			Add(new Item { time = p_time, tween = p_twMember });
			_duration = Math.Max(_duration, p_time + p_twMember.FullDuration);
			return _duration;
		}

		/// <summary>Adds empty time at the end; returns the new length.</summary>
		public float AppendInterval(float p_duration)
		{
			_duration += p_duration;
			return _duration;
		}

		/// <summary>Calls p_callback when play reaches the current end.</summary>
		public void AppendCallback(TweenDelegate.TweenCallback p_callback)
		{
			Add(new Item { time = _duration, callback = p_callback });
		}

		public void ApplyCallback(CallbackType p_callbackType, TweenDelegate.TweenCallback p_callback)
		{
			if (p_callbackType == CallbackType.OnUpdate && p_callback != null)
				_onUpdate.Add(p_callback);
		}

		public void Play()
		{
			_paused = false;
		}

		public void Pause()
		{
			_paused = true;
		}

		/// <summary>Back to the start: every tween played so far is reset to its start values; paused.</summary>
		public void Rewind()
		{
			_paused = true;
			_complete = false;
			_position = 0f;
			_loopsDone = 0;
			ResetTweens();
		}

		public void Restart()
		{
			Rewind();
			Play();
		}

		bool ITween.IsDead
		{
			get
			{
				if (HOTween.AnyOwnerDestroyed(_onUpdate)) return true;
				foreach (Item item in _items)
				{
					if (item.tween != null && (HOTween.IsDestroyed(item.tween.target) || HOTween.AnyOwnerDestroyed(item.tween.callbacks)))
						return true;
					if (item.callback != null && HOTween.IsDestroyed(item.callback.Target))
						return true;
				}
				return false;
			}
		}

		void ITween.Tick(float a_DeltaTime)
		{
			if (_paused || _complete || a_DeltaTime <= 0f) return;
			if (_duration <= 0f)
			{
				Render(0f, 0f);
				_complete = true;
			}
			float left = a_DeltaTime;
			while (left > 0f && !_complete)
			{
				float step = Math.Min(left, _duration - _position);
				float from = _position, to = _position + step;
				if (_loopType == LoopType.Yoyo && _loopsDone % 2 == 1)
					Render(_duration - from, _duration - to);
				else
					Render(from, to);
				_position = to;
				left -= step;
				if (_position >= _duration)
				{
					_loopsDone++;
					if (_loops >= 0 && _loopsDone >= _loops)
						_complete = true;
					else
					{
						_position = 0f;
						if (_loopType == LoopType.Restart) ResetTweens();
					}
				}
			}
			HOTween.Call(_onUpdate);
		}

		private void Add(Item a_Item)
		{
			int i = _items.Count;
			while (i > 0 && _items[i - 1].time > a_Item.time) i--;
			_items.Insert(i, a_Item);
		}

		// Plays the timeline from time a to time b (b < a when going back): tweens whose span meets
		// [a, b] are set to their state at b, later-starting ones last; callbacks passed are called.
		private void Render(float a, float b)
		{
			bool forward = b >= a;
			float lo = Math.Min(a, b), hi = Math.Max(a, b);
			for (int n = 0; n < _items.Count; n++)
			{
				Item item = _items[forward ? n : _items.Count - 1 - n];
				if (item.tween != null)
				{
					if (item.tween.killed) continue;
					if (item.time <= hi && item.time + item.tween.FullDuration >= lo)
						item.tween.GoTo(b - item.time);
				}
				else
				{
					float t = item.time;
					bool pass = forward ? ((t > a || a == 0f) && t <= b) : (t < a && t >= b);
					if (pass) item.callback();
				}
			}
		}

		// Earliest tweens last, so a property tweened twice ends at its first start value.
		private void ResetTweens()
		{
			for (int n = _items.Count - 1; n >= 0; n--)
				if (_items[n].tween != null && !_items[n].tween.killed)
					_items[n].tween.Rewind();
		}
	}
}
