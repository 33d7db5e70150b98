// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 0..1 value. Setting a different value runs onChange, with current naming the bar while the
/// callbacks run.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}
