// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>UI sound volume, 0..1, kept in PlayerPrefs under "Sound" (default 1).</summary>
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}
}
